/*
 * Shows a full-canvas frame while the map context reports any incoming attack. Start checks once,
 * then checks again on every change to the incoming-attack collection. That subscription is tied
 * to a lifetime derived from the game's lifetime, and OnDestroy terminates it.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components
{
    public class IncomingAttackFrameController : MonoBehaviour
    {
        GameObject _incomingAttackFrame;
        LifetimeDefinition _lifetime;

        void Start()
        {
            CheckIncomingAttackVisibility();

            _lifetime = Lifetimes.Define(Game.Lifetime);

            Game.State.MapManager.Context.IncomingAttack.SubscribeOnChanged(_lifetime.Lifetime, (id, action) =>
            {
                CheckIncomingAttackVisibility();
            });
        }

        void OnDestroy()
        {
            _lifetime.Terminate();
        }

        private void CheckIncomingAttackVisibility()
        {
            // The prefab is instantiated only when no frame exists, so repeated changes do not
            // stack copies.
            if (_incomingAttackFrame == null && Game.State.MapManager.Context.IncomingAttack.Any())
            {
                var resFrame = Resources.Load<GameObject>("UIPrefabs/IncomingAttackFrame");
                _incomingAttackFrame = Instantiate(resFrame, Game.UI.Canvas.transform);
                _incomingAttackFrame.transform.localScale = Vector3.one;
                
                var rt = _incomingAttackFrame.GetComponent<RectTransform>();
                // Zero offsets make the frame's rectangle match its anchors exactly.
                rt.offsetMin = rt.offsetMax = Vector2.zero;
            }

            if (_incomingAttackFrame != null && Game.State.MapManager.Context.IncomingAttack.IsEmpty)
            {
                // Once the object is destroyed, Unity's null check treats the field as null, so a
                // later attack creates a fresh frame.
                Destroy(_incomingAttackFrame.gameObject);
            }
        }
    }
}
