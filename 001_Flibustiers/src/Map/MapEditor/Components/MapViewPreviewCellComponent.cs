/*
 * A debug preview cell: SetContent sets the position and view context, loads the preview cell
 * prefab under the debug transform and returns the same instance for chaining. The view object is
 * activated when a view is set and deactivated after release.
 */
using Map.View;
using UnityEngine;

namespace Map.MapEditor.Components
{
    public class MapViewPreviewCellComponent : MapViewCellBase
    {
        public MapViewPreviewCellComponent()
        {
        }

        public MapViewPreviewCellComponent SetContent(Point position, MapViewContext viewContext)
        {
            Position = position;
            ViewContext = viewContext;
            LoadView("Prefabs/PreviewCell");
            return this;
        }

        public override void ReleaseView()
        {
            base.ReleaseView();

            // View is checked because it may be absent after the base release; it is only hidden
            // when present.
            if (View)
                View.gameObject.SetActive(false);
        }

        protected override void OnSetView()
        {
            base.OnSetView();

            if (View)
                View.gameObject.SetActive(true);
        }

        protected override Transform ParentTransform => ViewContext.TransformProvider.DebugTransform;
    }
}
