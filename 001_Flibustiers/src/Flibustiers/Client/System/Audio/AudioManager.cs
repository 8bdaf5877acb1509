/*
 * Owns the music and sound mixers and the list of audio libraries, and plays clips named by
 * AudioId. On/off flags and volumes live in Game.Settings; the setters only push them to each
 * mixer's Volume parameter, and UpdateMute reapplies them at Start and on every settings change.
 * Music themes go through PlayMain, which remembers the current theme so a repeated request does
 * not restart it, while Play and Stop track other sounds by AudioId.
 */
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using Utils;
using Utils.AsyncAudio;
using Debug = UnityEngine.Debug;

namespace Flibustiers.Client.System.Audio
{
    public class AudioManager : MonoBehaviour
    {
        [SerializeField]
        private AudioSettings _settings;

        [SerializeField]
        private AudioMixer _music;

        [SerializeField]
        private AudioMixer _sound;

        [SerializeField]
        private AudioMixerGroup[] _groupLibrary;

        /// <summary>
        /// Mixer Volume levels read at Start; a channel returns to them when switched on or set to
        /// full volume.
        /// </summary>
        private float _initialMusic;
        private float _initialSound;

        /// <summary>
        /// Holds the first source started for each AudioId by Play, so Stop can end it.
        /// </summary>
        private Dictionary<AudioId, AsyncAudioSource> _activeSources = new Dictionary<AudioId, AsyncAudioSource>();

        private List<AudioLibrary> _allLibs;

        private AudioSubscriptions _audioSubcriptions;

        private AudioId _currentMusicTheme;
        private float _lastMusicVolume;
        private float _lastSoundVolume;
        
        public AudioId CurrentMusicTheme { get => _currentMusicTheme; set => _currentMusicTheme = value; }

        public bool IsSoundOn
        {
            get => Game.Settings.IsSoundOn;
            set
            {
                Game.Settings.IsSoundOn = value;
                // Switching off drops the mixer to -80 instead of changing the stored volume, so
                // the volume setting survives a mute.
                _sound.SetFloat("Volume", value ? _initialSound : -80);
                _sound.GetFloat("Volume", out var appliedVolume);
            }
        }

        public bool IsMusicOn
        {
            get => Game.Settings.IsMusicOn;
            set
            {
                _music.SetFloat("Volume", value ? _initialMusic : -80);
                Game.Settings.IsMusicOn = value;
                _music.GetFloat("Volume", out var appliedVolume);
            }
        }

        public float MusicVolume
        {
            get => Game.Settings.MusicVolume;
            set
            {
                // While the channel is off the setter does nothing, so a muted mixer stays at -80.
                if (!IsMusicOn)
                    return;

                // Only the mixer changes; Game.Settings.MusicVolume is left as it is. Math2.Remap
                // gets 1..0 for the setting and the start level..-50 for the mixer, so 1 gives the
                // start level and 0 gives -50.
                _music.SetFloat("Volume", Math2.Remap(value, 1f, 0f, _initialMusic, -50));
            }
        }

        public float SoundVolume
        {
            get => Game.Settings.SoundsVolume;
            set
            {
                if (!IsSoundOn)
                    return;

                _sound.SetFloat("Volume", Math2.Remap(value, 1f, 0f, _initialSound, -50));
            }
        }

        private void Start()
        {
            Game.Settings.ListenSettingsChange(BelneVo.Flibustiers.Client.Api.Lifetimes.EternalLifetime.Instance,
                OnSettingsChanged);

            // The start levels must be read before UpdateMute runs, because the on and volume
            // setters write values derived from them.
            _music.GetFloat("Volume", out _initialMusic);
            _sound.GetFloat("Volume", out _initialSound);
            
            _audioSubcriptions = new AudioSubscriptions(BelneVo.Flibustiers.Client.Api.Lifetimes.EternalLifetime.Instance);
            
            UpdateMute();
            // Libraries load last, so TryToFindClip, and with it every play call, needs Start to
            // have run.
            FillLibsArray();
        }

        private void OnFocusWebGL()
        {
            MusicVolume = _lastMusicVolume;
            SoundVolume = _lastSoundVolume;
        }

        private void OnBlurWebGL()
        {
            // Saves the stored settings, not the mixer levels, then drives both mixers to the
            // level for volume 0 without touching Game.Settings; OnFocusWebGL applies the saved
            // values back, and a channel that is off stays at -80 throughout.
            _lastMusicVolume = MusicVolume;
            _lastSoundVolume = SoundVolume;
            
            MusicVolume = 0;
            SoundVolume = 0;
        }

        private void OnSettingsChanged()
        {
            UpdateMute();
        }

        private void UpdateMute()
        {
            Game.Settings.AudioMute = Game.Settings.AudioMute;
            // Self-assignments rerun the setters so the mixers match Game.Settings. On/off goes
            // first, because the volume setters return early when a channel is off and otherwise
            // overwrite the on level with the remapped volume.
            IsMusicOn = IsMusicOn;
            IsSoundOn = IsSoundOn;
            MusicVolume = MusicVolume;
            SoundVolume = SoundVolume;
        }

        public AudioMixerGroup GetMixerGroup(string name)
        {
            return _groupLibrary.ToList().Find(i => i.name == name);
        }

        public void StopMusic()
        {
        }

