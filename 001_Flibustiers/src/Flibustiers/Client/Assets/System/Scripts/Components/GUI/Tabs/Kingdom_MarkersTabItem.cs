/*
 * Drives one bookmark row. Its bindings read the bookmark and, once known, the kingdom cell object
 * at its location, falling back to a placeholder icon and text until then. Init gets the cell
 * object from the local grid when the cell is inside the subscribed area, and otherwise by an
 * asynchronous request. Either way, InitCellObject stores the object, rebinds, and subscribes to
 * grid cell changes for the given lifetime. The action methods move the map to the bookmark, or
 * remove, edit or select it.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using Map.Objects;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class Kingdom_MarkersTabItem : APropertyBindableBehaviour
    {
        private Bookmark _marker;

        private KingdomCellObjectRpc _markerCellObject;

        private Action<Point> _onSelect;

        [Bindable]
        public Enum Type
        {
            // Without a bookmark, this binds the default KingdomMarkerType value.
            get { return _marker == null ? default(KingdomMarkerType) : _marker.Index; }
        }

        [Bindable]
        public AsyncSprite Icon
        {
            // Before the cell object is set, or when the cell is empty, the placeholder sprite is
            // shown.
            get { return _marker == null || _markerCellObject == null ? IconPreloader.LoadExternalSprite("EmptyKingdomCell") : _markerCellObject.GetIcon(); }
        }

        [Bindable]
        public AsyncSprite Resource
        {
            get
            {
                // Stays null until a cell object exists; the generator kind is cast to pick the
                // resource icon.
                return _marker == null || _markerCellObject == null ? null : IconPreloader.LoadResourceIcon((KingdomCellGeneratorType)_markerCellObject.GeneratorKind);
            }
        }

        [Bindable]
        public string Comment
        {
            get { return GetComment(); }
        }

        [Bindable]
        public string Location
        {
            get { return _marker == null ? string.Empty : _marker.Cell.ToTagString(Game.State.MapManager.View.Context.User.KingdomId); }
        }

        [Bindable]
        public bool InSelectMode { get; set; }

        public void Init(Lifetime lifetime, Bookmark marker, bool selectMode = false, Action<Point> onSelect = null)
        {
            _marker = marker;
            InSelectMode = selectMode;
            _onSelect = onSelect;

            // Cells inside the subscribed area are read synchronously from the local grid. An
            // empty grid entry passes null, which leaves the placeholders in place.
            var inLocalKingdomSubArea = Game.State.MapManager.Context.CurrentKingdom.Grid.InSubscribeArea(new KingdomLocation(marker.Cell.x, marker.Cell.y));
            if (inLocalKingdomSubArea)
            {
                var cell = _marker.Cell;
                var cellObj = Game.State.MapManager.View.Context.CurrentKingdom.Grid.Get(cell);
                var cellObject = cellObj == null ? null : cellObj.Data;
                InitCellObject(cellObject, lifetime);
            }
            else
            {
                // Outside that area the row stays unbound until the request completes, because
                // only InitCellObject rebinds.
                Game.State.MapManager.View.Context.CurrentKingdom.Request.RequestCell(new KingdomLocation(marker.Cell.x, marker.Cell.y))
                            .Then(cellObj => InitCellObject(cellObj, lifetime));
            }
        }

        private void InitCellObject(KingdomCellObjectRpc cellObject, Lifetime lifetime)
        {
            _markerCellObject = cellObject;

            MakeBindReadyAndRebindAll();
            //Activate changes on cell object
            Game.State.MapManager.View.Context.CurrentKingdom.Grid.SubscribeOnCellChanged(lifetime, OnCellObjectChanged);
        }

        private string GetComment()
        {
            // A comment made only of whitespace, such as two spaces, falls through to the
            // localized fallback or the cell object's name.
            if (_marker != null && !string.IsNullOrEmpty(_marker.Comment) && _marker.Comment.Trim().Length != 0)
            {
                return _marker.Comment;
            }
            if (_marker == null || _markerCellObject == null)
            {
                return ScriptLocalization.westeland;                
            }
            return _markerCellObject.GetName();
        }

        private void OnCellObjectChanged(Point cell)
        {
            // Only the icon is refreshed, and only for this row's own cell.
            if (cell == _marker.Cell)
            {
                RaisePropertyChanged("Icon");
            }
        }

        public void MoveToMarker()
        {
            if (_marker == null)
            {
                return;
            }

            // Closes every open window before loading the map view at the bookmarked cell.
            Game.UI.Manager.CloseAll();
            Game.State.MapManager.View.Load(_marker.Cell);
        }

        public void RemoveMarker()
        {
            if (_marker != null)
            {
                // The tab's removed handler then destroys this row.
                Game.State.MapManager.Context.Bookmark.Remove(_marker.Cell);
            }
        }

        public void EditMarker()
        {
            if (_marker != null)
            {
                Game.UI.OpenPopup(PopupId.MarkerInfoPopUp, _marker.Cell);
            }
        }

        public void SelectMarker()
        {
            try
            {
                if (_onSelect != null)
                {
                    // An exception from the callback is logged. The window goes back in every
                    // case, including when no callback was given.
                    _onSelect(_marker.Cell);
                }
            }
            catch (Exception)
            {
                Debug.LogError("Can't select marker");
            }
            Game.UI.Manager.Back(true);
        }
    }
}
