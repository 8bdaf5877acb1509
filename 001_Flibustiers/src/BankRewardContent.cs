/*
 * Popup listing the items of a bank offer. Show stores the offer, builds one item widget per
 * inventory item under the content transform, then forces a layout rebuild so the new children are
 * sized at once. Clicking a widget spawns a hint for that item anchored to the widget.
 */
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class BankRewardContent : PopupContent
{
    [SerializeField]
    private Transform _itemsContent;
    [SerializeField]
    private GenericItemWidget _itemPrefab;
    [SerializeField]
    private GenericItemHint _hintPrefab;
    private BankOffer _data;

    protected override void Show(object data)
    {
        // Any argument that is not a BankOffer keeps the previously stored offer, and ShowReward
        // still runs with it.
        if (data is BankOffer)
            this._data = data as BankOffer;
        base.Show(data);
        this.ShowReward();
        LayoutRebuilder.ForceRebuildLayoutImmediate(this._itemsContent.GetComponent<RectTransform>());
    }

    private void ShowReward()
    {
        // Old widgets are removed first so repeated shows don't stack rows.
        this._itemsContent.ClearChilds();
        foreach (InventoryItem item in this._data.Items.Items)
        {
            GenericItemWidget genericItemWidget = Object.Instantiate<GenericItemWidget>(this._itemPrefab);
            genericItemWidget.transform.SetParent(this._itemsContent, false);
            genericItemWidget.Init(item, false, false);
            genericItemWidget.MakeBindReadyAndRebindAll();
            genericItemWidget.gameObject.SetActive(true);
            genericItemWidget.Click += () =>
            {
                GenericItemHint hint = Object.Instantiate<GenericItemHint>(this._hintPrefab);
                hint.Show(item, genericItemWidget.transform, 1f);
            };
        }
    }
}
