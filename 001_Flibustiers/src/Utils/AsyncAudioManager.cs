/*
 * Caches one AsyncAudioClip per clip name and one AsyncAudioCollectionLoader per resource path, so
 * names that map to the same path share a loader and its reference count.
 */
using System.Collections.Generic;
using AsyncBundles;
using Utils.AsyncImage;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils.AsyncAudio;

namespace Utils
{
    public class AsyncAudioManager
    {
        private readonly Lifetime _lifetime;
        private readonly IResourcePathProvider _pathProvider;
        private readonly AsyncBundleManager _bundleManager;
        private readonly ICoroutineProvider _coroutineProvider;
        private readonly AsyncPreloaderData _preloaderData;

        private readonly Dictionary<string, AsyncAudioClip> _mapClips;
        private readonly Dictionary<IResourcePath, AsyncAudioCollectionLoader> _mapCollections;

        private readonly Signal<AsyncAudioCollectionLoader> _onCollectionCreated;

        public AsyncAudioManager(Lifetime lifetime, IResourcePathProvider pathLoader,
            AsyncBundleManager bundleManager,
            ICoroutineProvider coroutineProvider)
        {
            _lifetime = lifetime;
            _pathProvider = pathLoader;
            _bundleManager = bundleManager;
            _coroutineProvider = coroutineProvider;

            _mapClips = new Dictionary<string, AsyncAudioClip>();
            _mapCollections = new Dictionary<IResourcePath, AsyncAudioCollectionLoader>();

            _onCollectionCreated = new Signal<AsyncAudioCollectionLoader>(lifetime);
        }

        public AsyncAudioClip GetAudioClip(string clipName)
        {
            // A clip name is wrapped only once; later calls return the cached wrapper.
            if (!_mapClips.TryGetValue(clipName, out var asyncClip))
            {
                var collection = GetAudioCollection(clipName);
                asyncClip = new AsyncAudioClip(_lifetime, collection, clipName);
                _mapClips[clipName] = asyncClip;
            }

            return asyncClip;
        }

        private AsyncAudioCollectionLoader GetAudioCollection(string clipName)
        {
            var path = _pathProvider.Get(clipName);
            // Loaders are keyed by the path object itself; GameAudioPathProvider returns one
            // object per name, so repeated names reuse the same loader.
            if (!_mapCollections.TryGetValue(path, out var collection))
            {
                collection =
                    new AsyncAudioCollectionLoader(_lifetime, path, _bundleManager, _coroutineProvider);
                _mapCollections[path] = collection;
                // Fires once for each loader created, after it is stored in the map.
                _onCollectionCreated.Fire(collection);
            }

            return collection;
        }
    }
}
