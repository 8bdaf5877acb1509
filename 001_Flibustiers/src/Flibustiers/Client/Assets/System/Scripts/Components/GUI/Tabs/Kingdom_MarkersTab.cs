/*
 * Lists the user's map bookmarks as instantiated rows, filtered by one toggle per
 * KingdomMarkerType. The tab can also open in a select mode, where each row hands its cell to a
 * caller's callback. ActivateCore subscribes to the bookmark manager's add, remove and update
 * events for the tab's Lifetime, rebuilds the toggles, then sets SelectAll so that UpdateState
 * fills the list. _items maps each listed cell to its row, so the event handlers can patch single
 * rows instead of rebuilding everything. The _selectInProcess flag stops SelectAll and the toggle
 * handler from triggering each other's rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core;
using I2.Loc;
using Map.Managers;
using Map.Objects;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class Kingdom_MarkersTab : ATab
    {
        [SerializeField]
        private GameObject _markerItemPrefab;

        [SerializeField]
        private Transform _itemsContainer;

        [SerializeField]
        private Transform _filterContainer;

        [SerializeField]
        private GameObject _filterItemPrefab;

        private readonly Dictionary<KingdomMarkerType, MarkerTypeItem> _filterItems = new Dictionary<KingdomMarkerType, MarkerTypeItem>();

        private Dictionary<Point, GameObject> _items;

        private bool _selectInProcess;

        private bool _selectMode;

        private Action<Point> _onSelect;

        [Bindable]
        public bool SelectAll
        {
            // All on an empty filter set is true, so this reads true before SetupFilters has run.
            get { return _filterItems.Values.All(item => item.Selected); }
            set
            {
                if (_selectInProcess)
                {
                    return;
                }
                _selectInProcess = true;
                foreach (var type in _filterItems)
                {
                    // While the flag is set, FilterStateChanged_UpdateState returns at once.
                    // Changing many toggles here therefore leads only to the single UpdateState
                    // call below.
                    type.Value.Selected = value;
                }
                _selectInProcess = false;
                UpdateState();
            }
        }

        [Bindable]
        public bool HasAny
        {
            get { return _items.Count > 0; }
        }

        [Bindable]
        public string CurrentLandmarkAmount
        {
            get
            {
                // Turns red at or over the limit, e.g. 5/5 or 6/5, while 3/5 stays plain.
                return MaxBookmarkCount <= BookmarkCount
                           ? "<color=red>" + BookmarkCount + "/" + MaxBookmarkCount + "</color>"
                           : BookmarkCount + "/" + MaxBookmarkCount;
            }
        }

        private int BookmarkCount { 
            get { return Game.State.MapManager.Context.Bookmark.GetCollection(global::Utils.ListPool<Bookmark>.Pop()).Count; }
        } 

        private int MaxBookmarkCount
        {
            // The cast drops any fractional part of the boost value.
            get { return (int)Game.State.BoostsBag.GetCurrentValue(BoostKind.LandmarkMaxAmount); }
        }

        public override void Open()
        {
            // Mode and callback are set before OpenWindow because AddItem passes them into every
            // row it creates.
            _selectMode = false;
            _onSelect = null;
            OpenWindow();
        }

        public void OpenForSelect(Action<Point> onSelect)
        {
            _selectMode = true;
            _onSelect = onSelect;
            OpenWindow();
        }

        protected override void ActivateCore(object data)
        {
            // A fresh map is made on each activation, and it must exist before SelectAll below
            // triggers UpdateState.
            _items = new Dictionary<Point, GameObject>();
            MapBookmarkManager marker = Game.State.MapManager.Context.Bookmark;
            marker.SubscribeOnAdded(Lifetime, BookmarkAddedHandler);
            marker.SubscribeOnRemoved(Lifetime, BookmarkRemovedHandler);
            marker.SubscribeOnUpdate(Lifetime, BookmarkUpdatedHandler);

            SetupFilters();

            // Goes through the setter, which selects every new toggle and builds the list.
            SelectAll = true;
            MakeBindReadyAndRebindAll();
        }

        private void BookmarkUpdatedHandler(Bookmark marker)
        {
            // Keeps the row's place: an updated bookmark is re-added at its old sibling index, or
            // appended (index -1) if it was not listed. If its type is filtered out, the row
            // simply disappears.
            var index = -1;
            if (_items.ContainsKey(marker.Cell))
            {
                index = _items[marker.Cell].transform.GetSiblingIndex();
                Destroy(_items[marker.Cell]);
                _items.Remove(marker.Cell);
            }
            // This lookup always finds a toggle because SetupFilters adds one for every
            // KingdomMarkerType value.
            if (_filterItems[marker.Index].Selected)
            {
                AddItem(marker, index);
            }
            RaisePropertyChanged("HasAny");
            RaisePropertyChanged("CurrentLandmarkAmount");
        }

        private void BookmarkRemovedHandler(Point cell)
        {
            // A cell that is not listed, such as one hidden by the filter, changes nothing and
            // raises no bindings.
            if (_items.ContainsKey(cell))
            {
                Destroy(_items[cell]);
                _items.Remove(cell);
                RaisePropertyChanged("HasAny");
                RaisePropertyChanged("CurrentLandmarkAmount");
            }
        }

        private void BookmarkAddedHandler(Bookmark marker)
        {
            // A new bookmark is appended at the end of the list, and only when its type is
            // selected.
            if (_filterItems[marker.Index].Selected)
            {
                AddItem(marker);
                RaisePropertyChanged("HasAny");
                RaisePropertyChanged("CurrentLandmarkAmount");
            }
        }

        private void SetupFilters()
        {
            foreach (var filterItem in _filterItems)
            {
                // Unsubscribes before destroying, so the old toggles cannot call back into this
                // tab.
                filterItem.Value.StateChanged -= FilterStateChanged_UpdateState;
                Destroy(filterItem.Value.gameObject);
            }
            _filterItems.Clear();

            // Builds one toggle per enum value, each parented to the filter container with unit
            // scale.
            foreach (KingdomMarkerType markerType in Enum.GetValues(typeof(KingdomMarkerType)))
            {
                var markerObject = Instantiate(_filterItemPrefab);
                markerObject.transform.SetParent(_filterContainer);
                markerObject.transform.localScale = Vector3.one;

                var item = markerObject.GetComponent<MarkerTypeItem>();
                markerObject.SetActive(true);
                item.Init(markerType);
                item.StateChanged += FilterStateChanged_UpdateState;

                _filterItems.Add(markerType, item);
            }
        }

        private void FilterStateChanged_UpdateState(KingdomMarkerType type, bool state)
        {
            // Ignores the type and state passed in and rebuilds the whole list from the current
            // toggles.
            if (_selectInProcess)
            {
                return;
            }
            _selectInProcess = true;
            UpdateState();
            _selectInProcess = false;
        }

        private void UpdateState()
        {
            // Items must be removed immediatly!!! Not on the end of the frame!
            while (_itemsContainer.childCount > 0)
            {
                // The loop relies on childCount dropping on each pass. Destroy would keep the
                // child in place until the end of the frame, so the count would never fall.
                DestroyImmediate(_itemsContainer.GetChild(0).gameObject);
            }

            _items.Clear();
            MapBookmarkManager marker = Game.State.MapManager.Context.Bookmark;
            var markers = marker.GetCollection(global::Utils.ListPool<Bookmark>.Pop());
            foreach (var mark in markers)
            {
                if (_filterItems[mark.Index].Selected)
                {
                    AddItem(mark);
                }
            }
            // The pooled list is returned once iteration ends.
            global::Utils.ListPool.Push(markers);

            RebindAll();
        }

        private void AddItem(Bookmark marker, int index = -1)
        {
            var markerObject = Instantiate(_markerItemPrefab);
            markerObject.transform.SetParent(_itemsContainer);
            markerObject.transform.localScale = Vector3.one;

            var item = markerObject.GetComponent<Kingdom_MarkersTabItem>();
            // Every row gets the tab's Lifetime, so its cell-change subscription ends with the
            // tab.
            item.Init(Lifetime, marker, _selectMode, _onSelect);

            // Assumes at most one listed bookmark per cell, because Dictionary.Add throws on a
            // duplicate key.
            _items.Add(marker.Cell, markerObject);
            if (index != -1)
            {
                markerObject.transform.SetSiblingIndex(index);
            }
            markerObject.SetActive(true);
        }

        public void OpenShop()
        {
            var tab = Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems, 0);
            // Opens the purchase shop tab on its landmarks section.
            tab.Open(ShopKind.Landmarks);
        }
    }
}
