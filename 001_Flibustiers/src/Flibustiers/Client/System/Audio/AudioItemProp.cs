/*
 * Serializable reference to one clip in an AudioLibrary, chosen by integer key, with a volume to
 * play it at. Each call first checks that a library is assigned, logging an error against the
 * calling component if not, then forwards to the library inside a try block so any exception is
 * logged instead of reaching the caller.
 */
using System;
using UnityEngine;

namespace Flibustiers.Client.System.Audio
{
    [Serializable]
    public class AudioItemProp : ISerializationCallbackReceiver
    {
        [SerializeField]
        private AudioLibrary _library;

        [SerializeField]
        private int _clip;

        /// <summary>
        /// A value of exactly 1 makes the library use the clip's DefaultVolume instead.
        /// </summary>
        [SerializeField]
        private float _volume = 1f;

        public Utils.AsyncAudio.AsyncAudioSource Play(MonoBehaviour component)
        {
            if (_library == null)
            {
                Debug.LogError("[AudioItemProp] - _library prop dont set.", component);
                return null;
            }

            try
            {
                // Only Play checks the key here; for the other calls the library's own key lookup
                // logs a missing key.
                if (!_library.HasClip(_clip))
                {
                    Debug.LogError("[AudioItemProp] - _library has not clip with key: " + _clip, component);
                    return null;
                }

                return _library.Play(_clip, _volume);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            return null;
        }

        public void PlayOneShot(MonoBehaviour component)
        {
            if (_library == null)
            {
                Debug.LogError("[AudioItemProp] - _library prop dont set.", component);
                return;
            }

            try
            {
                _library.PlayOneShot(_clip, _volume);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public void Stop(MonoBehaviour component, bool useFade = false)
        {
            if (_library == null)
            {
                Debug.LogError("[AudioItemProp] - _library prop dont set.", component);
                return;
            }

            try
            {
                _library.Stop(_clip, useFade);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public void PlayLooped(MonoBehaviour component)
        {
            if (_library == null)
            {
                Debug.LogError("[AudioItemProp] - _library prop dont set.", component);
                return;
            }

            try
            {
                _library.PlayLooped(_clip, _volume);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            // An entry with neither library nor key set is treated as unconfigured and gets volume
            // 1, so once configured it starts at the clip's DefaultVolume rather than whatever
            // volume it was deserialized with.
            if (_library == null && _clip == 0)
            {
                _volume = 1f;
            }
        }
    }
}
