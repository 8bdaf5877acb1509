/*
 * Represents one named audio clip inside an AsyncAudioCollectionLoader and tracks which Unity
 * objects use it. The constructor passes the collection's load and unload events on as this clip's
 * own signals. Clip and IsReady read the clip from the collection on each access, and Retain and
 * Release pass reference changes on to the collection. With a null collection, Clip is always null
 * and only the local reference set changes.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System;
using UnityEngine;

namespace Utils.AsyncAudio
{
    public class AsyncAudioClip
    {
        public AsyncAudioClip(Lifetime lifetime, AsyncAudioCollectionLoader audioCollection, string clipName)
        {
            _onLoaded = new Signal<AsyncAudioClip>(lifetime);
            _onUnloaded = new Signal<AsyncAudioClip>(lifetime);


            _refObjects = new HashSet<UnityEngine.Object>();

            _audioCollection = audioCollection;
            _clipName = clipName;



            if (_audioCollection != null)
            {
                _audioCollection.SubscribeOnLoaded(lifetime, atlas =>
                    {
                        _onLoaded.Fire(this);
                    });

                _audioCollection.SubscribeOnUnLoaded(lifetime, atlas =>
                    {
                        _onUnloaded.Fire(this);
                    });
            }
        }

        public bool IsReady
        {
            get
            {
                return Clip != null;
            }
        }

        public string Name
        {
            get { return _clipName; }
        }

        public AudioClip Clip
        {
            get
            {
                // Clip is looked up by name on every read and not cached, so IsReady follows the
                // collection's current state.
                return _audioCollection != null ? _audioCollection.Get(_clipName) : null;
            }
        }

        public int RefsCount
        {
            get
            {
                return _refObjects.Count;
            }
        }

        public IEnumerable<UnityEngine.Object> Refs
        {
            get
            {
                return _refObjects;
            }
        }


        public void SubscribeOnLoaded(Lifetime lifetime, Action<AsyncAudioClip> listener)
        {
            _onLoaded.Subscribe(lifetime, listener);
        }

        public void SubscribeOnUnloaded(Lifetime lifetime, Action<AsyncAudioClip> listener)
        {
            _onUnloaded.Subscribe(lifetime, listener);
        }

        public void Release(UnityEngine.Object image)
        {
            _refObjects.Remove(image);
            // The collection is released only when the last referencing object is removed.
            // Removing an object that is not in the set changes nothing but still runs this check.
            if( _refObjects.Count == 0 && _audioCollection != null)
            {
                _audioCollection.Release(this);
            }
        }

        public void Retain(UnityEngine.Object image)
        {
            // The set ignores a duplicate object, but the collection's Retain is called on every
            // call.
            _refObjects.Add(image);
            if (_audioCollection != null)
            {
                _audioCollection.Retain(this);
            }
        }

        public void Unload ()
        {
            if (_audioCollection != null)
            {
                // The collection's Unload takes no clip name, so it acts on the whole collection.
                _audioCollection.Unload();
            }
        }

        private readonly HashSet<UnityEngine.Object> _refObjects;

        private readonly ICoroutineProvider _coroutineProvider;
        private readonly AsyncAudioCollectionLoader _audioCollection;
        private readonly string _clipName;
        private readonly Signal<AsyncAudioClip> _onLoaded;
        private readonly Signal<AsyncAudioClip> _onUnloaded; 
        private UnityEngine.Coroutine _loadCoroutine;
        private ResourceRequest _request;
    }
}
