/*
 * Popup for renaming the hero. Show fills NameInput with the current name and builds a card widget
 * for the rename item; the widget's apply action calls Rename, which checks the length and sends
 * ChangeHeroName. Inventory changes that involve rename cards rebuild the card, so its buy button
 * follows the owned count. The random-name button asks the server for name parts and joins them
 * locally.
 */
using System;
using System.Linq;
using Binding;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Utils;

public class HeroChangeNameContent : PopupContent
{
    [Bindable] public string NameInput { get; set; }
    [SerializeField] private GenericItemWidget _renameHeroItem;
    [SerializeField] private RectTransform _cardContainer;
    
    private InventoryItem _item;

    protected override void Show(object data)
    {
        // The subscription lasts for the popup's lifetime; matching inventory changes run InitCard
        // again.
        Game.State.Inventory.OnListenInventoryChanged(LifetimeDefinition.Lifetime, OnInventoryChanged_UpdateState);
        InitCard();

        NameInput = Game.State.Hero.HeroInfo.NameInfo.Name;
        MakeBindReadyAndRebindAll();
        base.Show(data);
    }
    private void InitCard() 
    {
        // The card is looked up by ItemKind.CardChangeHeroName's name; the listener below also reacts to
        // RenameMeCard.
        _item = Game.State.Inventory.GetEx(ItemKind.CardChangeHeroName.ToString());

        ShopItemDescriptor descriptor = Game.Data.GetShopItemById(_item.CroppedId);

        // Clears any earlier card first, so repeated InitCard calls leave a single card once the
        // frame ends.
        foreach (Transform child in _cardContainer.transform)
        {
            Destroy(child.gameObject);
        }
        GenericItemWidget paymentMethod = Instantiate<GenericItemWidget>(_renameHeroItem, _cardContainer);
        RectTransform rect = paymentMethod.GetComponent<RectTransform>();
        // Full anchors with zero offsets stretch the card to fill the container.
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.offsetMin = Vector2.zero;
		rect.offsetMax = Vector2.zero;
        paymentMethod.gameObject.SetActive(true);
        GenericItemWidget widget = paymentMethod.GetComponent<GenericItemWidget>();
        widget.Init(descriptor);
        widget.ApplyAction = 
            delegate(ItemId itemId)
            {
                Rename();
            };
        // The buy button appears only when no card is owned.
        widget.BuyVisible = _item.Count == 0;
        widget.AutoApply = true;
        widget.MakeBindReadyAndRebindAll();
    }

    private void OnInventoryChanged_UpdateState(InventoryItems items)
    {
        if (items.Items.Any(item=> item.Kind == ItemKind.RenameMeCard || item.Kind == ItemKind.CardChangeHeroName))
        {      
            InitCard();
        }
    }

    public void ButtonClick_RandomName()
    {
        bool isMale = HeroSkinInfoEx.IsMale(Game.State.Hero.HeroInfo.SkinInfo);
        Game.Rpc.GetRandomNameData(new GetRandomNameDataRequest()
        {
            ApplyChangesTo = ApplyNameChangesTo.Hero,
            IsMale = new NBoolean{Value = isMale}
        }).Then(res =>
            {
                // An empty particle becomes a single space; otherwise it is padded on both sides.
                // For example, "Ann", "de" and "Rey" give "Ann de Rey", and with no particle the
                // result is "Ann Rey".
                var particleString = StringUtil.IsNullOrEmpty(res.Particle.Content) ? " " : string.Format(" {0} ", res.Particle.Content);
                var name = string.Format("{0}{1}{2}", res.FirstName.Content, particleString, res.LastName.Content);
                // Cut to at most 15 characters, the same upper limit Rename enforces, then
                // trimmed; RaisePropertyChanged pushes the new value to its bindings.
                NameInput = name.Substring(0, Mathf.Min(name.Length, 15)).Trim();
                RaisePropertyChanged("NameInput");
		    });

    }

    private void Rename()
    {
        // Only spaces are trimmed here; the comparison trims all whitespace on both names, so an
        // unchanged name closes the popup without a request.
        NameInput = NameInput.Trim(' ');
        if (NameInput.Trim() == Game.State.Hero.HeroInfo.NameInfo.Name.Trim())
        {
            CloseSelf();
            return;
        }
        // Valid length is 4 to 15 characters inclusive, so "Bob" (3 characters) is rejected.
        if (NameInput.Length < 4 || NameInput.Length > 15)
        {
            Game.UI.Manager.ShowError(ScriptLocalization.Error_length_name);
            return;
        }
        Game.Rpc.ChangeHeroName(new ChangeNameRequest{Name = NameInput}).Then(ans =>
                {
                    // Closes only when the server accepts the name; otherwise it shows the error
                    // id and stays open.
                    if (ans.Result) CloseSelf();
                    else Game.UI.Manager.ShowError(ans.ErrorMessageId);
                });
    }
}
