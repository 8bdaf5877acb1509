/*
 * Keeps one AsyncBundle per key for a given lifetime. The map is emptied when that lifetime ends.
 * One overload keys bundles by path. The other keys them by Uri and recursively resolves each
 * bundle's dependencies into a list that its AsyncBundleDependency holds.
 */
using System.Collections.Generic;

using BelneVo.Flibustiers.Client.Api.Lifetimes;

using UnityEngine;

using Utils;

namespace AsyncBundles
{
	public class AsyncBundleManager
	{
		private readonly Lifetime _lifetime;
		private readonly ICoroutineProvider _coroutineProvider;

		private readonly Dictionary<string, AsyncBundle> _map;

		public AsyncBundleManager(Lifetime lifetime, ICoroutineProvider coroutineProvider)
		{
			_lifetime = lifetime;
			_coroutineProvider = coroutineProvider;
			_map = new Dictionary<string, AsyncBundle>();

			_lifetime.AddAction(() => { _map.Clear(); });
		}

		public IEnumerable<AsyncBundle> Bundles => _map.Values;

		public AsyncBundle Get(string path, string hash)
		{
			AsyncBundle bundle;
			// The hash is used only when a bundle is first created; a later call with a different
			// hash returns the existing bundle unchanged.
			if (!_map.TryGetValue(path, out bundle))
			{
				bundle = new AsyncBundle(_lifetime, _coroutineProvider, path, hash);
				_map[path] = bundle;
			}

			return bundle;
		}

		public AsyncBundle Get(IUriBundle bundle)
		{
			AsyncBundle asyncBundle;
			if (!_map.TryGetValue(key: bundle.Uri, out asyncBundle))
			{
				// This list is handed to the dependency object while still empty and is filled by
				// the loop below.
				var dependencies = new List<AsyncBundle>();
				asyncBundle = new AsyncBundle(
					_lifetime,
					_coroutineProvider,
					bundle.Name,
					bundle.Uri,
					bundle.Hash,
					new AsyncBundleDependency(_lifetime, bundle, dependencies));
				// The bundle is stored before its dependencies are walked, so a cycle that leads
				// back to this Uri returns this entry instead of recursing again.
				_map[bundle.Uri] = asyncBundle;

				if (bundle.Dependencies != null)
				{
					foreach (UriBundle uriBundle in bundle.Dependencies)
					{
						// Only a bundle that lists itself, compared by Uri, is skipped.
						if (!IsAncestor(bundle, uriBundle))
						{
							AsyncBundle dependency = Get(uriBundle);
							dependencies.Add(dependency);
						}
					}
				}
			}

			return asyncBundle;
		}

		private bool IsAncestor(IUriBundle bundle, UriBundle dependency)
		{
			return bundle.Uri == dependency.Uri;
		}
	}
}
