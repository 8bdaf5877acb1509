/*
 * Lists the loot of a report block as item widgets under a localized header, with an optional tax
 * line. Init reorders the caller's loot list, fills the tax line, then creates one widget per
 * non-empty item from the template. Clicking a widget opens a hint for its item. The tax line is
 * shown only when the caller allows it and the tax bag has items.
 */
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PersonalReportResources : MonoBehaviour
{
    [SerializeField] private Text _textHeader;
    [SerializeField] private Transform _itemsContainer;
    [SerializeField] private GenericItemWidget _item;
    [SerializeField] private GenericItemHint _itemHint;
    [SerializeField] private GameObject _taxObject;
    [SerializeField] private Text _taxText;

    public void Init(LootBag loot, PersonalReportBlocksTitles kind, int tax = 0, LootBag lootTax = null, bool canFillTax = false)
    {
        _textHeader.text = kind.GetLocalizedName();

        // Only the Losses block passes true here to each widget.
        bool showChese = (kind == PersonalReportBlocksTitles.Losses);

        // Replaces loot.Items with a new list sorted by kind, then localized name, then rarity, so
        // the caller sees the new order.
        loot.Items = loot.Items.OrderBy(i => i.Kind)
            .ThenBy(i => i.GetLocalizedName())
            .ThenBy(i => i.Rarity)
            .ToList();

        FillTax(tax, lootTax, canFillTax);

        // Реализация
        for (int i = 0; i < loot.Items.Count; i++)
        {
            var item = loot.Items[i];

            // Items with a count of zero get no widget.
            if (item.Count == 0)
                continue;

            var gameItem = Instantiate(_item.gameObject, _itemsContainer, false);
            var widget = gameItem.GetComponent<GenericItemWidget>();

            widget.InitForReport(item, showChese);
            // Each click makes a new hint instance anchored at this widget. The per-iteration
            // local item gives each closure its own item.
            widget.Click = () =>
            {
                var itemHint = Instantiate(_itemHint);
                itemHint.Show(item, widget.transform);
            };

            gameItem.SetActive(true);
            widget.MakeBindReadyAndRebindAll();
        }
    }

    private void FillTax(int tax, LootBag lootTax, bool canFillTax)
    {
        // The tax line is hidden unless it is allowed and the tax bag has at least one item.
        if (!canFillTax || lootTax == null || lootTax.Items == null || lootTax.Items.Count == 0)
        {
            _taxObject.SetActive(false);
            return;
        }

        _taxObject.SetActive(true);

        var taxStr = string.Format("<color=#F1E2B4>{0}%</color>", tax);
        var text = string.Format(I2.Loc.ScriptLocalization.MineResourcesTax, taxStr);
        // Counts are summed as long before formatting. Tax items of 100 and 250 add 350 in
        // brackets after the localized tax sentence.
        text += string.Format(" <color=#F1E2B4>({0})</color>", lootTax.Items.Sum(item => (long)item.Count).ToResourceString());

        _taxText.text = text;
    }
}
