/*
 * Keeps the audio for one resource path loaded while at least one consumer holds it, by counting
 * those consumers. Retain adds a consumer and starts a load. Once the path is ready, a per-load
 * lifetime retains the asset bundle. When the bundle has loaded, a coroutine loads the asset by
 * file name and fills a name-to-clip map from either one AudioClip or an AsyncAudioCollection.
 * Release removes a consumer; when none remain and the collection did not ask to stay loaded, the
 * load lifetime is terminated, which clears the map and releases the bundle. Loaded, unloaded,
 * retain and release signals report these steps to listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AsyncBundles;
using Utils.AsyncImage;
using BundleManifests;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Utils.AsyncAudio
{
    public class AsyncAudioCollectionLoader : IAsyncRefs
    {
        /// <summary>
        /// Counter shared by all instances; each constructor increments it and takes the new value
        /// as its id, so the first loader gets 1.
        /// </summary>
        private static int _instances;

        private readonly Lifetime _lifetime;
        private readonly IResourcePath _path;
        private readonly AsyncBundleManager _bundleManager;
        private readonly ICoroutineProvider _coroutineProvider;
        private readonly AsyncPreloaderData _preloaderData;
        private readonly int _instanceId;

        /// <summary>
        /// Consumers currently holding this loader; being a set, retaining the same consumer twice
        /// counts once.
        /// </summary>
        private readonly HashSet<object> _refs;
        /// <summary>
        /// Clip name to clip, filled by LoadAsync and cleared by the closing action of the load
        /// lifetime.
        /// </summary>
        private readonly Dictionary<string, AudioClip> _audioClips;

        private readonly Signal<AsyncAudioCollectionLoader> _onLoaded;
        private readonly Signal<AsyncAudioCollectionLoader> _onUnloaded;
        private readonly Signal<AsyncAudioCollectionLoader> _onRelease;
        private readonly Signal<AsyncAudioCollectionLoader> _onRetain;

        private bool _loaded;
        /// <summary>
        /// Non-null while a load is pending or complete; LoadBundle creates it and StopLoad nulls
        /// it before terminating it.
        /// </summary>
        private LifetimeDefinition _loadDefinition;
        private AsyncAudioCollection _clipCollection;
        /// <summary>
        /// Taken from the loaded collection; while true, dropping to zero consumers keeps the
        /// audio, and only Unload or a bundle unload stops it.
        /// </summary>
        private bool _doNotUnload;

        public AsyncAudioCollectionLoader(Lifetime lifetime, IResourcePath path, AsyncBundleManager bundleManager, ICoroutineProvider coroutineProvider)
        {
            _lifetime = lifetime;
            _path = path;
            _bundleManager = bundleManager;
            _coroutineProvider = coroutineProvider;
            _instanceId = _instances += 1;

            _refs = new HashSet<object>();
            _audioClips = new Dictionary<string, AudioClip>();

            _onLoaded = new Signal<AsyncAudioCollectionLoader>(lifetime);
            _onUnloaded = new Signal<AsyncAudioCollectionLoader>(lifetime);
            _onRelease = new Signal<AsyncAudioCollectionLoader>(lifetime);
            _onRetain = new Signal<AsyncAudioCollectionLoader>(lifetime);
        }

        public int InstanceId => _instanceId;

        public int RefsCount => _refs.Count;

        public string Name => _path.Name;
        public IEnumerable<object> Refs => _refs;

        /// <summary>
        /// Returns null for a name not in the map, including before loading finishes and after an
        /// unload.
        /// </summary>
        public AudioClip Get(string clipName)
        {
            _audioClips.TryGetValue(clipName, out var clip);
            return clip;
        }

        public void Release(AsyncAudioClip asyncAudio)
        {
            // Only a consumer that was actually held fires the release signal; releasing an
            // unknown one does nothing.
            if (_refs.Remove(asyncAudio))
            {
                _onRelease.Fire(this);
                if (_refs.Count == 0 && !_doNotUnload)
                {
                    StopLoad();
                }
            }
        }

        public void Retain(AsyncAudioClip asyncAudio)
        {
            // Duplicate retains are ignored; for new consumers, LoadBundle itself refuses to start
            // a second load while one exists.
            if (_refs.Add(asyncAudio))
            {
                _onRetain.Fire(this);
                StartLoad();
            }
        }

        /// <summary>
        /// Stops regardless of remaining consumers or the DoNotUnload flag.
        /// </summary>
        public void Unload()
        {
            StopLoad();
        }

        public void SubscribeOnLoaded(Lifetime lifetime, Action<AsyncAudioCollectionLoader> listener)
        {
            _onLoaded.Subscribe(lifetime, listener);
        }

        public void SubscribeOnUnLoaded(Lifetime lifetime, Action<AsyncAudioCollectionLoader> listener)
        {
            _onUnloaded.Subscribe(lifetime, listener);
        }

        public void SubscribeOnRelease(Lifetime lifetime, Action<AsyncAudioCollectionLoader> listener)
        {
            _onRelease.Subscribe(lifetime, listener);
        }

        public void SubscribeOnRetain(Lifetime lifetime, Action<AsyncAudioCollectionLoader> listener)
        {
            _onRetain.Subscribe(lifetime, listener);
        }

        private void StartLoad()
        {
            if (_path.IsReady)
            {
                LoadBundle();
            }
            else
            {
                // When the path becomes ready, consumers are checked again: if any remain,
                // StartLoad now takes the ready branch; otherwise StopLoad returns at once when no
                // load was defined.
                _path.SubscribeOnReady(_lifetime, path =>
                {
                    if (_refs.Count != 0)
                    {
                        StartLoad();
                    }
                    else
                    {
                        StopLoad();
                    }
                });
            }
        }

        private void StopLoad()
        {
            // The field is nulled before firing and terminating, so reentrant calls, such as from
            // unloaded listeners or the bundle release in the closing action, find no active load
            // and return.
            if (_loadDefinition != null)
            {
                var definition = _loadDefinition;
                _loadDefinition = null;
                // Unloaded fires only after a completed load, and before termination, so listeners
                // can still read the clips.
                if (_loaded)
                {
                    _onUnloaded.Fire(this);
                }

                definition.Terminate();
            }
        }

        private void LoadBundle()
        {
            // A path with no bundle, such as one GameAudioPathProvider resolved without a
            // resource, leaves the loader unloaded without any signal.
            if (_path.Bundle == null)
            {
                return;
            }

            if (_loadDefinition == null)
            {
                var lifetimeDefinition = Lifetimes.Define(_lifetime);
                _loadDefinition = lifetimeDefinition;
                var ab = _bundleManager.Get(_path.Bundle);
                // The first action subscribes to the bundle and retains it; the second, paired
                // with it on the load lifetime, clears the loaded state and releases the bundle.
                lifetimeDefinition.Lifetime.AddBracket(() =>
                    {
                        // Guards against issuing the asset request twice, since onLoadedBundle can
                        // run both from the subscription and from the direct call below.
                        var startLoad = false;

                        Action<AsyncBundle> onLoadedBundle = bundle =>
                        {
                            if (startLoad)
                            {
                                return;
                            }

                            startLoad = true;

                            // On a bundle error or null bundle nothing is requested, and the load
                            // lifetime stays open with no clips.
                            if (!ab.Loader.IsError && ab.Bundle != null)
                            {
                                var main = BundleResourceTypeEx.ToType(_path.ResourceType);

                                var asyncRequest = ab.Bundle.LoadAssetAsync(_path.FileName, main);
                                var coroutine = _coroutineProvider.StartCoroutine(LoadAsync(asyncRequest));
                                // Nested lifetime whose end, together with the load lifetime,
                                // stops the coroutine, so an unload during the request keeps
                                // LoadAsync from writing into the cleared map.
                                var terminationDefinition = Lifetimes.Define(lifetimeDefinition.Lifetime);
                                terminationDefinition.Lifetime.AddAction(() => _coroutineProvider.StopCoroutine(coroutine));
                            }
                        };

                        ab.SubscribeOnLoaded(lifetimeDefinition.Lifetime, onLoadedBundle);
                        // If the bundle is unloaded underneath this loader, the whole load is
                        // stopped.
                        ab.SubscribeOnUnloaded(lifetimeDefinition.Lifetime, bundle => { StopLoad(); });
                        ab.Retain(this);
                        // Covers a bundle that had already loaded before the subscription was
                        // made.
                        if (ab.Loader.IsLoaded)
                        {
                            onLoadedBundle(ab);
                        }
                    }, () =>
                    {
                        _audioClips.Clear();
                        _loaded = false;
                        if (_clipCollection != null)
                        {
                            _clipCollection = null;
                        }

                        ab.Release(this);
                    }
                );
            }
        }

        /// <summary>
        /// After the request completes, a single AudioClip is stored under its own name, or each
        /// non-null clip of a collection under its name, with later duplicates overwriting earlier
        /// ones; any other asset leaves the loader unloaded and fires nothing.
        /// </summary>
        private IEnumerator LoadAsync(AssetBundleRequest asyncRequest)
        {
            yield return asyncRequest;
            if (asyncRequest.asset is AudioClip clip)
            {
                _audioClips[clip.name] = clip;
                _clipCollection = null;
                _loaded = true;
                _onLoaded.Fire(this);
                yield break;
            }

            if (asyncRequest.asset is AsyncAudioCollection collection)
            {
                _doNotUnload = collection.DoNotUnload;
                foreach (var audio in collection.Clips)
                {
                    if (audio != null)
                    {
                        _audioClips[audio.name] = audio;
                    }
                }

                _clipCollection = collection;
                _loaded = true;
                _onLoaded.Fire(this);
            }
        }
    }
}
