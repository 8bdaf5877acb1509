/*
 * Shows the marker at a march's starting point. SetContent records the path endpoints and a shared
 * progress provider, picks a prefab by owner type, march kind and a move type relative to the
 * viewing kingdom, and loads it under the march transform. Once the instance exists, OnSetView
 * caches its MapViewMarchPrefab, and OnSetPosition hands that component the world-space path and
 * the progress provider instead of using the base class placement.
 */
using Map.Objects;
using Map.Providers;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Map.View.Cells
{
    public class MapViewMarchCenter : MapViewCellBase
    {
        public Point From;
        public Point To;
        public MarchId MarchId;

        public MapViewMarchCenter SetContent(MapViewContext viewContext, MarchVisualData data, MarchProgressProvider progressProvider)
        {
            ViewContext = viewContext;
            _progressProvider = progressProvider;

            Position = (Point)data.From;
            From = (Point)data.From;
            To = (Point)data.To;
            MarchId = data.MarchId;
            var ownerType = viewContext.Context.MarchData.GetOwnerType(data);
            var moveType = viewContext.Context.MarchData.GetMoveType(viewContext.ViewKingdomManager.KingdomId, data);
            var prefab = viewContext.PrefabPathProvider.GetMarchCenterPrefabPath(ownerType, (MarchKind)data.MarchKind, moveType);

            LoadView(prefab);

            return this;
        }

        protected override void OnDispose()
        {
            if (_prefab != null)
            {
                _prefab.Dispose();
                _prefab = null;
            }

            base.OnDispose();
        }

        protected override Transform ParentTransform => ViewContext.TransformProvider.MarchTransform;

        protected override void OnSetView()
        {
            // The base load path calls OnSetView before OnSetPosition, so _prefab is set by the
            // time OnSetPosition uses it.
            _prefab = View.GetComponent<MapViewMarchPrefab>();
        }

        protected override void OnSetPosition(Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
        {
            var converter = ViewContext.Converter;
            var direction = converter.MapToWorldPath(From, To);
            _prefab.Set(direction.From, direction.To, _progressProvider);
        }

        private MapViewMarchPrefab _prefab;
        private MarchProgressProvider _progressProvider;
    }
}
