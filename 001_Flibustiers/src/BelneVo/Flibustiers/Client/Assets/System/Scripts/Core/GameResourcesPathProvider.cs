/*
 * Resolves sprite names to bundle resource paths once the manifest loaded by
 * GameResourcesPathLoader is available. When the loader reports completion, the provider stores
 * the loader's resource provider and runs a UnityTask that creates a TexturePath for each manifest
 * resource and dispatches its resolution. The continuation passed to Then fires _dataReady and
 * terminates that signal's lifetime. Get hands out the shared per-name entry at once: it resolves
 * the entry right away when the manifest is present, and otherwise defers it until _dataReady.
 * Callers learn the outcome through the entry's SubscribeOnReady.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AsyncBundles;
using BundleManifests;
using UnityEngine;
using Utils.AsyncImage;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core
{
	public class GameResourcesPathProvider: IResourcePathProvider
    {
        #region Private properties
		private readonly BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime _lifetime;
		/// <summary>
		/// One TexturePath per sprite name, shared by every caller and by the manifest walk; every
		/// access goes through _lock.
		/// </summary>
		private readonly Dictionary<string, TexturePath> _map = new Dictionary<string, TexturePath>();
        private readonly Utils.Signal _dataReady;
        private IBundleResourceProvider _result;
		private object _lock = new object();
		#endregion
		#region Constructor
		public GameResourcesPathProvider(BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime lifetime, GameResourcesPathLoader loader, UnityTools.Threading.IDispatcher dispatcher)
        {
			_lifetime = lifetime;
			// A separate child lifetime scopes _dataReady, so terminating it after the single fire
			// ends that signal's subscriptions while the provider itself lives on.
			var dataReadyDefinition = BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetimes.Define(lifetime);
            _dataReady = new Utils.Signal(dataReadyDefinition.Lifetime);
            loader.SubscribeOnLoaded(lifetime, () =>
            {
                // This is assigned before the walk starts, so from here on Get resolves entries
                // directly instead of subscribing to _dataReady.
                _result = loader.Result;
                new UnityTools.Threading.UnityTask(task =>
                {
                    foreach (var uri in _result.Resources)
                    {
                        var path = GetOrCreate(uri.Name);
                        // Gives each dispatched closure its own reference to the resource.
                        var manifestResource = uri;
                        // The IsReady check skips entries that Get already resolved in the
                        // meantime, so this path does not fire an entry's ready signal a second
                        // time.
                        dispatcher.Dispatch(() => { if (!path.IsReady) path.Resolve(manifestResource); });
                    }
                }
                    , dispatcher)
                    .Then(task =>
                    {
                        _dataReady.Fire();
                        dataReadyDefinition.Terminate();
                    });
            });
		}
		#endregion
		#region Public properties
        public IBundleResourceProvider ResourcesProvider
        {
            get
            {
				return _result;
            }
        }
		#endregion
        #region Public methods

        /// <summary>
        /// True only for names already requested through Get or listed in the loaded manifest; it
        /// does not tell whether the resource exists.
        /// </summary>
        public bool HasPath(string spriteName)
        {
            lock (_lock)
            {
                return _map.ContainsKey(spriteName);
            }
        }

        public IResourcePath Get(string spriteName)
        {
            lock (_lock)
            {
				// GetOrCreate takes the same lock again, which a Monitor lock allows from the
				// thread that already owns it.
				TexturePath result = GetOrCreate(spriteName);

				if (_result != null)
				{
					UriResource texture;
					if (result.IsReady)
						return result;
					// A name absent from the manifest is resolved as missing, so Get("x") with no
					// "x" resource yields Exists false and FileName "x".
					if ((texture = _result.GetResource(spriteName)) != null)
					{
						result.Resolve(texture);
					}
					else
					{
						result.Resolve();
					}
				}
				else
				{
					// Before the manifest arrives the entry waits; when the data is ready, an
					// entry that is still unresolved is marked missing.
					_dataReady.Subscribe(_lifetime, () =>
					{
						if (!result.IsReady)
						{
							result.Resolve();
						}
					});
				}

				return result;
            }
        }

        private TexturePath GetOrCreate(string spriteName)
        {
            lock (_lock)
            {
                TexturePath result;
                if (!_map.TryGetValue(spriteName, out result))
                {
                    result = new TexturePath(_lifetime, spriteName);
                    _map[spriteName] = result;
                }

                return result;
            }
        }

        private class TexturePath : IResourcePath
        {
            private readonly string _spriteName;
            private readonly Utils.Signal<IResourcePath> _onReady;

            public TexturePath(Client.Api.Lifetimes.Lifetime lifetime, string spriteName)
            {
                _spriteName = spriteName;
                _onReady = new Utils.Signal<IResourcePath>(lifetime);
            }

            public string Name
            {
                get { return _spriteName; }
            }

            public string FileName { get; private set; }
            public IUriBundle Bundle { get; private set; }

            public bool IsReady { get; private set; }
            public BundleResourceType ResourceType { get; private set; }

            public bool Exists { get; private set; }

            /// <summary>
            /// Missing-resource outcome: FileName falls back to the sprite name, the type defaults
            /// to Sprite, and Bundle is left untouched.
            /// </summary>
            public void Resolve()
            {
                FileName = Name;
                IsReady = true;
                ResourceType = BundleResourceType.Sprite;
                Exists = false;
                _onReady.Fire(this);
            }

            public void Resolve(UriResource uri)
            {
                // For example, a Uri of "bundle/icons/gold.png" gives the FileName "gold".
                FileName = Path.GetFileNameWithoutExtension(uri.Uri);
                IsReady = true;
                ResourceType = uri.ResourceType;
                Bundle = uri.Bundle;
                Exists = true;
                _onReady.Fire(this);
            }

            public void SubscribeOnReady(Client.Api.Lifetimes.Lifetime lifetime, Action<IResourcePath> listener)
            {
                // Late subscribers are called at once, so none of them misses the ready event.
                if (IsReady)
                    listener(this);
                else
                    _onReady.Subscribe(lifetime, listener);
            }

        }
        #endregion
    }
}
