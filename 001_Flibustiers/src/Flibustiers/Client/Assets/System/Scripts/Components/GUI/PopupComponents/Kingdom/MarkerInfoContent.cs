/*
 * Popup content for creating, editing or removing a map bookmark at a cell passed in as a Point.
 * Show subscribes to bookmark add, remove and update events for the popup lifetime, rebuilds one
 * MarkerTypeItem per KingdomMarkerType value, then UpdateState loads any existing bookmark at that
 * cell. The type items form a single-choice group kept by OnTypeStateChanged_UpdateTypes.
 * SaveMarker builds a bookmark from the selected type and the comment and adds or updates it, and
 * both SaveMarker and RemoveMarker close the popup. Bookmark counts against a boost-driven maximum
 * decide whether a new marker can be added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core;
using I2.Loc;
using Map.Managers;
using Map.Objects;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom
{
    public class MarkerInfoContent : PopupContent
    {
        #region Types Container

        [SerializeField]
        private Transform _typesContainer;

        [SerializeField]
        private GameObject _markerTypePrefab;

        /// <summary>
        /// One item per marker type, rebuilt from scratch by SetupTypes each time the popup is
        /// shown.
        /// </summary>
        private readonly Dictionary<KingdomMarkerType, MarkerTypeItem> _typeItems = new Dictionary<KingdomMarkerType, MarkerTypeItem>();

        #endregion Types Container

        #region Binds

        [Bindable]
        public bool HasMarker => _marker != null;

        /// <summary>
        /// The tag string is built relative to the user's own kingdom id.
        /// </summary>
        [Bindable]
        public string LocationText => _location.ToTagString(Game.State.MapManager.Context.User.KingdomId);

        [Bindable]
        public string KingdomId => string.Format(ScriptLocalization.location, GetCellName());

        /// <summary>
        /// Remaining slots, e.g. a maximum of 10 with 7 used gives 3; the int subtraction goes
        /// negative if the count exceeds the maximum.
        /// </summary>
        [Bindable]
        public string LandmarkMaxAmount => (MaxBookmarkCount - BookmarkCount).ToString();

        /// <summary>
        /// At or over the limit the count is wrapped in a red rich-text tag, e.g. 10/10 shows red.
        /// </summary>
        [Bindable]
        public string CurrentLandmarkAmount => MaxBookmarkCount <= BookmarkCount ? $"<color=red>{BookmarkCount}/{MaxBookmarkCount}</color>" : $"{BookmarkCount}/{MaxBookmarkCount}";

        /// <summary>
        /// Editing an existing marker is allowed even at the limit; only a new one needs a free
        /// slot.
        /// </summary>
        [Bindable]
        public bool IsLandmarkAvailable => _marker != null || MaxBookmarkCount > BookmarkCount;

        [Bindable]
        public string Comment
        {
            // A typed comment wins, otherwise the saved marker's comment, otherwise empty;
            // UpdateState resets _comment to null so a refreshed marker's text shows again.
            get => _comment ?? (HasMarker ? _marker.Comment : string.Empty);
            set => _comment = value;
        }

        #endregion Binds

        private string _comment;
        private Point _location;
        private Bookmark _marker;

        /// <summary>
        /// Counts by filling a list popped from ListPool with the current bookmark collection.
        /// </summary>
        private int BookmarkCount => Game.State.MapManager.Context.Bookmark.GetCollection(global::Utils.ListPool<Bookmark>.Pop()).Count;

        /// <summary>
        /// The maximum comes from the current boost value, truncated to int.
        /// </summary>
        private int MaxBookmarkCount => (int)BoostsBag.GetCurrentValue(BoostKind.LandmarkMaxAmount);

        private bool _changeTypeInProgress;

        protected override void Show(object data)
        {
            // Any other data returns before base.Show is reached.
            if (!(data is Point))
            {
                return;
            }

            _location = (Point) data;

            var mapBookmarkManager = Game.State.MapManager.Context.Bookmark;
            // All three subscriptions end with the popup's lifetime.
            mapBookmarkManager.SubscribeOnAdded(LifetimeDefinition.Lifetime, BookmarkAddedHandler);
            mapBookmarkManager.SubscribeOnRemoved(LifetimeDefinition.Lifetime, BookmarkRemovedHandler);
            mapBookmarkManager.SubscribeOnUpdate(LifetimeDefinition.Lifetime, BookmarkUpdatedHandler);

            // Must run before UpdateState, which indexes _typeItems by the saved marker's type.
            SetupTypes();

            UpdateState();

            base.Show(data);
        }

        private string GetCellName()
        {
            var mapCell = Game.State.MapManager.Context.UserKingdom.Grid.Get(_location);
            // A missing cell passes null to GetName to get its fallback name.
            return mapCell != null ? mapCell.Data.GetName() : KingdomCellObjectClientEx.GetName(null);
        }

        private void BookmarkUpdatedHandler(Bookmark bookmark)
        {
            if (_location == bookmark.Cell)
            {
                UpdateState();
            }
        }

        private void BookmarkRemovedHandler(Point cell)
        {
            if (_location == cell)
            {
                UpdateState();
            }
        }

        private void BookmarkAddedHandler(Bookmark bookmark)
        {
            if (_location == bookmark.Cell)
            {
                UpdateState();
            }
        }

        private void SetupTypes()
        {
            foreach (var item in _typeItems)
            {
                // Detaching first stops destroyed items from calling back into this popup.
                item.Value.StateChanged -= OnTypeStateChanged_UpdateTypes;
                Destroy(item.Value.gameObject);
            }

            _typeItems.Clear();

            foreach (var type in Enum.GetValues(typeof(KingdomMarkerType)))
            {
                var item = Instantiate(_markerTypePrefab);
                item.transform.SetParent(_typesContainer);
                item.transform.localScale = Vector3.one;

                var markerTypeItem = item.GetComponent<MarkerTypeItem>();
                markerTypeItem.Init((KingdomMarkerType) type);
                // None starts selected, so one type is selected before any bookmark is loaded.
                markerTypeItem.Selected = (KingdomMarkerType) type == KingdomMarkerType.None;
                markerTypeItem.StateChanged += OnTypeStateChanged_UpdateTypes;

                _typeItems.Add((KingdomMarkerType) type, markerTypeItem);
            }
        }

        private void OnTypeStateChanged_UpdateTypes(KingdomMarkerType type, bool state)
        {
            // Setting Selected below may raise StateChanged again; the flag stops those nested
            // calls from re-entering.
            if (_changeTypeInProgress)
            {
                return;
            }

            _changeTypeInProgress = true;

            // Deselecting an item turns it back on, and selecting one deselects every other, so
            // the group stays at one selection.
            if (!state)
            {
                _typeItems[type].Selected = true;
            }
            else
            {
                foreach (var item in _typeItems)
                {
                    item.Value.Selected = item.Key == type;
                }
            }

            _changeTypeInProgress = false;
        }

        private void UpdateState()
        {
            _marker = Game.State.MapManager.Context.Bookmark.Get(_location);
            _comment = null;

            if (_marker != null)
            {
                // Marks the saved type as selected; with no marker the current selection is left
                // unchanged.
                _typeItems[_marker.Index].Selected = true;
            }

            RebindAll();
        }

        public void SaveMarker()
        {
            if(!IsLandmarkAvailable)
            {
                return;
            }

            var manager = Game.State.MapManager.Context.Bookmark;

            var bookmark = new Bookmark
            {
                Comment = Comment,
                Cell = _location,
                Index = _typeItems.First(item => item.Value.Selected).Key
            };

            // Add or update is decided by asking the manager again, not by _marker.
            if (manager.Get(_location) == null)
            {
                manager.Add(bookmark);
                // Only adding changes the bookmark count, so availability is re-raised here.
                RaisePropertyChanged(nameof(IsLandmarkAvailable));
            }
            else
            {
                manager.Update(bookmark);
            }

            CloseSelf();
        }

        public void OpenShop()
        {
            // Opens the shop tab on the landmark items.
            UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(ShopKind.Landmarks);
        }

        public void RemoveMarker()
        {
            // Removes by cell.
            Game.State.MapManager.Context.Bookmark.Remove(_location);
            RaisePropertyChanged(nameof(IsLandmarkAvailable));
            CloseSelf();
        }
    }
}
