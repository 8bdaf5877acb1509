/*
 * A map view for a bookmark. SetContent stores the context and cell, then loads the prefab picked
 * by bookmark index under the bookmark parent transform. When the view is set, its bookmark
 * component is enabled only for water bookmarks.
 */
using Map.Objects;
using Map.View.Components;
using UnityEngine;

namespace Map.View.Cells
{
    public class MapViewBookmark : MapViewCellBase
    {
        public bool IsWater;

        public MapViewBookmark()
        {

        }

        public MapViewBookmark SetContent(MapViewContext viewContext, Bookmark bookmark)
        {
            ViewContext = viewContext;
            this.Position = bookmark.Cell;
            var path = ViewContext.PrefabPathProvider.GetBookmarkPrefabPath(bookmark.Index);
            LoadView(path);
            return this;
        }

        protected override Transform ParentTransform => ViewContext.TransformProvider.BookmarkTransform;

        protected override void OnSetView()
        {
            var view = View;
            if (view)
            {
                var bookmarkComponent = view.GetComponent<MapViewBookmarkComponent>();
                if (bookmarkComponent)
                {
                    // IsWater is read only here, so changing it later does not affect a view that
                    // is already set.
                    bookmarkComponent.enabled = IsWater;
                }
            }
        }
    }
}
