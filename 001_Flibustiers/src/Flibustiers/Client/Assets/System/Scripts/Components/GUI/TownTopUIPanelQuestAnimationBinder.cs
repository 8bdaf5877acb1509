/*
 * Animates the horizontal scale of a target transform between 0 and 1 whenever the bound boolean
 * changes, opening when it is true and closing when it is false. Bind records the new target state
 * and restarts one coroutine. That coroutine waits a frame, then tweens from the current scale, so
 * an interrupted animation continues from where it stopped. Disabling resets the scale to 0.
 */
using System.Collections;
using Binding;
using UnityEngine;
using Utils;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    [BindTo(typeof(bool))]
    public class TownTopUIPanelQuestAnimationBinder : ABinder
    {
        private enum State { Open, Close };

        [SerializeField]
        private Transform _targetTransform = null;
        [SerializeField]
        private AnimationCurve _openCurve = null;
        [SerializeField]
        private AnimationCurve _closeCurve = null;

        [SerializeField]
        private float _openTime = 1f;
        [SerializeField]
        private float _closeTime = 0.25f;

        private readonly Tween _tween = new Tween(0, 1, 1f, ratio => ratio);

        private global::System.Func<bool> _getter;
        private State _state;

        private Coroutine _animationCoroutine;

        /// <summary>
        /// Relies on Awake having filled _getter through Init.
        /// </summary>
        protected override void Bind(bool init)
        {
            var isOpen = _getter();
            _state = isOpen ? State.Open : State.Close;

            StopLazyAnimation();
            StartLazyAnimation();
        }

        private void Awake()
        {
            Init(ref _getter); 
        }

        protected override void OnDisable()
        {
            StopLazyAnimation();
            ToInitState();

            base.OnDisable();
        }

        private void ToInitState()
        {
            _targetTransform.localScale = _targetTransform.localScale.SetX(0);
        }

        private void StopLazyAnimation()
        {
            if (_animationCoroutine != null)
            {
                StopCoroutine(_animationCoroutine);
                _animationCoroutine = null;
            }
        }

        private void StartLazyAnimation()
        {
            StopLazyAnimation();
            // Starts nothing on an inactive object, since Unity cannot start coroutines there;
            // OnDisable has already applied the closed scale.
            if (isActiveAndEnabled)
                _animationCoroutine = StartCoroutine(StartAnimation());
        }

        private IEnumerator StartAnimation()
        {
            yield return null;

            switch (_state)
            {
                case State.Open:
                    // Duration scales with the distance left: with _openTime 1 and scale 0.4 the
                    // open takes 0.6 s, and closing from 0.4 with _closeTime 0.25 takes 0.1 s.
                    // Mathf.Max keeps the duration from going negative when the scale lies outside
                    // 0 to 1.
                    var openDelta = 1 - _targetTransform.localScale.x;
                    _tween.Reset(_targetTransform.localScale.x, 1, Mathf.Max(0, _openTime * openDelta), _openCurve.Evaluate);
                    break;

                case State.Close:
                    var closeDelta = _targetTransform.localScale.x;
                    _tween.Reset(_targetTransform.localScale.x, 0, Mathf.Max(0, _closeTime * closeDelta), _closeCurve.Evaluate);
                    break;
            }

            while (true)
            {
                _tween.AdvanceTime(Time.deltaTime);
                // Writes the value before checking completion, so the final end value is applied.
                _targetTransform.localScale = _targetTransform.localScale.SetX(_tween.Value);

                if (_tween.IsComplete)
                    break;

                yield return null;
            }
        }

    }
}
