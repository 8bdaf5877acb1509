/*
 * Shows the alliance shop event history in an infinite scroll, with different row prefabs for
 * added or bought events and for the rest. ActivateCore requests the history, shows the current
 * list and subscribes so that each history change refills the scroll. _refreshPage makes the first
 * fill after a close rebuild the scroll instead of only refreshing it.
 */
using System;
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class AllianceShopHistoryTab : ATab, IContentFiller
    {
        [SerializeField]
        private InfiniteScroll _infiniteScroll;
        [SerializeField]
        private AllianceShopHistoryWidget _itemAddPrefab;
        [SerializeField]
        private AllianceShopHistoryWidget _itemRemovePrefab;

        private List<AllianceShopEvent> _data = new List<AllianceShopEvent>();
        /// <summary>
        /// Set on close and cleared after each fill, so only the first fill after reopening
        /// rebuilds the content.
        /// </summary>
        private bool _refreshPage;

        [Bindable]
        private bool NoHistory { get { return _data.Count == 0; } }

        protected override void ActivateCore(object data)
        {
            // The list is read right after the request, and the listener then refills the scroll
            // whenever the history changes.
            Game.State.AllianceShop.GetHistory();
            _data = Game.State.AllianceShop.History;
            FillItemsList(_data);
            Game.State.AllianceShop.ListenOnShopHistoryChanged(Lifetime, FillItemsList);

            MakeBindReadyAndRebindAll();
        }

        protected override void OnClose()
        {
            _refreshPage = true;
            base.OnClose();
        }

        private void FillItemsList(List<AllianceShopEvent> events)
        {
            _data = events;
            // Reverse works in place on the list received, which in ActivateCore is the shop's own
            // History list.
            _data.Reverse();
            if (_refreshPage)
                _infiniteScroll.RebuildContent();
            else
                _infiniteScroll.RefreshContent();
            _refreshPage = false;
            RebindAll();
        }

        public GameObject GetListItem(int index, int itemType, GameObject obj)
        {
            // A recycled row is kept as is. Otherwise a row is instantiated from the prefab that
            // matches the type, 0 for added or bought and 1 for the rest.
            if (itemType == 0)
                obj = obj ?? Instantiate(_itemAddPrefab.gameObject);
            if (itemType == 1)
                obj = obj ?? Instantiate(_itemRemovePrefab.gameObject);
            var item = obj.GetComponent<AllianceShopHistoryWidget>();
            item.Init(_data[index]);
            return obj;
        }

        public int GetItemCount()
        {
            return _data.Count;
        }

        public int GetItemType(int index)
        {
            // The row type decides which prefab GetListItem uses for this index.
            return _data[index].IsAddedOrBought ? 0 : 1;
        }
    }
}
