/*
 * Shows a shield marker on a map cell. SetContent picks the prefab by cell object type and
 * alliance hall bonus kind and hands it to LoadView. Appear and Disappear forward to the
 * MapViewShieldComponent on the loaded view.
 */
using System.Diagnostics;
using Map.View.Components;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Map.View
{
    public class MapViewShieldCell : MapViewCellBase
    {
        private KingdomCellObjectType _cellObjectType;

        public MapViewShieldCell SetContent(MapViewContext context, Point mapCell, KingdomCellObjectType cellObjectType, AllianceHallBonusKind allianceHallBonusKind)
        {
            _cellObjectType = cellObjectType;
            ViewContext = context;
            Position = mapCell;
            
            string prefab = ViewContext.PrefabPathProvider.GetShieldPrefabPath(cellObjectType, allianceHallBonusKind);
            LoadView(prefab);

            // Returns itself so the call can be chained.
            return this;
        }

        protected override void OnSetPosition(Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
        {
            // Places the view at the cell's world point, shifted by the given offset.
            View.localPosition = (Vector3)ViewContext.Converter.MapToWorld(Position) + localPosition;
        }
        
        /// <summary>
        /// Compiled only into editor builds; names the object after its map position.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        void SetName()
        {
            View.gameObject.name = "Shield " + Position;
        }
        
        public void Disappear()
        {
            // Does nothing before the view is loaded or when the view has no shield component;
            // Appear works the same way.
            if (View != null)
            {
                MapViewShieldComponent shieldComponent = View.GetComponent<MapViewShieldComponent>();
                if(shieldComponent != null)
                {
                    shieldComponent.Disappear();
                }
            }
        }

        public void Appear()
        {
            if (View != null)
            {
                MapViewShieldComponent shieldComponent = View.GetComponent<MapViewShieldComponent>();
                if (shieldComponent != null)
                {
                    shieldComponent.Appear();
                }
            }
        }
    }
}
