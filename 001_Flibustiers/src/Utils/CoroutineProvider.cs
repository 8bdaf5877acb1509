using System;
using System.Collections;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Runs coroutines on the behaviour it is given, so they live as long as that behaviour's
    /// object.
    /// </summary>
    public class CoroutineProvider : ICoroutineProvider
    {
        private readonly MonoBehaviour _behaviour;

        public CoroutineProvider(MonoBehaviour behaviour)
        {
            _behaviour = behaviour;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return _behaviour.StartCoroutine(routine);
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            // A coroutine that already finished, or was never started, has nothing to stop.
            if (coroutine != null)
            {
                _behaviour.StopCoroutine(coroutine);
            }
        }

        public void RunInEndOfFrame(Action action)
        {
            _behaviour.StartCoroutine(EndOfFrame(action));
        }

        private static IEnumerator EndOfFrame(Action action)
        {
            yield return new WaitForEndOfFrame();
            action();
        }
    }
}
