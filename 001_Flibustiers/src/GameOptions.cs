/*
 * Holds game-wide options in a ScriptableObject loaded from Resources on first access to Instance.
 * Refresh then loads the three volume values from PlayerPrefs and, in the editor only, the bundle
 * and character library paths. Each volume setter ignores changes smaller than Mathf.Epsilon,
 * otherwise stores the value, raises its event and writes all three volumes to PlayerPrefs. The
 * stored GUID prefixes the data hashed by ComputeSignature.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class GameOptions : ScriptableObject {

    public const string BunlesPathKey = "BundlesPath";
    public const string CharLibraryPartsKey = "CharLibrary";
    public const string SoundOptionKey = "SoundVolumeOption";
    public const string MusicOptionKey = "MusicVolumeOption";
    public const string AmbientOptionKey = "AmbientVolumeOption";

    private const float DefaultSoundVolume = 1f;
    private const float DefaultMusicVolume = 1f;
    private const float DefaultAmbientVolume = 1f;

    private static GameOptions _instance;

    [SerializeField] private string _gameName = "MyGame";

    [SerializeField] private string _gameGUID;

    [SerializeField] private string _language = "en";

    /// <summary>
    /// Volumes are not serialized with the asset; their values come from PlayerPrefs through
    /// LoadInGameOptions.
    /// </summary>
    private float _soundVolume = DefaultSoundVolume;
    private float _musicVolume = DefaultMusicVolume;
    private float _ambientVolume = DefaultAmbientVolume;

    public string GameName {
        get { return _gameName; }
        set { _gameName = value; }
    }

    public event Action<string> LanguageChanged;

    public void OnLanguageChanged() {
        var handler = LanguageChanged;
        if (handler != null) handler(_language);
    }

    public string Language {
        get {
            return _language;
        }
        // Setting the same language again raises no event.
        set {
            if (value == _language)
                return;

            _language = value;
            OnLanguageChanged();
        }
    }

    public string StaticGameGUID {
        get { return _gameGUID; }
    }

    public string BundlesPath { get; private set; }

    public string CharLibraryPath { get; private set; }

    public string SaveData { get; private set; }

    public TextAsset DefaultCharacterConfig;

    public event Action<float> SoundVolumeChanged;

    public void OnSoundVolumeChanged() {
        var handler = SoundVolumeChanged;
        if (handler != null) handler(_soundVolume);
    }

    public float SoundVolume {
        get {
            return _soundVolume;
        }
        set {
            // Compares with a tolerance so float noise does not fire events or writes; a real
            // change raises the event and persists all three volumes.
            if (Math.Abs(_soundVolume - value) < Mathf.Epsilon)
                return;

            _soundVolume = value;
            OnSoundVolumeChanged();

            SaveInGameOptions();
        }
    }

    public event Action<float> MusicVolumeChanged;

    public void OnMusicVolumeChanged() {
        var handler = MusicVolumeChanged;
        if (handler != null) handler(_musicVolume);
    }

    public float MusicVolume {
        get {
            return _musicVolume;
        }
        set {
            if (Math.Abs(_musicVolume - value) < Mathf.Epsilon)
                return;

            _musicVolume = value;
            OnMusicVolumeChanged();

            SaveInGameOptions();
        }
    }

    public event Action<float> AmbientVolumeChanged;

    public void OnAmbientVolumeChanged() {
        var handler = AmbientVolumeChanged;
        if (handler != null) handler(_ambientVolume);
    }

    public float AmbientVolume {
        get {
            return _ambientVolume;
        }
        set {
            if (Math.Abs(_ambientVolume - value) < Mathf.Epsilon)
                return;

            _ambientVolume = value;
            OnAmbientVolumeChanged();

            SaveInGameOptions();
        }
    }

    public enum Quality {
        Fastest = 0,
        Fast = 1,
        Simple = 2,
        Good = 3,
        Beautiful = 4,
        Fantastic = 5,
    }

    /// <summary>
    /// Loads the asset only while no instance is cached; if the asset is missing this returns null
    /// and tries again on the next read.
    /// </summary>
    public static GameOptions Instance {
        get {
            if (_instance == null) {
                _instance = Resources.Load("GameOptions") as GameOptions;
                if (_instance != null)
                    _instance.Refresh();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Path values are read only in the editor; in a player build BundlesPath and CharLibraryPath
    /// stay as they are.
    /// </summary>
    public void Refresh() {
        LoadInGameOptions();

        if (Application.isEditor) {
            if (PlayerPrefs.HasKey(BunlesPathKey)) {
                BundlesPath = PlayerPrefs.GetString(BunlesPathKey);
            }

            if (PlayerPrefs.HasKey(CharLibraryPartsKey)) {
                CharLibraryPath = PlayerPrefs.GetString(CharLibraryPartsKey);
            }
        }
    }

    public static string CreateNewGUID() {
        // Replaces the instance's GUID in memory and returns it, so later signatures use the new
        // value.
        return Instance._gameGUID = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Hashes the ASCII bytes of GUID plus data with MD5 and writes each of the 16 bytes as two
    /// uppercase hex digits, giving 32 characters. ASCII encoding turns non-ASCII characters into
    /// '?' before hashing.
    /// </summary>
    public static string ComputeSignature(string data) {
        MD5 md5 = MD5.Create();
        byte[] bytes = Encoding.ASCII.GetBytes(Instance.StaticGameGUID + data);
        byte[] hash = md5.ComputeHash(bytes);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++) {
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }

    public void SendScoreToServer(float score) {
        // The signature is computed over this exact string, which float.ToString formats with the
        // current culture, so the receiver must hash the same text.
        string scoreString = score.ToString();
        Application.ExternalCall("SendResult", scoreString, ComputeSignature(scoreString));
    }


    /// <summary>
    /// Values go through the property setters, so a stored value that differs from the current one
    /// raises its event and is written back; a stored 0.5 against a current 1 fires
    /// SoundVolumeChanged(0.5).
    /// </summary>
    private void LoadInGameOptions() {
        var sound = PlayerPrefs.HasKey(SoundOptionKey) ? PlayerPrefs.GetFloat(SoundOptionKey) : DefaultSoundVolume;
        var music = PlayerPrefs.HasKey(MusicOptionKey) ? PlayerPrefs.GetFloat(MusicOptionKey) : DefaultMusicVolume;
        var ambient = PlayerPrefs.HasKey(AmbientOptionKey) ? PlayerPrefs.GetFloat(AmbientOptionKey) : DefaultAmbientVolume;
        SoundVolume = sound;
        MusicVolume = music;
        AmbientVolume = ambient;
    }

    /// <summary>
    /// Only sets the keys; writing them to disk is left to PlayerPrefs.Save elsewhere.
    /// </summary>
    public void SaveInGameOptions() {
        PlayerPrefs.SetFloat(SoundOptionKey, SoundVolume);
        PlayerPrefs.SetFloat(MusicOptionKey, MusicVolume);
        PlayerPrefs.SetFloat(AmbientOptionKey, AmbientVolume);
    }

}
