/*
 * Static entry point that sets itself up on first use: one lifetime that never ends, a hidden
 * GameObject that runs coroutines, and one queue shared by every loader. Every public member calls
 * Initialize first, so callers need no setup step and can call them in any order. Get keeps one
 * loader per path.
 */
using System.Collections.Generic;

using BelneVo.Flibustiers.Client.Api.Lifetimes;

using UnityEngine;

using Utils;

namespace AsyncBundles
{
	public class AsyncBundleLoaderManager
	{
		private static readonly Dictionary<string, AsyncBundleLoader> _map = new Dictionary<string, AsyncBundleLoader>();
		private static AsyncBundleQueue _queue;
		private static LifetimeDefinition _lifetime;
		private class CoroutineBehaviour : MonoBehaviour
		{
		}

		private static CoroutineProvider _coroutineProvider;

		private static void Initialize()
		{
			if (_lifetime == null)
			{
				_lifetime = Lifetimes.Define(EternalLifetime.Instance);

				var go = new GameObject("CoroutineProvider: " + typeof(AsyncBundleLoaderManager));
				_coroutineProvider = new CoroutineProvider(go.AddComponent<CoroutineBehaviour>());
				_queue = new AsyncBundleQueue(_lifetime.Lifetime, _coroutineProvider);
				// Keeps the coroutine host alive across scene loads, so queued downloads keep
				// running.
				Object.DontDestroyOnLoad(go);
			}
		}

		public static IAsyncLoaderItemProgress[] Current
		{
			get
			{
				Initialize();
				return _queue.Current;
			}
		}

		public static IAsyncLoaderItemProgress[] Queue
		{
			get
			{
				Initialize();
				return _queue.Queue;
			}
		}

		public static int MaxThreads
		{
			get
			{
				Initialize();
				return _queue.MaxThreads;
			}
			set
			{
				Assert2.IsTrue(value > 0);
				Initialize();
				_queue.MaxThreads = value;
			}
		}

		public static AsyncBundleLoader Get(string path, string hash)
		{
			Initialize();
			AsyncBundleLoader value;
			if (!_map.TryGetValue(path, out value))
			{
				_map[path] = value = new AsyncBundleLoader(_lifetime.Lifetime, path, _queue);
			}
			// Set on every call, even for a cached loader, so the most recent caller's hash wins.
			value.Hash = hash;

			return value;
		}
	}
}
