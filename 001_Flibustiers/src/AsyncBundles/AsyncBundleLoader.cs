using System;
using System.Collections;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace AsyncBundles
{
    /// <summary>
    /// Downloads one bundle file through the shared queue, from the cache when the hash matches a
    /// cached copy. Load asks once; asking again while loading or loaded does nothing. A failed
    /// download sets IsError and fires the loaded signal all the same, so waiters stop waiting.
    /// </summary>
    public class AsyncBundleLoader : IAsyncLoaderItem
    {
        private readonly string _path;
        private readonly AsyncBundleQueue _queue;
        private readonly Signal<AsyncBundleLoader> _onLoaded;
        private WWW _www;
        private bool _loading;

        public AsyncBundleLoader(Lifetime lifetime, string path, AsyncBundleQueue queue)
        {
            _path = path;
            _queue = queue;
            _onLoaded = new Signal<AsyncBundleLoader>(lifetime);
        }

        public string Path => _path;
        public string Hash { get; set; }
        public AssetBundle Bundle { get; private set; }
        public bool IsLoaded { get; private set; }
        public bool IsError { get; private set; }

        public float Progress
        {
            get
            {
                if (IsLoaded)
                {
                    return 1f;
                }
                return _www != null ? _www.progress : 0f;
            }
        }

        public void Load()
        {
            if (!IsLoaded && !_loading)
            {
                _loading = true;
                _queue.Enqueue(this);
            }
        }

        public void SubscribeOnLoaded(Lifetime lifetime, Action<AsyncBundleLoader> listener)
        {
            _onLoaded.Subscribe(lifetime, listener);
        }

        /// <summary>
        /// Run by the queue. With no hash the file is always downloaded anew.
        /// </summary>
        public IEnumerator Download()
        {
            _www = string.IsNullOrEmpty(Hash)
                ? new WWW(_path)
                : WWW.LoadFromCacheOrDownload(_path, Hash128.Parse(Hash));
            yield return _www;

            IsError = !string.IsNullOrEmpty(_www.error) || _www.assetBundle == null;
            if (IsError)
            {
                Debug.LogWarning("AsyncBundleLoader: can't load " + _path + ": " + _www.error);
            }
            else
            {
                Bundle = _www.assetBundle;
            }
            _www.Dispose();
            _www = null;
            _loading = false;
            IsLoaded = true;
            _onLoaded.Fire(this);
        }

        /// <summary>
        /// Frees the bundle; with unloadAllLoadedObjects the assets taken from it go as well. The
        /// next Load downloads it again.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (Bundle != null)
            {
                Bundle.Unload(unloadAllLoadedObjects);
                Bundle = null;
            }
            IsLoaded = false;
            IsError = false;
        }
    }
}
