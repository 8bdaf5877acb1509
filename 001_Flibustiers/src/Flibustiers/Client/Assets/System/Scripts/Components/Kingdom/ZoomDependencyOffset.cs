/*
 * Moves a UI element along a fixed vector in proportion to the map camera's normalized zoom.
 * OnEnable waits for the map view to load if needed, then subscribes to zoom changes and applies
 * the offset at once. Each zoom event recomputes the position from the resting position captured
 * in Awake.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils.Behaviours;

namespace Flibustiers.Client.Assets.System.Scripts.Components.Kingdom
{
    [RequireComponent(typeof(RectTransform))]
    public class ZoomDependencyOffset : MonoBehaviour
    {
        [SerializeField]
        private Vector2 _offset;
        [SerializeField]
        private bool _reverse;

        private RectTransform _rectTransform;
        
        /// <summary>
        /// Resting anchored position, read in Awake before any OnEnable. Offsets are always added
        /// to this value and never to the current position, so they don't accumulate.
        /// </summary>
        private Vector2 _initPisition;
        private LifetimeDefinition _lifetime;

        private void OnEnable()
        {
            _lifetime = Lifetimes.Define(Game.Lifetime);
            
            var mapViewManager = Game.State.MapManager.View;
            if (mapViewManager.Loaded)
            {
                SubscribeToView();
                return;
            }
    
            mapViewManager.SubscribeOnLoad(_lifetime.Lifetime, SubscribeToView);
        }

        private void SubscribeToView()
        {
            var mapViewManager = Game.State.MapManager.View;
            
            mapViewManager.SubscribeOnZoom(_lifetime.Lifetime, CameraZoomHandler);

            UpdateOffset();
        }

        private void CameraZoomHandler(Vector3 vector3)
        {
            UpdateOffset();
        }

        private void OnDisable()
        {
            _lifetime.Terminate();
        }
        
        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _initPisition = _rectTransform.anchoredPosition;
        }
        
        private void OnDestroy()
        {
        }

        private void UpdateOffset()
        {
            var zoom = Game.State.MapManager.View.Zoom;
            if (zoom == null) { return; }

            // With _offset (0, 100) and Normalized 0.25 the element moves up 25; with _reverse it
            // moves up 75.
            var normalizedZoom = _reverse ? 1 - zoom.Normalized : zoom.Normalized;
            _rectTransform.anchoredPosition = _initPisition + normalizedZoom * _offset;
        }
    }
}
