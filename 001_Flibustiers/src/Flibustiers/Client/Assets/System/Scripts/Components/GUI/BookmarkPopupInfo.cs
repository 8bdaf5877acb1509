/*
 * Shows the bookmark at the map's selected cell. OnEnable looks up that cell's bookmark and raises
 * change notices for the two bound properties. A button can then open the marker info popup for
 * the same cell.
 */
using System;
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Map.Objects;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class BookmarkPopupInfo : APropertyBindableBehaviour
    {
        private Bookmark _marker;

        [Bindable]
        public Enum Type
        {
            // With no bookmark, the Shine marker type is reported.
            get { return _marker == null ? KingdomMarkerType.Shine : _marker.Index; }
        }

        [Bindable]
        public bool IsLandmarkExist
        {
            get { return _marker != null; }
        }

        public void OpenMarkerInfo()
        {
            var kingdomLocation = Game.State.MapManager.View.SelectedCell;
            if (kingdomLocation != null)
            {
                UI.OpenPopup(PopupId.MarkerInfoPopUp, (Point)kingdomLocation);
            }
        }

        private void OnEnable()
        {
            var kingdomLocation = Game.State.MapManager.View.SelectedCell;
            // Without a selected cell, the previous _marker and bound values stay as they were.
            if (kingdomLocation == null) return;
            
            _marker = Game.State.MapManager.Context.Bookmark.Get((Point)kingdomLocation);
            
            RaisePropertyChanged("Type");
            RaisePropertyChanged("IsLandmarkExist");
        }
    }
}
