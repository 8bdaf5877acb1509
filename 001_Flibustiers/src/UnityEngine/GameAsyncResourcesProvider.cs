/*
 * Serves prefabs, sprites and audio clips loaded asynchronously from bundles. The constructor
 * builds a path loader and a path provider, and hands that one provider, the bundle manager and
 * the coroutine provider to separate sprite, audio and prefab managers, all bound to the given
 * lifetime. Sprite objects are wrapped through a texture atlas, while names are resolved by the
 * managers.
 */
using System;
using AsyncBundles;
using BundleManifests.Serializations;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Core;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityTools.Threading;
using Utils;
using Utils.AsyncAudio;

namespace UnityEngine
{
    public class GameAsyncResourcesProvider : IPrefabProvider
    {
        private readonly AsyncPrefabManager _prefabManager;
        private readonly AsyncSpriteManager _spriteManager;
        private readonly AsyncAudioManager _audioManager;
        private readonly Lifetime _lifetime;

        private readonly UnityTextureAtlas _textureAtlas;

        private GameResourcesPathProvider _resourcePathProvider;
        private readonly GameResourcesPathLoader _resourcePathLoader;

        public GameAsyncResourcesProvider(Lifetime lifetime,
            AsyncBundleManager bundleManager,
            ICoroutineProvider coroutineProvider,
            IDispatcher dispatcher)
        {
            _lifetime = lifetime;
            _textureAtlas = new UnityTextureAtlas(lifetime);
            _resourcePathLoader = new GameResourcesPathLoader(lifetime, dispatcher);
            _resourcePathProvider = new GameResourcesPathProvider(lifetime, _resourcePathLoader, dispatcher);

            // The preloader animation plays at 12 frames per second from the sprites of the
            // PreloaderSpriteSheet asset in Resources.
            var spriteManagerResourceProvider = new AsyncPreloaderData()
            {
                Fps = 12f,
                Sprites =
                    Resources.Load<AsyncTextureAtlasSettings>("PreloaderSpriteSheet").Sprites
            };
            _spriteManager = new AsyncSpriteManager(lifetime, _resourcePathProvider, bundleManager, coroutineProvider,
                spriteManagerResourceProvider);

            _audioManager = new AsyncAudioManager(lifetime, _resourcePathProvider,  bundleManager, coroutineProvider);
            _prefabManager = new AsyncPrefabManager(lifetime, _resourcePathProvider, bundleManager, coroutineProvider);
        }


        public GameResourcesPathProvider PathProvider => _resourcePathProvider;

        public AsyncPrefab GetPrefab(string prefabName)
        {
            return _prefabManager.Get(prefabName);
        }

        /// <summary>
        /// Wraps an already loaded Sprite through the texture atlas instead of the name-based
        /// sprite manager.
        /// </summary>
        public AsyncSprite GetSprite(Sprite sprite)
        {
            return _textureAtlas.GetSprite(sprite);
        }

        public bool HasSprite(string spriteName)
        {
            return _spriteManager.HasSprite(spriteName);
        }

        public bool HasPrefab(string prefabName)
        {
            return _prefabManager.HasPrefab(prefabName);
        }

        public AsyncSprite GetSprite(string spriteName)
        {
            return _spriteManager.Get(spriteName);
        }

        public AsyncAudioClip GetClip(string clipName)
        {
            return _audioManager.GetAudioClip(clipName);
        }

        public void ClearCache()
        {
            // Does nothing until the path loader has a resource container.
            if (_resourcePathLoader.ResourceContainer == null) return;
            foreach (Resource res in _resourcePathLoader.ResourceContainer.list)
            {
                var bundleName = res.Name;
                // For each listed bundle, every cached version except the one with the listed hash
                // is removed.
                Hash128 hashBundle = Hash128.Parse(res.Hash);

                Caching.ClearOtherCachedVersions(bundleName, hashBundle);
            }
        }
        
        
        /// <summary>
        /// Returns the sprite manager's unload lock for the caller to dispose.
        /// </summary>
        public IDisposable LockUnload()
        {
            return _spriteManager.LockUnload();
        }
    }
}
