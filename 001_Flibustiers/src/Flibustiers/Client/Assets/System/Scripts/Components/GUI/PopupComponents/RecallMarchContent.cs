/*
 * Popup for recalling one of the user's marches with a recall card item. Show takes a MarchId,
 * builds the card widget and starts the march timer. It also requests the destination cell and
 * subscribes to changes in the user's marches. When the tracked march changes, the popup closes
 * itself. Applying the card sends the recall request and logs an analytics event using the stored
 * march info and destination cell.
 */
using System;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts.Analytics;
using Flibustiers.Client.System.Scripts.Components;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
    public class RecallMarchContent : PopupContent
    {
        /// <summary>
        /// Identifies the march this popup acts on. It is set from the Show argument and compared
        /// in OnMarchChanged.
        /// </summary>
        MarchId _marchId;
        MarchInfo _marchInfo;

        InventoryItem _item;

        /// <summary>
        /// Filled asynchronously from the cell request in Show and read when the recall is logged.
        /// </summary>
        private KingdomCellObjectRpc _destCell;

        #region Serialized Fields
        [SerializeField] private TimerWidget _timer;
        [SerializeField] private GenericItemWidget _itemWidget;
        [SerializeField] private RectTransform _cardContainer;
        #endregion

        protected override void Show(object data)
        {
            // Any argument that is not a MarchId gives null, and Show returns before anything is
            // built.
            _marchId = data as MarchId;

            if (_marchId == null) return;
            InitCard();

            _marchInfo = Game.State.MapManager.Context.UserMarches.GetMarchInfo(_marchId);
            _timer.Initialize(_marchInfo.TimerInfo.Id);
            // Moving backward runs the timer in reverse.
            _timer.Inverse = _marchInfo.MarchState == (int)MarchState.MovingBackward;

            Game.State.MapManager.Context.CurrentKingdom.Request.RequestCell(_marchInfo.DestinationLocation)
                      .Then(cell => { _destCell = cell; });
            InitTimer();
            // Any change to this march, including one caused by the recall itself, triggers
            // OnMarchChanged.
            Game.State.MapManager.Context.UserMarches.SubscribeOnChanged(LifetimeDefinition.Lifetime, OnMarchChanged);
            base.Show(data);
        }

        private void InitCard()
        {
            // Looks up the inventory entry for the recall-march card.
            _item = Game.State.Inventory.GetEx(ItemKind.CardRecallMarch.ToString());

            var id = _item.CroppedId;
            var shopItemDescriptor = Game.Data.GetShopItemById(id);

            // clear container
            foreach (Transform child in _cardContainer.transform)
                Destroy(child.gameObject);

            // create widget
            var newCardWidget = Instantiate(_itemWidget, _cardContainer);

            // configure rect size
            var rectTransformNC = newCardWidget.GetComponent<RectTransform>();
            // Anchors stretched from zero to one with zero offsets make the card fill the
            // container exactly.
            rectTransformNC.anchorMin = Vector2.zero;
            rectTransformNC.anchorMax = Vector2.one;
            rectTransformNC.offsetMin = Vector2.zero;
            rectTransformNC.offsetMax = Vector2.zero;

            // show widget
            newCardWidget.gameObject.SetActive(true);

            var generWidget = newCardWidget.GetComponent<GenericItemWidget>();
            generWidget.Init(shopItemDescriptor);
            generWidget.ApplyAction = (itemId) => RecallMarch();
            // With no cards in the inventory, the widget offers to buy one instead.
            generWidget.BuyVisible = _item.Count == 0;
            // AutoApply lets the widget apply the card by itself, which leads to RecallMarch
            // through ApplyAction.
            generWidget.AutoApply = true;

            generWidget.MakeBindReadyAndRebindAll();
        }

        private void OnMarchChanged(MarchInfo march)
        {
            // Marches other than the one shown are ignored.
            if (march.MarchId.Equals(_marchId))
                CloseSelf();
        }

        private void InitTimer()
        {
            var marchInfo = Game.State.MapManager.Context.UserMarches.GetMarchInfo(_marchId);
            _timer.Initialize(marchInfo.TimerInfo.Id);
            _timer.Inverse = marchInfo.MarchState == (int)MarchState.MovingBackward;
        }

        private void RecallMarch()
        {
            Game.State.MapManager.Context.UserMarches.RecallMarch(_marchId);
            AnalyticsContext.LogMarchCancelledEvent((MarchKind)_marchInfo.MarchKind, (KingdomCellObjectType)_destCell.ObjectType, _marchInfo.DestinationLocation.ToShortString(), Game.State.Hero.InMarch);
        }
    }
}
