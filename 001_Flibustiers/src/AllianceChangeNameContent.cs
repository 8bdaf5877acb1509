/*
 * Lets the player rename their alliance's name and tag by spending an inventory item shown as a
 * card. Show subscribes to inventory changes, builds the card, and copies the current name and tag
 * into both the bound inputs and the saved originals. The card's apply action calls Rename, which
 * validates the input, closes if nothing changed, or sends the request and refreshes alliance info
 * on success.
 */
using System;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class AllianceChangeNameContent : PopupContent
{
    [SerializeField]
    private GenericItemWidget RenameAllianceItem;

    private string _tagInput = string.Empty;

    [Binding.Bindable]
    public string TagInput
    {
        get => _tagInput;
        set => _tagInput = value;
    }

    private string _nameInput = string.Empty;

    [Binding.Bindable]
    public string NameInput
    {
        get => _nameInput;
        set => _nameInput = value;
    }

    [SerializeField]
    private RectTransform _cardContainer;

    private InventoryItem _item;

    protected override void Show(object data)
    {
        // The subscription is tied to this lifetime, so it ends when the lifetime does.
        Game.State.Inventory.OnListenInventoryChanged(LifetimeDefinition.Lifetime, OnInventoryChanged_UpdateState);
        InitCard();
        // The chained assignment saves the original tag, which Rename later compares against.
        _oldTag = _tagInput = Game.State.AlliancesManager.UserAllianceInfo.AllianceTag;
        _oldName = _nameInput = Game.State.AlliancesManager.UserAllianceInfo.AllianceName;
        MakeBindReadyAndRebindAll();
        base.Show(data);
    }

    private void InitCard()
    {
        _item = Game.State.Inventory.GetEx(ItemKind.CardChangeAllianceName.ToString());

        // Removes earlier cards, so repeated calls after inventory changes leave exactly one card.
        foreach (Transform tr in _cardContainer.transform)
        {
            Destroy(tr.gameObject);
        }

        GenericItemWidget container = Instantiate(RenameAllianceItem, _cardContainer);
        RectTransform rt = container.GetComponent<RectTransform>();
        // Zero offsets with full anchors stretch the card to fill the container.
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;
        container.gameObject.SetActive(true);

        GenericItemWidget card = container.GetComponent<GenericItemWidget>();
        card.Init(_item, false, true);
        card.ApplyAction = itemId =>
        {
            Rename();
        };
        // The buy button shows only when the player holds none of the item.
        card.BuyVisible = _item.Count == 0;
        card.MakeBindReadyAndRebindAll();
    }

    private void OnInventoryChanged_UpdateState(InventoryItems items)
    {
        // The card is rebuilt only for these two kinds, but the bindings are refreshed on every
        // change.
        if (items.Items.Any(item => item.Kind == ItemKind.CaptainMask || item.Kind == ItemKind.CardChangeAllianceName))
        {
            InitCard();
        }
        RebindAll();
    }

    private void Rename()
    {
        // The fields are passed by ref, so the check can rewrite them, and rebinding shows their
        // current values.
        if (!Game.State.AlliancesManager.CheckAllianceData(ref _nameInput, ref _tagInput))
        {
            RebindAll();
            return;
        }
        // Trimmed comparison means an old tag "ABC" and an input of " ABC " count as unchanged, so
        // no request is sent.
        if (_oldTag.Trim() == _tagInput.Trim() && _oldName.Trim() == _nameInput.Trim())
        {
            CloseSelf();
            return;
        }

        Game.Rpc.ChangeAllianceName(new AllianceName()
        {
            Name = NameInput,
            Tag = TagInput
        }).Then(req =>
        {
            // On failure the popup stays open.
            if (req.Result)
            {
                Game.State.AlliancesManager.UpdateMyAllianceInfo();
                CloseSelf();
            }
        });
    }

    private string _oldTag = string.Empty;
    private string _oldName = string.Empty;
}
