/*
 * Starts coroutines from IEnumerators. Run and the one-argument Wait both go through Game.Run,
 * while the other Wait starts the coroutine on the given MonoBehaviour, tying its lifetime to that
 * behaviour.
 */
using UnityEngine;
using System.Collections;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.System.Core.Extensions
{
	public static class EnumeratorEx
	{
		public static Coroutine Run(this IEnumerator @this)
		{
            return Game.Run(@this);
		}

		public static Coroutine Wait(this IEnumerator @this)
		{
            return Game.Run(@this);
		}

		public static Coroutine Wait(this IEnumerator @this, MonoBehaviour beh)
		{
			return beh.StartCoroutine(@this);
		}
	}
}
