/*
 * Shows a standalone effect prefab at one map point, placed under the elements transform instead
 * of the default cell transform.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Map.View.Cells
{
    [UsedImplicitly]
    public class MapViewEffectCell : MapViewCellBase
    {
        public void SetContent(MapViewContext context, string prefab, Point position)
        {
            ViewContext = context;
            Position = position;
            LoadView(prefab);
        }
        
        protected override Transform ParentTransform => ViewContext.TransformProvider.ElementsTransform;
    }
}
