using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Map.Objects;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    /// <summary>
    /// Base for the popups opened on a map cell (UIRoot.OpenMapObject): the data is the cell's
    /// location; it reads the cell object from the current kingdom grid, titles the popup with the
    /// object's name and initializes the IMapObjectContent panels inside it.
    /// </summary>
    public class MapObjectPopupContent : PopupContent
    {
        protected KingdomLocation _location;

        protected KingdomCellObjectRpc _cellObj;

        public KingdomLocation Location => _location;

        protected override void Show(object data)
        {
            // Any other payload leaves the previous state in place.
            if (data is KingdomLocation location)
            {
                _location = location;
                UpdateState();
                // Without a cell object the serialized title key is used.
                _title = _cellObj != null ? GetTitle() : null;
            }

            base.Show(data);
        }

        /// <summary>
        /// Re-reads the cell object and initializes the panels again, then rebinds.
        /// </summary>
        protected virtual void UpdateState()
        {
            MapCell cell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(_location);
            _cellObj = cell?.Data;

            var contents = GetComponentsInChildren<IMapObjectContent>(true);
            foreach (var content in contents)
            {
                content.Init(_location, LifetimeDefinition.Lifetime);
            }

            RebindAll();
        }

        protected virtual string GetTitle()
        {
            return _cellObj.GetName();
        }
    }
}
