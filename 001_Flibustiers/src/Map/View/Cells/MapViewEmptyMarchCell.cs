/*
 * Shows the empty-march marker at one map point under the cell transform, using the provider's
 * fixed empty-march prefab path, and turns its bookmark component on only for water.
 */
using Map.Objects;
using Map.View.Components;
using UnityEngine;

namespace Map.View.Cells
{
    public class MapViewEmptyMarchCell : MapViewCellBase
    {
        public bool IsWater;

        public MapViewEmptyMarchCell SetContent(MapViewContext viewContext, Point position)
        {
            ViewContext = viewContext;
            Position = position;
            var prefab = ViewContext.PrefabPathProvider.GetEmptyMarchCellPrefabPath();

            LoadView(prefab);
            
            return this;
        }
        
        protected override Transform ParentTransform => ViewContext.TransformProvider.CellTransform;

        protected override void OnSetView()
        {
            var viewTransform = View;
            if(viewTransform)
            {
                var bookmark = viewTransform.GetComponent<MapViewBookmarkComponent>();
                if (bookmark)
                {
                    // IsWater is read when the view is instantiated, which can happen inside
                    // LoadView itself, so it must be set before SetContent is called.
                    bookmark.enabled = IsWater;
                }
            }
        }
    }
}