        /// <summary>
        /// Creates a plain AudioSource child of this object, named after the library and routed to
        /// the group matching output's name.
        /// </summary>
        public AudioSource GetMainSourceForLibrary(AudioLibrary audioLibrary, AudioMixerGroup output)
        {
            GameObject gameObject = new GameObject(audioLibrary.name, typeof(AudioSource));
            gameObject.transform.parent = transform;
            AudioSource source = gameObject.GetComponent<AudioSource>();

            source.outputAudioMixerGroup = GetMixerGroup(output.name);
            source.playOnAwake = false;

            return source;
        }

        /// <summary>
        /// Same steps as AudioLibrary.GetNewSource, except that a newly made root is parented to
        /// this object's transform.
        /// </summary>
        public AsyncAudioSource GetNewSourceForLibrary(AudioLibrary audioLibrary, string clipName)
        {
            if (audioLibrary.Root == null)
            {
                audioLibrary.Root = new GameObject(audioLibrary.name);
                audioLibrary.Root.transform.parent = transform;
            }

            GameObject gameObject = new GameObject(clipName, typeof(AsyncAudioSource));
            AsyncAudioSource audioSource = gameObject.GetComponent<AsyncAudioSource>();

            gameObject.transform.SetParent(audioLibrary.Root.transform);
            audioSource.AudioSource.outputAudioMixerGroup = GetMixerGroup(audioLibrary.MixerGroup.name);
            audioSource.AudioSource.playOnAwake = false;

            return audioSource;
        }

        public GameObject GetRootForLibrary(AudioLibrary audioLibrary)
        {
            // Makes a new root on every call and does not store it on the library.
            return new GameObject(audioLibrary.name) { transform = { parent = transform } };
        }
        
        #region external

        public void PlayCityTheme()
        {
            PlayMain(AudioId.CityTheme);
        }

        public void PlayWorldTheme()

        {
            // While the map is in war state the war theme replaces the world theme.
            if (Game.State.MapManager.Context.MapWarManager.IsInWarState())
                PlayWarTheme();

            else
                PlayMain(AudioId.WorldTheme);
        }

        public void PlayWarTheme()
        {
            PlayMain(AudioId.WarTheme);
        }
        
        #endregion

        public AsyncAudioSource PlayMain(AudioId clipId)
        {
            if (!TryToFindClip(clipId, out AudioLibrary audioLibrary, out AudioLibrary.AudioClipInfo clipInfo))
            {
                return null;
            }

            AsyncAudioSource asyncAudioSource = null;

            // If the theme is already current, nothing new starts and null is returned, the same
            // result as a clip that was not found. Example: after PlayCityTheme, a second
            // PlayCityTheme returns null and leaves the existing source alone.
            if (clipId != CurrentMusicTheme)
            {
                asyncAudioSource = audioLibrary.Play(clipInfo.Key);
            }

            SetCurrentTheme(clipId);
            return asyncAudioSource;
        }

        public AsyncAudioSource Play(AudioId clipId, bool loop = false)
        {
            if (!TryToFindClip(clipId, out AudioLibrary audioLib, out var clipInfo))
            {
                return null;
            }

            var source = audioLib.Play(clipInfo.Key);
            if (source == null)
                return null;

            source.Settings.Loop = loop;

            // Only the first source per id is kept; a second Play of the same id before Stop
            // starts another sound that Stop will not reach.
            if (!_activeSources.ContainsKey(clipId))
                _activeSources.Add(clipId, source);

            return source;
        }

        public void Stop(AudioId id)
        {
            _activeSources.TryGetValue(id, out var source);
            if (source != null)
            {
                source.Stop(false);
            }

            _activeSources.Remove(id);
        }

        #region Private 

        private void FillLibsArray()
        {
            string libsPath = "AudioLibraries/";
            _allLibs = new List<AudioLibrary>();
            // Resources.Load returns null for a missing asset, and a null entry makes
            // TryToFindClip throw; the order here is also the search order.
            _allLibs.Add(Resources.Load<AudioLibrary>(libsPath + "Ambient"));
            _allLibs.Add(Resources.Load<AudioLibrary>(libsPath + "Build-starts"));
            _allLibs.Add(Resources.Load<AudioLibrary>(libsPath + "Kingdom"));
            _allLibs.Add(Resources.Load<AudioLibrary>(libsPath + "Notifications"));
            _allLibs.Add(Resources.Load<AudioLibrary>(libsPath + "Spinner"));
            _allLibs.Add(Resources.Load<AudioLibrary>(libsPath + "UI_Sounds"));
        }

        private bool TryToFindClip(AudioId clipId, out AudioLibrary resultLib, out AudioLibrary.AudioClipInfo resultClip)
        {
            bool bIsFound = false;
            // The outputs default to the first clip of the first library so they are set even when
            // nothing matches; this needs that library to exist and hold at least one clip.
            resultLib = _allLibs[0];
            resultClip = resultLib.Clips[0];

            foreach (var audioLibrary in _allLibs)
            {
                var clips = audioLibrary.Clips;
                foreach (var clip in clips)
                {
                    // There is no break, so when several entries share the name the last one in
                    // library order wins.
                    if (clipId.ToString() == clip.Name)
                    {
                        resultLib = audioLibrary;
                        resultClip = clip;
                        bIsFound = true;
                    }
                }
            }

            return bIsFound;
        }

        private void SetCurrentTheme(AudioId clipId)
        {
            // Only the three music themes are remembered, so other sounds played through PlayMain
            // never block a later identical request.
            if (CurrentMusicTheme != clipId && clipId.IsMusicTheme())
            {
                CurrentMusicTheme = clipId;
            }
        }

        #endregion
    }
}
