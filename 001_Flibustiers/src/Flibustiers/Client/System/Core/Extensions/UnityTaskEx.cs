using System;
using System.Collections;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;
using UnityTools.Threading;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class UnityTaskEx
    {
        // using 'Wait' extension method in order to avoid conflict with original UnityTask method named 'WaitAsync',
        // and following that - issues with Mono compiler
        public static Coroutine Wait(this IUnityTask @this)
        {
            // Runs on the game coroutine runner, so the wait continues even if the caller's object
            // is disabled.
            return Game.Run(WaitCore(@this));
        }

        static IEnumerator WaitCore(IUnityTask @this)
        {
            // The first frame is always skipped, so even an already finished task resolves one
            // frame later.
            yield return null; //skipping first frame

            while (!@this.Finished)
            {
                yield return null;
            }

            // The result is yielded to the coroutine runner, not handed to the caller.
            yield return @this.Result;
        }

        // the same story with 'Wait'
        public static Coroutine Wait<T>(this IUnityTask<T> @this, Action<T> action)
        {
            return Game.Run(WaitCore<T>(@this, action));
        }

        static IEnumerator WaitCore<T>(IUnityTask<T> @this, Action<T> action)
        {
            yield return null; //skipping first frame

            while (!@this.Finished)
            {
                yield return null;
            }

            try
            {
                // Exceptions from the callback are logged rather than thrown, so one failing
                // callback does not stop the runner.
                action(@this.Result);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
