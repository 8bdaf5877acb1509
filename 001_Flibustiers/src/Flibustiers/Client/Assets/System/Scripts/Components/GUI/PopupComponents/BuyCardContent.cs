/*
 * Popup that shows one purchasable card. Given a Data object, it looks up the inventory item of
 * the requested kind and replaces any existing widget in the container with a fresh, stretched
 * copy of the card widget. It then initialises that copy from the matching shop descriptor.
 * Depending on BuyAndApply the card gets either an apply or a buy callback; both run the caller's
 * action, if one is set, and then close the popup.
 */
using System;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
    public class BuyCardContent : PopupContent
    {
        [SerializeField]
        private GenericItemWidget _itemCardWidget;
        [SerializeField]
        private RectTransform _itemContainer;
        
        private Data _data;

        protected override void Show(object data)
        {
            // Any other argument is ignored and the popup is not shown at all.
            if (data is Data)
            {
                _data = (Data)data;
                this.InitCard();
                this.MakeBindReadyAndRebindAll();
                base.Show(data);
            }
        }

        private void InitCard()
        {
            InventoryItem cardItem = Flibustiers.Client.Assets.System.Core.Game.State.Inventory.GetEx(this._data.itemKind.ToString());

            // Cleanup
            foreach (Transform transform in _itemContainer.transform)
                UnityEngine.Object.Destroy(transform.gameObject);

            // InitObj
            var widgetObj = UnityEngine.Object.Instantiate(_itemCardWidget, _itemContainer);
            // Anchors at 0 and 1 with zero offsets stretch the widget to fill the container
            // exactly.
            var rectTransform = widgetObj.GetComponent<RectTransform>();
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;

            widgetObj.gameObject.SetActive(true);

            var itemCard = widgetObj.GetComponent<GenericItemWidget>();
            // The card is initialised from the shop descriptor matching the inventory item's
            // CroppedId, not from the inventory item itself.
            var descriptor = Flibustiers.Client.Assets.System.Core.Game.Data.GetShopItemById(cardItem.CroppedId);
            itemCard.Init(descriptor, true, null);
            itemCard.AutoApply = this._data.BuyAndApply;
            itemCard.MakeBindReadyAndRebindAll();

            // Only one of ApplyAction and BuyAction is assigned, matching the AutoApply value set
            // above; neither callback uses its id argument.
            if (this._data.BuyAndApply)
            {
                itemCard.ApplyAction = id =>
                {
                    Action onApplyAction = this._data.OnApplyAction;
                    if (onApplyAction != null)
                        onApplyAction();
                    this.CloseSelf();
                };
            }
            else
            {
                itemCard.BuyAction = id =>
                {
                    Action onBuyAction = this._data.OnBuyAction;
                    if (onBuyAction != null)
                        onBuyAction();
                    this.CloseSelf();
                };
            }
        }

        public class Data
        {
            public ItemKind itemKind;
            public Action OnBuyAction;
            public Action OnApplyAction;
            public bool BuyAndApply;
        }

    }
}
