/*
 * Tints a set of sprite renderers grey from the map view camera's world position, so the shade
 * changes as the camera moves. On enable it defines a lifetime under the game's lifetime and
 * subscribes to camera moves, either at once or after the view finishes loading. Disabling
 * terminates that lifetime, which ends the subscriptions.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.VFX.Kingdom.Rays.Scripts
{
    public class CameraDependantOpacity : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer[] _renderers;
        [SerializeField] private float _phase;
        [SerializeField] private float _multiply = 1;
        
        private LifetimeDefinition _lifetime;

        void OnEnable()
        {
            _lifetime = Lifetimes.Define(global::Flibustiers.Client.Assets.System.Core.Game.Lifetime);
            var view = global::Flibustiers.Client.Assets.System.Core.Game.State.MapManager.View;
            if (view.Loaded)
            {
                SubscribeToView();
                return;
            }
            // The pending load subscription is tied to the same lifetime as the later move
            // subscription.
            view.SubscribeOnLoad(_lifetime.Lifetime, SubscribeToView);
        }

        void OnDisable()
        {
            _lifetime.Terminate();
        }

        private void SubscribeToView()
        {
            var view = global::Flibustiers.Client.Assets.System.Core.Game.State.MapManager.View;
            view.SubscribeOnMove(_lifetime.Lifetime, CameraMoveHandler);
            // Applies the current position right away so the tint is right before the first move
            // event.
            CameraMoveHandler(view.WorldPosition);
        }

        private void CameraMoveHandler(Vector3 position)
        {            
            foreach (var spriteRenderer in _renderers)
            {
                // Each term ranges from 0 to 0.1, so opacity spans 0 to 0.2. For example, with
                // zero multiply and phase, sin(0) gives x = 0.05 and cos(0) gives z = 0.1, so
                // opacity is 0.15. The value goes into the RGB channels with alpha at 1, so it
                // darkens the sprite rather than fading it.
                var x = 0.05f *(Mathf.Sin(position.x * _multiply + _phase) + 1);
                var z = 0.05f *(Mathf.Cos(position.z * _multiply + _phase) + 1);
                var opacity = x + z;
                spriteRenderer.color = new Color(opacity, opacity, opacity);
            }
        }
    }
}
