/*
 * Loads one prefab on demand and keeps it while anything holds a reference to it. Retain adds a
 * holder and starts a load, and releasing the last holder unloads unless DoNotUnload is set. Each
 * load runs under a child of the constructor's lifetime, and ending that child undoes the load's
 * bundle retain, its coroutine and its subscriptions. A prefab with no bundle is loaded by name.
 * Otherwise the code waits for the AsyncBundle, loads the asset from it in a coroutine, and then
 * fires the loaded and ready signals.
 */
using AsyncBundles;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils;
using IResourcePath = Utils.AsyncImage.IResourcePath;

namespace UnityEngine {
    public class AsyncPrefab : IAsyncRefs {
        private static int _instances = 0;

        private readonly int _instanceId;
        private readonly Lifetime _lifetime;
        private readonly IResourcePath _path;
        private readonly AsyncBundleManager _bundleManager;
        private readonly ICoroutineProvider _coroutineProvider;

        private readonly HashSet<object> _refs = null;
        private readonly Signal<AsyncPrefab> _onReady = null;
        private readonly Signal<AsyncPrefab> _onLoaded = null;
        private readonly Signal<AsyncPrefab> _onUnload = null;

        private bool _doNotUnload = false;
        /// <summary>
        /// Non-null while a load is pending or done. Ending its lifetime runs Unload and the
        /// cleanup actions added during loading.
        /// </summary>
        private LifetimeDefinition _loadDefinition = null;

        private bool _unloadInstances = false;
        private AsyncBundle _asyncBundle = null;
        /// <summary>
        /// Handle from AsyncBundle.KeepInstance, held while UnloadInstances is false. It is
        /// disposed when the constructor's lifetime ends.
        /// </summary>
        private IDisposable _keepInstance = null;
        private bool _releaseBundleOnReady = false;

        public AsyncPrefab(Lifetime lifetime, IResourcePath path, AsyncBundleManager bundleManager, ICoroutineProvider coroutineProvider) {
            _instanceId = ++_instances;

            _lifetime = lifetime;
            _bundleManager = bundleManager;
            _coroutineProvider = coroutineProvider;
            _path = path;
            _refs = new HashSet<object>();

            _onReady = new Signal<AsyncPrefab>(_lifetime);
            _onLoaded = new Signal<AsyncPrefab>(_lifetime);
            _onUnload = new Signal<AsyncPrefab>(_lifetime);

            _lifetime.AddAction(() => {
                if (_keepInstance != null) {
                    _keepInstance.Dispose();
                    _keepInstance = null;
                }
            });

            _doNotUnload = false;
            _unloadInstances = false;
            // This runs the setter, which does nothing yet because no bundle is set.
            ReleaseBundleOnReady = false;
        }

        public bool UnloadInstances {
            get => _unloadInstances;
            // Acts only on a current bundle: true disposes the keep-instance handle, and false
            // gets one if none is held. With no bundle, the value is just stored for the next
            // LoadBundle.
            set {
                _unloadInstances = value;
                if (_asyncBundle != null) {
                    if (_unloadInstances) {
                        if (_keepInstance != null) {
                            _keepInstance.Dispose();
                            _keepInstance = null;
                        }
                    } else if (_keepInstance == null) {
                        _keepInstance = _asyncBundle.KeepInstance(this);
                    }
                }
            }
        }

        public bool DoNotUnload {
            get => _doNotUnload;
            set => _doNotUnload = value;
        }

        public bool ReleaseBundleOnReady {
            get => _releaseBundleOnReady;
            set {
                _releaseBundleOnReady = value;
                if (_asyncBundle != null) {
                    // Setting true on a ready prefab drops its bundle reference. Any other case,
                    // including setting false, retains the bundle.
                    if (value && IsReady) {
                        _asyncBundle.Release(this);
                    } else {
                        _asyncBundle.Retain(this);
                    }
                }
            }
        }

        public PrefabPoolInstances Prefab { get; private set; }

        public int InstanceId => _instanceId;

        public IResourcePath ResourcePath => _path;

        public IEnumerable<object> Refs => _refs;
        public string Name => _path.Name;
        public bool IsReady => Prefab != null;

        /// <summary>
        /// Unlike Release, this also collects pooled instances and clears Prefab whatever
        /// UnloadInstances says, so the next Retain loads from scratch.
        /// </summary>
        public void ForceUnload() {
            if (_keepInstance != null) {
                _keepInstance.Dispose();
                _keepInstance = null;
            }
            Unload();
            if (Prefab != null) {
                Prefab.Collect();
                Prefab = null;
            }
        }

        public void Release(object value) {
            // A holder that was never retained is ignored. Only removing the last holder unloads.
            if (_refs.Remove(value) && _refs.Count == 0 && !_doNotUnload) {
                Unload();
            }
        }

        public void OnReady(Lifetime lifetime, Action<AsyncPrefab> listener) {
            // A prefab that is already loaded calls the listener at once instead of subscribing
            // it.
            if (IsReady) {
                listener(this);
            } else {
                _onReady.Subscribe(lifetime, listener);
            }
        }

        public void SubscribeOnLoaded(Lifetime lifetime, Action<AsyncPrefab> listener) {
            _onLoaded.Subscribe(lifetime, listener);
        }

