/*
 * Caches one template object per name, so every caller asking for the same name shares it. The
 * name is resolved to a path through the provider only on the first request. All templates share
 * the manager's lifetime, bundle manager and coroutine provider.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;
using Utils.AsyncImage;

namespace UnityEngine
{
  public class AsyncPrefabManager
  {
    private readonly Lifetime                     _lifetime;
    private readonly IResourcePathProvider        _provider;
    private readonly AsyncBundles.AsyncBundleManager  _bundleManager;
    private readonly ICoroutineProvider           _coroutineProvider;

    private readonly Dictionary<string, AsyncPrefab>  _map;

    public AsyncPrefabManager(Lifetime lifetime, IResourcePathProvider provider,
                              AsyncBundles.AsyncBundleManager bundleManager, ICoroutineProvider coroutineProvider)
    {
      _lifetime = lifetime;
      _provider = provider;
      _bundleManager = bundleManager;
      _coroutineProvider = coroutineProvider;
      
      _map = new Dictionary<string, AsyncPrefab>();
    }

    public AsyncPrefab Get(string name)
    {
      AsyncPrefab result;
      if (!_map.TryGetValue(name, out result))
      {
        var path = _provider.Get(name);
        result = new AsyncPrefab(_lifetime, path, _bundleManager, _coroutineProvider);
        _map[name] = result;
      }

      return result;
    }

    /// <summary>
    /// Asks the provider only; it neither reads nor fills the cache.
    /// </summary>
    public bool HasPrefab(string name)
    {
      return _provider.HasPath(name);
    }
  }
}
