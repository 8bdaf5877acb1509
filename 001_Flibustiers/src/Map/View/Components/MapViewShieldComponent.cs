/*
 * Plays appear and disappear animations through an Animator, which Awake takes from the same
 * GameObject if none was assigned. A request is ignored while the component is disabled or has no
 * Animator. Otherwise it starts a coroutine that waits for the Animator to initialize and then
 * sets the trigger.
 */
using System.Collections;
using UnityEngine;

namespace Map.View.Components {

    public class MapViewShieldComponent : MonoBehaviour {
        public const string AppearTrigger = "Appear";
        public const string DisappearTrigger = "Disappear";
        public const string IdleTrigger = "Idle";

        [SerializeField] private Animator _animator;
        private Coroutine _coroutine;

        private void Awake() {
            if (_animator == null) {
                _animator = GetComponent<Animator>();
            }
        }

        public void Disappear() {
            if (_animator != null && enabled) {
                RunTrigger(DisappearTrigger);
            }
        }

        public void Appear() {
            if (_animator != null && enabled) {
                RunTrigger(AppearTrigger);
            }
        }

        private void RunTrigger(string trigger) {
            if (_animator != null && enabled) {

                // Stopping the pending coroutine means only the latest request sets its trigger.
                if (_coroutine != null) {
                    StopCoroutine(_coroutine);
                    _coroutine = null;
                }

                _coroutine = StartCoroutine(SetTrigger(trigger));
            }
        }

        private IEnumerator SetTrigger(string trigger) {
            if (_animator == null) {
                yield break;
            }

            while (_animator.isInitialized == false) {
                yield return new WaitForEndOfFrame();
            }
            // Clearing all three triggers first keeps an earlier, unused trigger from firing after
            // the requested one.
            _animator.ResetTrigger(DisappearTrigger);
            _animator.ResetTrigger(IdleTrigger);
            _animator.ResetTrigger(AppearTrigger);
            _animator.SetTrigger(trigger);
        }
    }
}
