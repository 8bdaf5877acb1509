/*
 * Shows a moving march unit under the march transform. SetContent records the path and a shared
 * progress provider and loads a prefab chosen by march kind and owner citadel level. The view's
 * MapViewMarchPrefab, cached in OnSetView, positions itself from the world path and the progress
 * provider. A fight flag toggles its fight animation whenever the view exists.
 */
using Map.Objects;
using Map.Providers;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Map.View
{
    public class MapViewMarch : MapViewCellBase
    {
        public Point From;
        public Point To;
        public MarchId MarchId;

        public MapViewMarch SetContent(MapViewContext context, MarchVisualData data, MarchProgressProvider progressProvider)
        {
            ViewContext = context;
            _progressProvider = progressProvider;
            
            Position = (Point)data.From;
            From = (Point)data.From;
            To = (Point)data.To;
            MarchId = data.MarchId;
            var prefab = ViewContext.PrefabPathProvider.GetMarchPrefabPath((MarchKind)data.MarchKind,
                data.MarchId.MarchOwnerCitadelLevel);

            LoadView(prefab);
            
            return this;
        }

        public override void ReleaseView()
        {
            _isFightState = false;
            // Stops the fight animation on the view before the base class releases it.
            UpdateComponent();
            base.ReleaseView();
        }

        protected override void OnDispose()
        {
            _isFightState = false;
            UpdateComponent();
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
            _prefab = View.GetComponent<MapViewMarchPrefab>();
        }

        protected override void OnSetPosition(Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
        {
            var converter = ViewContext.Converter;
            var direction = converter.MapToWorldPath(From, To);
            _prefab.Set(direction.From, direction.To, _progressProvider);
            // Reapplies the fight state once the view appears, so a StartFight that arrived during
            // loading still shows.
            UpdateComponent();
        }

        public void StartFight(KingdomLocation marchFrom, KingdomLocation marchTo)
        {
            // Without a loaded view only the flag is stored, and OnSetPosition applies it later.
            _isFightState = true;
            _fightFrom = (Point)marchFrom;
            _fightTo = (Point)marchTo;

            UpdateComponent();
        }

        private void UpdateComponent()
        {
            // View is set only after OnSetView has cached _prefab, so _prefab is usable here.
            if (View != null)
            {
                if (_isFightState)
                {
                    _prefab.StartFight(false);
                }
                else
                {
                    _prefab.StopFight();
                }
            }
        }

        private bool _isFightState;
        private Point _fightFrom;
        private Point _fightTo;
        private MapViewMarchPrefab _prefab;
        private MarchProgressProvider _progressProvider;
    }
}
