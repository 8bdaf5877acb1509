/*
 * Get builds a handle on the first request for a name from the path provider's path and caches it,
 * so every caller of that name shares one handle. Each handle gets a callback reading the shared
 * lock count, which tells it whether to stay loaded when unused. LockUnload raises that count.
 * Disposing the result lowers it, and at zero every cached handle is asked to unload if unused.
 */
using System;
using System.Collections.Generic;
using AsyncBundles;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils.AsyncImage;

namespace Utils
{
    /// <summary>
    /// Hands out one shared sprite handle per sprite name. While any LockUnload handle is held,
    /// sprites nobody holds stay loaded; the last handle disposed unloads them.
    /// </summary>
    public class AsyncSpriteManager
    {
        private readonly Lifetime _lifetime;
        private readonly IResourcePathProvider _pathProvider;
        private readonly AsyncBundleManager _bundleManager;
        private readonly ICoroutineProvider _coroutineProvider;
        private readonly AsyncPreloaderData _preloaderData;

        /// <summary>
        /// Entries are never removed, so a name's handle lives as long as the manager.
        /// </summary>
        private readonly Dictionary<string, AsyncSprite> _map = new Dictionary<string, AsyncSprite>();
        private int _unloadLocks;

        public AsyncSpriteManager(Lifetime lifetime, IResourcePathProvider pathProvider, AsyncBundleManager bundleManager,
            ICoroutineProvider coroutineProvider, AsyncPreloaderData preloaderData)
        {
            _lifetime = lifetime;
            _pathProvider = pathProvider;
            _bundleManager = bundleManager;
            _coroutineProvider = coroutineProvider;
            _preloaderData = preloaderData;
        }

        public AsyncSprite Get(string spriteName)
        {
            AsyncSprite sprite;
            if (!_map.TryGetValue(spriteName, out sprite))
            {
                // The lambda reads _unloadLocks when called, not now, so a cached handle sees
                // locks taken and released later.
                sprite = new AsyncSprite(_lifetime, _pathProvider.Get(spriteName), _bundleManager, _coroutineProvider,
                    _preloaderData, () => _unloadLocks > 0);
                _map[spriteName] = sprite;
            }
            return sprite;
        }

        /// <summary>
        /// Asks the path provider only; it neither reads nor fills the cache.
        /// </summary>
        public bool HasSprite(string spriteName)
        {
            return _pathProvider.HasPath(spriteName);
        }

        public IDisposable LockUnload()
        {
            _unloadLocks++;
            // Per-lock flag so disposing one object twice decrements once. With two locks and one
            // disposed twice, the count goes from 2 to 1 and stays at 1, so nothing is unloaded.
            var disposed = false;
            return new DisposableAction(() =>
            {
                if (disposed)
                {
                    return;
                }
                disposed = true;
                _unloadLocks--;
                if (_unloadLocks == 0)
                {
                    foreach (var sprite in _map.Values)
                    {
                        sprite.UnloadIfUnused();
                    }
                }
            });
        }
    }
}
