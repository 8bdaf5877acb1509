/*
 * Maps clip names to resource paths that become ready asynchronously, keeping one AudioClipPath
 * per name in a locked map. When the loader publishes its resource list, a UnityTask creates a
 * path for each listed resource and dispatches its resolution with bundle, file name and type.
 * After the loop, a one-shot data-ready signal fires and its lifetime ends. Get resolves at once
 * when the list exists, marking names not in it as non-existent; before that it waits for
 * data-ready and gives that empty resolution to names still unresolved.
 */
using System.Collections.Generic;
using System.IO;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Core;
using AsyncBundles;
using Utils.AsyncImage;
using BundleManifests;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using UnityTools.Threading;

namespace Utils.AsyncAudio
{
    public class GameAudioPathProvider : IResourcePathProvider
    {
        private class AudioClipPath : IResourcePath
        {
            private readonly string _clipName;
            private readonly Signal<IResourcePath> _onReady;

            public AudioClipPath(Lifetime lifetime, string clipName)
            {
                _clipName = clipName;
                _onReady = new Signal<IResourcePath>(lifetime);
            }

            public string Name => _clipName;
            public string FileName { get; private set; }
            public IUriBundle Bundle { get; private set; }
            public bool IsReady { get; private set; }
            public BundleResourceType ResourceType { get; private set; }
            public bool Exists { get; private set; }

            /// <summary>
            /// Resolution for a name without a resource: file name is the clip name, no bundle and
            /// Exists false, so a loader stops at its null bundle check.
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
                // Strips directory and extension from the URI, e.g. "sfx/hit.ogg" gives "hit".
                FileName = Path.GetFileNameWithoutExtension(uri.Uri);
                IsReady = true;
                Bundle = uri.Bundle;
                ResourceType = uri.ResourceType;
                Exists = true;
                _onReady.Fire(this);
            }

            /// <summary>
            /// A listener arriving after resolution is called at once instead of waiting for a
            /// signal that has already fired.
            /// </summary>
            public void SubscribeOnReady(Lifetime lifetime, System.Action<IResourcePath> listener)
            {
                if (IsReady)
                {
                    listener(this);
                }
                else
                {
                    _onReady.Subscribe(lifetime, listener);
                }
            }
        }

        private readonly Lifetime _lifetime;
        private readonly Signal _dataReady;

        private IBundleResourceProvider _result;
        private readonly Dictionary<string, AudioClipPath> _map = new Dictionary<string, AudioClipPath>();
        /// <summary>
        /// Shared by HasPath, Get and GetOrCreate; Get calling GetOrCreate inside its own lock
        /// works because C# locks are reentrant on the same thread.
        /// </summary>
        private object _lock = new object();

        public GameAudioPathProvider(Lifetime lifetime, GameResourcesPathLoader loader, IDispatcher dispatcher)
        {
            _lifetime = lifetime;

            var dataReadyDefinition = Lifetimes.Define(lifetime);
            _dataReady = new Signal(dataReadyDefinition.Lifetime);

            loader.SubscribeOnLoaded(lifetime, () =>
            {
                _result = loader.Result;
                new UnityTask(task =>
                {
                    foreach (var uri in _result.Resources)
                    {
                        var path = GetOrCreate(uri.Name);
                        UriResource capture = uri;
                        // Resolution runs on the dispatcher and is skipped when Get has already
                        // resolved the path.
                        dispatcher.Dispatch(() => { if (!path.IsReady) path.Resolve(capture); });
                    }
                }, dispatcher).Then(task =>
                {
                    // Fires after every listed resource has been handed to the dispatcher; ending
                    // the definition then retires the signal.
                    _dataReady.Fire();
                    dataReadyDefinition.Terminate();
                });
            });
        }

        public bool HasPath(string clipName)
        {
            lock (_lock)
            {
                return _map.ContainsKey(clipName);
            }
        }
        public IResourcePath Get(string clipName)
        {
            AudioClipPath clipPath;
            // The map is filled from the loading task as well as from callers, so it is guarded.
            lock (_lock)
            {
                clipPath = GetOrCreate(clipName);

                // Once the resource list is known, a call resolves a path that is not yet ready
                // and fires its ready signal once.
                if (_result != null)
                {
                    if (clipPath.IsReady)
                        return clipPath;
                    if (_result.GetResource(clipName) is UriResource uri)
                    {
                        clipPath.Resolve(uri);
                    }
                    else
                    {
                        clipPath.Resolve();
                    }
                }
                else
                {
                    // Deferred callers are marked missing only if the dispatched resolutions have
                    // not already made them ready.
                    _dataReady.Subscribe(_lifetime, () =>
                    {
                        if (!clipPath.IsReady)
                        {
                            clipPath.Resolve();
                        }
                    });
                }
            }

            return clipPath;
        }

        private AudioClipPath GetOrCreate(string clipName)
        {
            lock (_lock)
            {
                if (!_map.TryGetValue(clipName, out var clipPath))
                {
                    clipPath = new AudioClipPath(_lifetime, clipName);
                    _map[clipName] = clipPath;
                }

                return clipPath;
            }
        }
    }
}
