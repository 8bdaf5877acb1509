/*
 * Cycles a panel through a serialized list of target positions, tweening to the next one with that
 * state's duration and easing each time PlayNextState is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.GUI.WindowComponents
{
    public class UIPanelStateTweener : MonoBehaviour
    {
        [Serializable]
        public class State
        {
            public UITweener.Method Ease;

            public float Duration = 0.3f;

            public Vector3 ToPosition = Vector3.zero;
        }

        [SerializeField]
        private List<State> _states;

        private State _currentState;

        private void Start()
        {
            try
            {
                // Starts on the first state without moving; an empty list is logged instead of
                // letting the exception escape.
                _currentState = _states[0];
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);

                Debug.LogError("List of possible states is empty");
            }
        }

        public void PlayNextState()
        {
            // If the current state is not in the list, IndexOf returns -1 and the first state
            // plays.
            int currentIndex = _states.IndexOf(_currentState);

            int nextIndex = currentIndex + 1;
            // Wraps around: with three states, index 2 advances to 3, which is out of range, so
            // state 0 plays.
            _currentState = _states[nextIndex >= _states.Count ? 0 : nextIndex];

            var tween = TweenPosition.BeginForRectTransform(gameObject, _currentState.Duration, _currentState.ToPosition);
            tween.method = _currentState.Ease;
        }
    }
}
