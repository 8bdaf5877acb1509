/*
 * Holds a set of clips, each addressed by a small integer key, and plays them through newly
 * created child objects that load the clip by name from Game.ResourceProvider. After
 * deserialization the key-to-index map is rebuilt and bad keys repaired, and HasClip, the indexer
 * and GetClipInfo all resolve keys through that map. Play picks one-shot or exclusive looped
 * playback from the serialized play type; the looped path first stops every source already under
 * the library's root, which is also where Stop looks for a clip's object by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts.Extensions;
using UnityEngine;
using UnityEngine.Audio;
using Utils.AsyncAudio;

namespace Flibustiers.Client.System.Audio
{
    public class AudioLibrary : ScriptableObject, ISerializationCallbackReceiver
    {
        private static readonly List<Component> _components = new List<Component>(20);

        [SerializeField]
        private AudioMixerGroup _output;

        [SerializeField]
        private PlayTypeKind _playType;

        [SerializeField]
        private bool _loadFromCloud;

        [SerializeField]
        private AudioClipInfo[] _clips;

        /// <summary>
        /// Maps each clip key to its position in _clips; filled only in OnAfterDeserialize.
        /// </summary>
        private readonly Dictionary<int, int> _keyToIndex = new Dictionary<int, int>(20);

        /// <summary>
        /// Parent of every source object this library creates; named after the library and made on
        /// first use.
        /// </summary>
        private GameObject _root;

        private AudioSource _source;

        private AudioSource _additionalSource;
        
        public GameObject Root { get => _root; set => _root = value; }
        public AudioMixerGroup MixerGroup => _output;

        public AudioClipInfo[] Clips => _clips;

        public bool HasClip(int key)
        {
            return _keyToIndex.ContainsKey(key);
        }

        /// <summary>
        /// Returns the AudioClip asset stored on the entry, not the one loaded by name for
        /// playback; logs and returns null for an unknown key.
        /// </summary>
        public AudioClip this[int key]
        {
            get
            {
                if (!_keyToIndex.TryGetValue(key, out int index))
                {
                    Debug.LogError($"[AudioLibrary] - GetClip: there is no key {key} in library {name}");
                    return null;
                }

                return _clips[index].Clip;
            }
        }

        private AudioClipInfo GetClipInfo(int key)
        {
            if (!_keyToIndex.TryGetValue(key, out int index))
            {
                Debug.LogError($"[AudioLibrary] - GetClip: there is no key {key} in library {name}");
                return null;
            }

            return _clips[index];
        }

        #region Source Management

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            // Rebuilding from scratch keeps the map in step with whatever the serialized array now
            // holds.
            _keyToIndex.Clear();
            for (int i = 0; i < _clips.Length; i++)
            {
                // A key must be in 1..255 and not used by an earlier entry; otherwise the entry
                // gets the lowest free key from 1 up. Example: keys 3, 3, 0 become 3, 1, 2,
                // because the second 3 is a duplicate and 1 is already taken when the 0 is
                // repaired.
                if (_clips[i].Key == 0 || _clips[i].Key > byte.MaxValue || _keyToIndex.ContainsKey(_clips[i].Key))
                {
                    int aNewKey = 1;
                    while (_keyToIndex.ContainsKey(aNewKey)) ++aNewKey;
                    _clips[i].SetKey((byte)(aNewKey));
                }

                _keyToIndex.Add(_clips[i].Key, i);
            }
        }

        public void PlayMusicByIndex(int index, float volume)
        {
            // After deserialization the map has one pair per clip, so this bounds index by the
            // clip count.
            if (index < 0 || index >= _keyToIndex.Count)
                return;

            // Finds the key whose stored position equals index; with keys 3, 1, 2, index 1
            // resolves to key 1.
            int keyByIndex = _keyToIndex.Where(p => p.Value == index).Select(p => p.Key).FirstOrDefault();
            // Always plays looped, whatever the library's play type, and so stops the library's
            // other sources first.
            PlayAsyncLooped(keyByIndex, volume);
        }
        
        public AsyncAudioSource Play(int clip, float volume = 1.0f)
        {
            return PlayInternal(clip, volume);
        }
        
        private AsyncAudioSource PlayInternal(int clip, float volume)
        {
            switch (_playType)
            {
                case PlayTypeKind.OneShot:
                    return PlayAsyncOneShot(clip, volume);
                case PlayTypeKind.LoopedExtrusive:
                    return PlayAsyncLooped(clip, volume);
                default:
                    // Only the two defined play types are accepted; any other serialized value
                    // throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public AsyncAudioSource PlayOneShot(
            int key,
            float volume)
        {
            return PlayAsyncOneShot(key, volume);
        }

        public AsyncAudioSource PlayLooped(
            int key,
            float volume)
        {
            return PlayAsyncLooped(key, volume);
        }

        /// <summary>
        /// Looks the clip's object up by its resource name under the root, and returns quietly when
        /// the key, the name or the root is missing.
        /// </summary>
        public void Stop(int key, bool useFade = false)
        {
            var clipInfo = GetClipInfo(key);
            if (clipInfo == null)
                return;

            string clipName = clipInfo.ClipName;
            if (string.IsNullOrEmpty(clipName))
                return;

            if (Root == null)
                return;

            // Transform.Find returns a single direct child, so when several one-shot objects share
            // this name only one of them is stopped.
            Transform t = Root.transform.Find(clipName);
            if (t != null)
            {
                t.GetComponent<AsyncAudioSource>().Stop(useFade);
            }
        }

        private AsyncAudioSource GetNewSourceForClip(string clipName)
        {
            GameObject gameObject = new GameObject(clipName, typeof(AsyncAudioSource));
            gameObject.transform.parent = _root.transform;

            return gameObject.GetComponent<AsyncAudioSource>();
        }

        private AudioSource GetLibraryFreeSource()
        {
            AudioSource mainSource = _source;
            mainSource.gameObject.GetComponents(typeof(AudioSource), _components);

            foreach (var component in _components)
            {
                var source = (AudioSource)component;
                if (source != mainSource)
                {
                    if (source.clip == null || !source.isPlaying)
                    {
                        return source;
                    }
                }
            }

            return mainSource.Dublicate(null);
        }

        private AudioSource FindLibrarySourceOfClip(int clipKey)
        {
            AudioSource mainSource = _source;
            mainSource.gameObject.GetComponents(typeof(AudioSource), _components);

            AudioClip clip = this[clipKey];
            foreach (var component in _components)
            {
                var source = (AudioSource)component;
                if (source.clip == clip)
                {
                    return source;
                }
            }

            return null;
        }

        private AsyncAudioSource PlayAsyncLooped(
            int key,
            float volume)
        {
            // Looped playback is exclusive: every source object under the root, inactive ones
            // included, is stopped before the new one is made.
            if (Root != null)
            {
                AsyncAudioSource[] root = Root.GetComponentsInChildren<AsyncAudioSource>(true);
                foreach (var childSource in root)
                {
                    childSource.Stop(false);
                }
            }

            var clipInfo = GetClipInfo(key);
            if (clipInfo == null)
                return null;
            
            string clipName = clipInfo.ClipName;
            // Volume 1 is the default argument and means use the clip's DefaultVolume, so a caller
            // cannot get exactly 1 unless that is the default. Example: a clip with DefaultVolume
            // 0.4 played as Play(key) gets 0.4; played with 0.5 it gets 0.5.
            if (volume == 1f)
            {
                volume = clipInfo.DefaultVolume;
            }

            if (string.IsNullOrEmpty(clipName))
                return null;

            // Each call creates a new object named after the clip under the root; nothing here
            // reuses an earlier one.
            AsyncAudioSource audioSource = GetNewSource(clipName);
            AsyncAudioClip clip = Game.ResourceProvider.GetClip(clipName);
            audioSource.Settings = new AsuncAudioSettings(volume, true, true, true, 1f);
            audioSource.AudioClip = clip;

            return audioSource;
        }

        private AsyncAudioSource PlayAsyncOneShot(
            int key,
            float volume)
        {
            var clipInfo = GetClipInfo(key);
            if (clipInfo == null)
                return null;

            string clipName = clipInfo.ClipName;
            // Same DefaultVolume substitution as the looped path; unlike it, nothing already
            // playing is stopped.
            if (volume == 1f)
            {
                volume = clipInfo.DefaultVolume;
            }

            if (string.IsNullOrEmpty(clipName))
                return null;

            AsyncAudioSource audioSource = GetNewSource(clipName);
            AsyncAudioClip clip = Game.ResourceProvider.GetClip(clipName);
            audioSource.Settings = new AsuncAudioSettings(volume, false, false, false, 1f);
            audioSource.AudioClip = clip;

            return audioSource;
        }

        /// <summary>
        /// Creates the root on the first call, named after this asset and parented to Game.Audio,
        /// then adds one child holding an AsyncAudioSource that does not play on awake, with its
        /// output group fetched from Game.Audio by the name of this library's serialized group.
        /// </summary>
        public AsyncAudioSource GetNewSource(string clipName)
        {
            if (Root == null)
            {
                Root = new GameObject(name);
                Root.transform.parent = Game.Audio.transform;
            }

            GameObject gameObject = new GameObject(clipName, typeof(AsyncAudioSource));
            AsyncAudioSource audioSource = gameObject.GetComponent<AsyncAudioSource>();

            gameObject.transform.SetParent(Root.transform);
            audioSource.AudioSource.outputAudioMixerGroup = Game.Audio.GetMixerGroup(MixerGroup.name);
            audioSource.AudioSource.playOnAwake = false;

            return audioSource;
        }

        #endregion

        #region Helper Classes

        /// <summary>
        /// One library entry. Name is what AudioManager compares against AudioId names, Key is the
        /// address callers use, ClipName is both the resource loaded for playback and the name of
        /// the created object, and Clip is read only by the indexer.
        /// </summary>
        [Serializable]
        public class AudioClipInfo
        {
            [SerializeField]
            private string _name;
            
            [SerializeField]
            private int _key;
            
            [SerializeField]
            private AudioClip _clip;
            
            [SerializeField]
            private string _clipName;

            [SerializeField]
            private float _defaultVolume = 1f;
            
            public string Name => _name;

            public int Key => _key;

            public AudioClip Clip => _clip;
            public string ClipName => _clipName;

            /// <summary>
            /// Narrowing to byte matches the 1..255 key range that OnAfterDeserialize enforces.
            /// </summary>
            public void SetKey(byte newKey)
            {
                _key = newKey;
            }

            public float DefaultVolume => _defaultVolume;
        }

        /// <summary>
        /// OneShot layers sounds freely; LoopedExtrusive loops and stops all of the library's other
        /// sources before starting.
        /// </summary>
        internal enum PlayTypeKind
        {
            OneShot,
            LoopedExtrusive
        }

        #endregion
    }
}
