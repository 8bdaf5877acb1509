/*
 * Unity component that ties an AsyncAudioClip to an AudioSource and plays it once the clip data is
 * available. Assigning AudioClip releases the previous clip, subscribes to the new clip's unloaded
 * signal and retains it; it is retained only while the component is enabled, and OnEnable and
 * OnDisable retain and release the same clip. When the clip is ready, at once or through a loaded
 * subscription, its AudioClip is assigned and played with or without a fade-in, and a timer
 * destroys the GameObject after one clip length unless looping. Stop destroys it directly or after
 * a fade-out. Settings must be set before playback, since Play, FadeIn and Stop read it.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;

namespace Utils.AsyncAudio
{
    [RequireComponent(typeof(AudioSource))]
    public class AsyncAudioSource : MonoBehaviour
    {
        [SerializeField] private AudioSource _audioSource;
        /// <summary>
        /// Optional factor for Update3DSound, which does nothing while this is null.
        /// </summary>
        [SerializeField] private VolumetricAudioSettings volumetricSettings;

        private AsyncAudioClip _audioClip;

        private bool _enabled;
        private bool _isApplicationQuited;
        /// <summary>
        /// Lifetime of the pending loaded subscription, ended whenever the clip changes or a new
        /// wait begins.
        /// </summary>
        private LifetimeDefinition _loadDefinition;
        /// <summary>
        /// Lifetime of the unloaded subscription for the current clip.
        /// </summary>
        private LifetimeDefinition _unloadDefinition;
        private AsuncAudioSettings _settings;

        public AsyncAudioClip AudioClip
        {
            get => _audioClip;
            set => SetAudioClip(value);
        }

        public AudioSource AudioSource
        {
            get => _audioSource;
            set => _audioSource = value;
        }
        public AsuncAudioSettings Settings
        {
            get => _settings;
            set => _settings = value;
        }

        /// <summary>
        /// Writes both the live source and Settings, because Play reapplies Settings.Volume;
        /// returns this for chaining.
        /// </summary>
        public AsyncAudioSource SetVolume(float volume)
        {
            AudioSource.volume = volume;
            Settings.Volume = volume;
            return this;
        }

        public AsyncAudioSource SetPitch(float value)
        {
            AudioSource.pitch = value;
            Settings.Pitch = value;
            return this;
        }

        public AsyncAudioSource SetLoop(bool loop)
        {
            AudioSource.loop = loop;
            Settings.Loop = loop;
            return this;
        }

        public AsyncAudioSource Set3DSettings(VolumetricAudioSettings settings)
        {
            volumetricSettings = settings;
            return this;
        }

        public void Update3DSound()
        {
            if (volumetricSettings == null)
            {
                return;
            }
            // Effective volume is the base volume times the 3D factor, e.g. 0.8 × 0.5 = 0.4;
            // repeated calls don't compound because the base comes from Settings.
            AudioSource.volume = Settings.Volume * volumetricSettings.Value;
        }

        private void Awake()
        {
            _isApplicationQuited = false;
            if (_audioSource == null)
            {
                _audioSource = GetComponent<AudioSource>();
                // playOnAwake is turned off only for a source fetched here, not for one assigned
                // in the inspector.
                _audioSource.playOnAwake = false;
            }
        }

        private void OnEnable()
        {
            _enabled = true;
            Retain();
        }

        private void OnDisable()
        {
            _enabled = false;
            Release();
        }

        private void OnDestroy()
        {
            if (!_isApplicationQuited)
            {
                // Clearing the clip ends both subscriptions and releases this component's hold on
                // the loader.
                SetAudioClip((AsyncAudioClip)null);
            }
        }

        private void Release()
        {
            if (_audioClip != null)
            {
                _audioClip.Release(this);
            }
        }

        private void Retain()
        {
            // Retain is skipped while disabled; OnEnable retains later.
            if (_enabled && _audioClip != null)
            {
                _audioClip.Retain(this);
                if (_audioClip.IsReady)
                {
                    SetAudio(_audioClip);
                }
                else
                {
                    // Ends any earlier loaded subscription so that only one is active per
                    // component.
                    TerminateLoadDefinition();
                    _audioClip.SubscribeOnLoaded(DefineLoadDefiniton(), AudioClipOnLoaded);
                }
            }
        }

        private void AudioClipOnLoaded(AsyncAudioClip clip)
        {
            if (_enabled)
            {
                SetAudio(clip);
            }
        }

        /// <summary>
        /// When the clip data is unloaded, the component drops and releases the clip altogether.
        /// </summary>
        private void AudioClipOnUnloaded(AsyncAudioClip asyncAudio)
        {
            SetAudioClip((AsyncAudioClip)null);
        }

        private void SetAudio(AsyncAudioClip clip)
        {
            if (clip != null)
            {
                SetAudioClip(clip.Clip);
            }
            else
            {
                SetAudioClip((AudioClip)null);
            }
        }

        private void SetAudioClip(AsyncAudioClip audioClip)
        {
            // Assigning the clip already held does nothing, so it is never retained twice.
            if (!ReferenceEquals(_audioClip, audioClip))
            {
                if (_audioClip != null)
                {
                    // Subscriptions are ended and the old clip released before the field changes,
                    // because Release reads _audioClip.
                    TerminateLoadDefinition();
                    TerminateUnloadDefinition();
                    Release();
                    _audioClip = null;
                }

                if (audioClip != null)
                {
                    _audioClip = audioClip;
                    _audioClip.SubscribeOnUnloaded(DefineUnloadDefinition(), AudioClipOnUnloaded);
                    Retain();
                }
                else
                {
                    // The AudioClip overload ignores null, so the AudioSource keeps its current
                    // clip.
                    SetAudioClip((AudioClip)null);
                }
            }
        }

        private void SetAudioClip(AudioClip clip)
        {
            // A null clip or missing source leaves playback untouched.
            if (clip != null && _audioSource != null)
            {
                _audioSource.clip = clip;
                if (_settings.UseFadeIn)
                {
                    FadeIn();
                } 
                else
                {
                    Play();
                }
            }
        }

        private Lifetime DefineLoadDefiniton()
        {
            // Reuses the open lifetime or creates one under the eternal lifetime, so only an
            // explicit terminate ends it.
            return (_loadDefinition != null ? _loadDefinition : _loadDefinition = Lifetimes.Define(EternalLifetime.Instance)).Lifetime;
        }

        private void TerminateLoadDefinition()
        {
            if (_loadDefinition != null)
            {
                var definition = _loadDefinition;
                _loadDefinition = null;
                definition.Terminate();
            }
        }

        private Lifetime DefineUnloadDefinition()
        {
            return (_unloadDefinition != null ? _unloadDefinition : _unloadDefinition = Lifetimes.Define(EternalLifetime.Instance)).Lifetime;
        }

        private void TerminateUnloadDefinition()
        {
            if (_unloadDefinition != null)
            {
                var definition = _unloadDefinition;
                _unloadDefinition = null;
                definition.Terminate();
            }
        }

        private void ApplySettings()
        {
            _audioSource.loop = _settings.Loop;
            _audioSource.volume = _settings.Volume;
        }

        private void Play()
        {
            _audioSource.loop = _settings.Loop;
            _audioSource.volume = _settings.Volume;
            _audioSource.Play();
            CancelInvoke(nameof(DestroyByTimer));
            // CancelInvoke first keeps only the latest timer; DestroyByTimer skips destruction
            // when Settings.Loop is set.
            Invoke(nameof(DestroyByTimer), _audioSource.clip.length);
        }

        private void DestroyByTimer()
        {
            if (Settings.Loop)
            {
                return;
            }
            Destroy(gameObject);
        }

        private void FadeIn()
        {
            _audioSource.loop = _settings.Loop;
            _audioSource.Play();
            CancelInvoke(nameof(DestroyByTimer));
            Invoke(nameof(DestroyByTimer), _audioSource.clip.length);
            StartCoroutine(FadeInAsync());
        }

        private void FadeOut()
        {
            StartCoroutine(FadeOutAsync());
        }

        /// <summary>
        /// Fades out if the settings require it or the caller asks; both paths end by destroying
        /// the GameObject.
        /// </summary>
        public void Stop(bool useFade = false)
        {
            if (_settings.UseFadeOut || useFade)
            {
                FadeOut();
            } 
            else
            {
                _audioSource.Stop();
                _audioSource.loop = false;
                _audioSource.clip = null;
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Adds a 25th of the target volume each frame until within 0.1 of it, then snaps; e.g.
        /// target 1.0 from 0 steps 0.04 and stops after 23 frames at 0.92, then sets 1.0.
        /// </summary>
        private System.Collections.IEnumerator FadeInAsync()
        {
            var volume = _settings.Volume;
            var speed = volume / 25f;
            while (_audioSource.volume < volume - 0.1)
            {
                _audioSource.volume += speed;
                yield return null;
            }
            _audioSource.volume = volume;
        }

        /// <summary>
        /// Step is a 25th of the starting volume; e.g. from 1.0 it steps 0.04 and stops after 23
        /// frames at 0.08, then forces 0, stops and destroys. A start at or below 0.1 skips the
        /// loop.
        /// </summary>
        private System.Collections.IEnumerator FadeOutAsync()
        {
            var speed = _audioSource.volume / 25f;
            while (_audioSource.volume > 0.1)
            {
                _audioSource.volume -= speed;
                yield return null;
            }
            _audioSource.volume = 0.0f;
            _audioSource.Stop();
            _audioSource.loop = false;
            _audioSource.clip = null;
            Destroy(gameObject);
        }
    }
}
