/*
 * Reference-counts one sprite: Retain adds a holder and starts Load, Release removes one and
 * unloads once none remain and unloads are not held back. A load waits for the path to be ready,
 * then asks the resource loader or retains the path's bundle and requests the asset from it in a
 * coroutine. One LoadDefinition spans each load; terminating it in Unload cancels the waiting, the
 * coroutine and the bundle hold together. OnLoaded and Unload fire the signals that listeners
 * subscribe to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AsyncBundles;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;
using Utils.AsyncImage;

namespace UnityEngine
{
    /// <summary>
    /// One sprite that loads while anything holds it. Retain adds a holder and starts the load;
    /// releasing the last holder unloads it, unless its manager holds unloads back for now. A
    /// sprite whose path has a bundle is loaded from that bundle, any other by name from the
    /// resources. A sprite made from a sprite already at hand is ready from the start and never
    /// unloads.
    /// </summary>
    public class AsyncSprite
    {
        private readonly Lifetime _lifetime;
        private readonly IResourcePath _path;
        private readonly AsyncBundleManager _bundleManager;
        private readonly ICoroutineProvider _coroutineProvider;
        private readonly Func<bool> _unloadLocked;
        private readonly string _name;

        /// <summary>
        /// A set, so retaining the same holder twice counts once and releasing an unknown holder
        /// does nothing.
        /// </summary>
        private readonly HashSet<object> _refs = new HashSet<object>();
        private readonly Signal<AsyncSprite> _onLoaded;
        private readonly Signal<AsyncSprite> _onUnloaded;

        /// <summary>
        /// Non-null from the start of a load until Unload; its lifetime owns the path and bundle
        /// subscriptions, the bundle hold and the coroutine.
        /// </summary>
        private LifetimeDefinition _loadDefinition;

        public AsyncSprite(Lifetime lifetime, IResourcePath path, AsyncBundleManager bundleManager,
            ICoroutineProvider coroutineProvider, AsyncPreloaderData preloaderData, Func<bool> unloadLocked)
        {
            _lifetime = lifetime;
            _path = path;
            _name = path.Name;
            _bundleManager = bundleManager;
            _coroutineProvider = coroutineProvider;
            _unloadLocked = unloadLocked;
            PreloaderData = preloaderData;
            _onLoaded = new Signal<AsyncSprite>(lifetime);
            _onUnloaded = new Signal<AsyncSprite>(lifetime);
        }

        /// <summary>
        /// With no path Load returns at once, and with no load definition Unload does nothing, so
        /// this sprite stays; PreloaderData stays null.
        /// </summary>
        public AsyncSprite(Lifetime lifetime, Sprite sprite)
        {
            _lifetime = lifetime;
            _name = sprite.name;
            Sprite = sprite;
            _onLoaded = new Signal<AsyncSprite>(lifetime);
            _onUnloaded = new Signal<AsyncSprite>(lifetime);
        }

        public string Name => _name;
        public Sprite Sprite { get; private set; }
        public bool IsReady => Sprite != null;
        public AsyncPreloaderData PreloaderData { get; private set; }
        public IEnumerable<object> Refs => _refs;

        public void Retain(object holder)
        {
            if (_refs.Add(holder))
            {
                Load();
            }
        }

        public void Release(object holder)
        {
            if (_refs.Remove(holder))
            {
                UnloadIfUnused();
            }
        }

        /// <summary>
        /// Unloads a sprite nobody holds, once its manager no longer holds unloads back.
        /// </summary>
        public void UnloadIfUnused()
        {
            // A null lock function counts as never locked; while locked the sprite stays loaded
            // until this is called again.
            if (_refs.Count == 0 && (_unloadLocked == null || !_unloadLocked()))
            {
                Unload();
            }
        }

        public void SubscribeOnLoaded(Lifetime lifetime, Action<AsyncSprite> listener)
        {
            _onLoaded.Subscribe(lifetime, listener);
        }

        public void SubscribeOnUnloaded(Lifetime lifetime, Action<AsyncSprite> listener)
        {
            _onUnloaded.Subscribe(lifetime, listener);
        }

        private void Load()
        {
            // Returns for a sprite without a path, one already ready, or one whose load is under
            // way.
            if (_path == null || IsReady || _loadDefinition != null)
            {
                return;
            }
            _loadDefinition = Lifetimes.Define(_lifetime);
            if (_path.IsReady)
            {
                LoadFromPath();
            }
            else
            {
                // The subscription ends with the load, so a load cancelled before the path is
                // ready never starts.
                _path.SubscribeOnReady(_loadDefinition.Lifetime, _ => LoadFromPath());
            }
        }

        private void LoadFromPath()
        {
            var loadLifetime = _loadDefinition.Lifetime;
            if (_path.Bundle == null)
            {
                // No bundle: the file name is loaded through the resource loader, tied to the load
                // lifetime.
                AsyncPrefabResourceLoaderManager.LoadAsync<Sprite>(loadLifetime, _path.FileName, OnLoaded);
                return;
            }

            var asyncBundle = _bundleManager.Get(_path.Bundle);
            var started = false;
            Action<AsyncBundle> onBundleLoaded = bundle =>
            {
                // The loaded signal and the IsLoaded check below can both call this, so started
                // keeps the asset request from starting twice; a bundle without its asset bundle
                // is skipped.
                if (started || asyncBundle.Bundle == null)
                {
                    return;
                }
                started = true;
                var request = asyncBundle.Bundle.LoadAssetAsync<Sprite>(_path.FileName);
                var coroutine = _coroutineProvider.StartCoroutine(LoadFromBundle(request));
                loadLifetime.AddAction(() => _coroutineProvider.StopCoroutine(coroutine));
            };
            asyncBundle.SubscribeOnLoaded(loadLifetime, onBundleLoaded);
            // If the bundle unloads, the sprite unloads with it.
            asyncBundle.SubscribeOnUnloaded(loadLifetime, _ => Unload());
            // The bundle is held while this load lasts and released when the load lifetime ends.
            asyncBundle.Retain(this);
            loadLifetime.AddAction(() => asyncBundle.Release(this));
            if (asyncBundle.IsLoaded)
            {
                onBundleLoaded(asyncBundle);
            }
        }

        private IEnumerator LoadFromBundle(AssetBundleRequest request)
        {
            yield return request;
            OnLoaded(request.asset as Sprite);
        }

        private void OnLoaded(Sprite sprite)
        {
            // A null sprite is ignored, as is one arriving after Unload cleared the definition.
            if (sprite != null && _loadDefinition != null)
            {
                Sprite = sprite;
                _onLoaded.Fire(this);
            }
        }

        private void Unload()
        {
            if (_loadDefinition == null)
            {
                return;
            }
            var loadDefinition = _loadDefinition;
            // Cleared before Terminate, so any Unload reached while terminating returns at the
            // guard.
            _loadDefinition = null;
            var wasReady = IsReady;
            Sprite = null;
            loadDefinition.Terminate();
            // Listeners hear of an unload only if a sprite had arrived; cancelling a load in
            // progress fires nothing.
            if (wasReady)
            {
                _onUnloaded.Fire(this);
            }
        }
    }
}
