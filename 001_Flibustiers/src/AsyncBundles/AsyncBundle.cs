/*
 * Counts holders of one bundle by owner: the first Retain starts a load cycle and the last Release
 * ends it. A load cycle is a lifetime nested under the constructor's lifetime. It holds the
 * dependency retain and the loaded subscriptions, so terminating it undoes them together. The
 * loaded signal fires once per cycle, when the loader and every dependency report loaded. The
 * unloaded signal fires only if loaded fired in that cycle.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace AsyncBundles
{
    /// <summary>
    /// One bundle as its users see it: loaded while anything retains it, together with the
    /// bundles it depends on, and unloaded when the last holder releases it. Holders that took a
    /// KeepInstance handle keep the assets already taken from the bundle alive when it unloads.
    /// </summary>
    public class AsyncBundle : IAsyncRefs
    {
        private readonly Lifetime _lifetime;
        private readonly ICoroutineProvider _coroutineProvider;
        private readonly AsyncBundleDependency _dependency;
        private readonly AsyncBundleLoader _loader;

        /// <summary>
        /// This is a set, so an owner that retains twice still needs only one Release.
        /// </summary>
        private readonly HashSet<object> _refs = new HashSet<object>();
        private readonly HashSet<object> _keepInstances = new HashSet<object>();
        private readonly Signal<AsyncBundle> _onLoaded;
        private readonly Signal<AsyncBundle> _onUnloaded;

        /// <summary>
        /// Non-null exactly while a load cycle runs; Load and Unload use it as their guard.
        /// </summary>
        private LifetimeDefinition _loadDefinition;
        /// <summary>
        /// Makes CheckLoaded fire loaded once per cycle and lets Unload fire unloaded only to match
        /// it.
        /// </summary>
        private bool _loadedFired;

        public AsyncBundle(Lifetime lifetime, ICoroutineProvider coroutineProvider, string path, string hash)
            : this(lifetime, coroutineProvider, path, path, hash, null)
        {
        }

        public AsyncBundle(Lifetime lifetime, ICoroutineProvider coroutineProvider, string name, string uri, string hash,
            AsyncBundleDependency dependency)
        {
            _lifetime = lifetime;
            _coroutineProvider = coroutineProvider;
            _dependency = dependency;
            Name = name;
            Uri = uri;
            Hash = hash;
            _loader = AsyncBundleLoaderManager.Get(uri, hash);
            _onLoaded = new Signal<AsyncBundle>(lifetime);
            _onUnloaded = new Signal<AsyncBundle>(lifetime);
        }

        public string Name { get; private set; }
        public string Uri { get; private set; }
        public string Hash { get; private set; }
        public AsyncBundleLoader Loader => _loader;
        public AssetBundle Bundle => _loader.Bundle;
        public IEnumerable<object> Refs => _refs;

        /// <summary>
        /// The loader also reports loaded after a failed download, so this can be true while Bundle
        /// is null.
        /// </summary>
        public bool IsLoaded => _loader.IsLoaded && (_dependency == null || _dependency.IsLoaded);

        public void Retain(object owner)
        {
            // Loads only when the owner count goes from zero to one; a repeated or later owner
            // changes nothing.
            if (_refs.Add(owner) && _refs.Count == 1)
            {
                Load();
            }
        }

        public void Release(object owner)
        {
            // Releasing an owner that never retained does nothing; only the change from one owner
            // to zero unloads.
            if (_refs.Remove(owner) && _refs.Count == 0)
            {
                Unload();
            }
        }

        /// <summary>
        /// Until the handle is disposed, unloading this bundle leaves the assets taken from it
        /// loaded.
        /// </summary>
        public IDisposable KeepInstance(object owner)
        {
            _keepInstances.Add(owner);
            return new DisposableAction(() => _keepInstances.Remove(owner));
        }

        public void SubscribeOnLoaded(Lifetime lifetime, Action<AsyncBundle> listener)
        {
            _onLoaded.Subscribe(lifetime, listener);
        }

        public void SubscribeOnUnloaded(Lifetime lifetime, Action<AsyncBundle> listener)
        {
            _onUnloaded.Subscribe(lifetime, listener);
        }

        private void Load()
        {
            if (_loadDefinition != null)
            {
                return;
            }
            _loadDefinition = Lifetimes.Define(_lifetime);
            var loadLifetime = _loadDefinition.Lifetime;
            if (_dependency != null)
            {
                _dependency.Retain(this);
                // Terminating the load lifetime in Unload releases the dependencies that this
                // cycle retained.
                loadLifetime.AddAction(() => _dependency.Release(this));
                _dependency.SubscribeOnLoaded(loadLifetime, CheckLoaded);
            }
            _loader.SubscribeOnLoaded(loadLifetime, _ => CheckLoaded());
            _loader.Load();
            // Checked at once, because the loader and the dependencies may already be loaded and
            // then no signal would come.
            CheckLoaded();
        }

        private void CheckLoaded()
        {
            if (!_loadedFired && _loadDefinition != null && IsLoaded)
            {
                _loadedFired = true;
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
            // Cleared before Terminate so that any CheckLoaded reached while the cycle's actions
            // run sees no load and fires nothing.
            _loadDefinition = null;
            loadDefinition.Terminate();
            if (_loader.IsLoaded)
            {
                // Assets taken from the bundle are unloaded too only when no KeepInstance handle
                // is open; with one handle open this passes false and the assets stay.
                _loader.Unload(_keepInstances.Count == 0);
            }
            if (_loadedFired)
            {
                _loadedFired = false;
                _onUnloaded.Fire(this);
            }
        }
    }
}