        public void SubscribeOnUnload(Lifetime lifetime, Action<AsyncPrefab> listener) {
            _onUnload.Subscribe(lifetime, listener);
        }

        public void Retain(object value) {
            if (_refs.Add(value)) {
                Load();
            }
        }

        private void Load() {
            // Skips while a load is pending. It also skips when Prefab survived an earlier Unload
            // because UnloadInstances was false, so that prefab is reused.
            if (Prefab == null && _loadDefinition == null) {
                _loadDefinition = Lifetimes.Define(_lifetime);
                _loadDefinition.Lifetime.AddAction(Unload);
                if (_path.IsReady) {
                    LoadBundle();
                } else {
                    _path.SubscribeOnReady(_loadDefinition.Lifetime, _ => {
                        // Every holder may have released while the path was getting ready, and
                        // then no bundle is loaded.
                        if (_refs.Count > 0) {
                            LoadBundle();
                        } else {
                            Unload();
                        }
                    });
                }
            }
        }

        private void Unload() {
            if (_loadDefinition != null) {
                _asyncBundle = null;
                var loadDefinition = _loadDefinition;
                if (Prefab != null) {
                    // Without UnloadInstances, Prefab stays set and ready for reuse. With it, the
                    // action added at load time clears Prefab during Terminate.
                    if (UnloadInstances) {
                        Prefab.Collect();
                    }
                    _onUnload.Fire(this);
                }
                // This is cleared before Terminate because ending the lifetime calls Unload again
                // through the action added in Load. The null check then ends that second call.
                _loadDefinition = null;
                loadDefinition.Terminate();
            }
        }

        private void LoadBundle() {
            if (_path.Bundle == null) {
                // With no bundle, the prefab is loaded by name and handed to OnLoadComplete.
                AsyncPrefabResourceLoaderManager.LoadAsync<GameObject>(_loadDefinition.Lifetime, _path.Name, OnLoadComplete);
            } else {
                var asyncBundle = _bundleManager.Get(_path.Bundle);
                _asyncBundle = asyncBundle;
                if (!UnloadInstances && _keepInstance == null) {
                    _keepInstance = asyncBundle.KeepInstance(this);
                }
                asyncBundle.SubscribeOnLoaded(_loadDefinition.Lifetime, (bundle) => {
                    BundleLoaded(asyncBundle);
                });
                asyncBundle.SubscribeOnUnloaded(_loadDefinition.Lifetime, (bundle) => {
                    // While ReleaseBundleOnReady is set, the bundle unloading leaves this prefab
                    // loaded.
                    if (!ReleaseBundleOnReady) {
                        Unload();
                    }
                });

                // If the bundle was loaded before these subscriptions, the asset load starts here.
                if (asyncBundle.Loader.IsLoaded) {
                    BundleLoaded(asyncBundle);
                }

                asyncBundle.Retain(this);
                _loadDefinition.Lifetime.AddAction(() => {
                    asyncBundle.Release(this);
                });
            }
        }

        private void BundleLoaded(AsyncBundle asyncBundle) {
            var bundle = asyncBundle.Bundle;
            // With no bundle object, nothing starts and the prefab stays not ready.
            if (bundle != null) {
                var asyncOperation = bundle.LoadAssetAsync<GameObject>(_path.FileName);
                var coroutine = _coroutineProvider.StartCoroutine(LoadPrefabAsync(asyncOperation));
                // Stops the asset load if the prefab is unloaded before the load finishes.
                _loadDefinition.Lifetime.AddAction(() => {
                    _coroutineProvider.StopCoroutine(coroutine);
                    coroutine = null;
                });
            }
        }

        private IEnumerator LoadPrefabAsync(ResourceRequest asyncOperation) {
            yield return asyncOperation;
            if (asyncOperation.asset != null) {
                OnLoadComplete(asyncOperation.asset as GameObject);
            }
        }

        private void OnLoadComplete(GameObject asset) {
            // A null asset fires nothing and leaves the load pending, so later Retain calls do not
            // retry it.
            if (asset != null) {
                Prefab = new PrefabPoolInstances(asset, null, null);
                _loadDefinition.Lifetime.AddAction(() => {
                    if (UnloadInstances) {
                        Prefab = null;
                    }
                });
                _onLoaded.Fire(this);
                if (IsReady) {
                    _onReady.Fire(this);
                }
            }
        }

        private IEnumerator LoadPrefabAsync(AssetBundleRequest asyncOperation) {
            yield return asyncOperation;
            if (asyncOperation.asset != null) {
                // This pool gets callbacks that activate and deactivate instances, unlike the pool
                // built by OnLoadComplete.
                Prefab = new PrefabPoolInstances(asyncOperation.asset as GameObject, g => g.SetActive(true), g => g.SetActive(false));
                _loadDefinition.Lifetime.AddAction(() => {
                    if (UnloadInstances) {
                        Prefab = null;
                    }
                });
                // Once the asset is loaded, the bundle reference is dropped early when
                // ReleaseBundleOnReady asks for it.
                if (_asyncBundle != null && ReleaseBundleOnReady) {
                    _asyncBundle.Release(this);
                }
                // Loaded fires before ready. Because Prefab is already set, OnReady calls made
                // from loaded handlers run their listeners at once.
                _onLoaded.Fire(this);
                if (IsReady) {
                    _onReady.Fire(this);
                }
            }
        }
    }
}
