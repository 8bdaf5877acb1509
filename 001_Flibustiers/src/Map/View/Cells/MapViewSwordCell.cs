/*
 * Map element view for one position. Its prefab path is passed to LoadView, and its
 * ParentTransform is the elements transform.
 */
using System;
using UnityEngine;
using Map.Converters;
using Map.View.Controllers;
using BelneVo.Flibustiers.Common.Api;
using Object = UnityEngine.Object;

namespace Map.View.Cells
{
    public class MapViewSwordCell : MapViewCellBase
    {
        public void Load(MapViewContext viewContext, string prefab, Point position)
        {
            ViewContext = viewContext;
            Position = position;
            LoadView(prefab);
        }

        protected override Transform ParentTransform
        {
            get { return ViewContext.TransformProvider.ElementsTransform; }
        }
    }
}
