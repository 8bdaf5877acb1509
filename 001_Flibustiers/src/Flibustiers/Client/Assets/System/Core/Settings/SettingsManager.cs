/*
 * Keeps the client's user settings as properties loaded from and saved to PlayerPrefs, and lets
 * other code subscribe to changes. Construction seeds defaults that depend on the device's quality
 * level, then loads; a load failure is only logged, so the manager is still created. Three
 * signals, each bound to the manager's lifetime, cover general settings, interface language and
 * chat translation language. LoadSettings and SaveSettings fire the first, and SetLanguage and
 * SetTranslationLanguage each fire their own. The interface language lives in the I2 localization
 * manager rather than in PlayerPrefs, and the translation language is written to PlayerPrefs at
 * once rather than on SaveSettings.
 */
using Utils;
using Utils.Prefs;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Core.Settings
{
    public class SettingsManager
    {
        private const bool IS_RELEASE = true;

        private readonly Lifetime _lifetime;
        /// <summary>
        /// Fired after each LoadSettings and SaveSettings call, so listeners run once values have
        /// just been read or written.
        /// </summary>
        private readonly Signal _settingsListeners;
        private readonly Signal _languageListeners;
        private readonly Signal _translationLanguageListeners;

        public SettingsManager(Lifetime lifetime)
        {
            _lifetime = lifetime;

            // The signals must exist before LoadSettings runs below, because it fires
            // _settingsListeners.
            _settingsListeners = new Signal(_lifetime);
            _languageListeners = new Signal(_lifetime);
            _translationLanguageListeners = new Signal(_lifetime);

            InitializeDefaultShadowSettings();

            try
            {
                LoadSettings();
            }
            catch (global::System.Exception e)
            {
                // Construction still succeeds; properties keep whatever values they held when the
                // exception was thrown.
                Debug.LogException(e);
            }
        }

        #region Debug

        [PlayerPrefsValue(false)] public bool ShowDebugLoginWnd { get; set; }

        [PlayerPrefsValue(false)] public bool AudioMute { get; set; }

        #endregion

        #region Options

        [PlayerPrefsValue(true)] public bool IsMusicOn { get; set; }

        [PlayerPrefsValue(1.0f)]
        public float MusicVolume { get; set; }

        [PlayerPrefsValue(true)]
        public bool IsSoundOn { get; set; }

        [PlayerPrefsValue(1.0f)]
        public float SoundsVolume { get; set; }

        [PlayerPrefsValue(true)]
        public bool IsAnimationsOn { get; set; }

        [PlayerPrefsValue(true)]
        public bool IsWaterOn { get; set; }

        [PlayerPrefsValue(true)]
        public bool IsEffectsOn { get; set; }

        [PlayerPrefsValue(true)]
        public bool IsShadowsOn { get; set; }

        [PlayerPrefsValue(false)]
        public bool IsMapAutoHide { get; set; }

        public string ChatTranslationLanguage
        {
            // With nothing stored, this falls back to the current interface language's
            // LanguageKind name, so reading it depends on Language parsing successfully.
            get { return PlayerPrefs.GetString(nameof(ChatTranslationLanguage), Language.ToString()); }
            set { PlayerPrefs.SetString(nameof(ChatTranslationLanguage), value); }
        }

        public LanguageKind Language
        {
            get
            {
                string language = I2.Loc.LocalizationManager.CurrentLanguage;
                // Parsing ignores case; a CurrentLanguage name that matches no LanguageKind member
                // makes Enum.Parse throw ArgumentException.
                return (LanguageKind)global::System.Enum.Parse(typeof(LanguageKind), language, true);
            }
        }
        #endregion

        #region Notifications

        [PlayerPrefsValue(true)]
        public bool IsDailyQuestNotificationsOn { get; set; }

        [PlayerPrefsValue(true)]
        public bool IsBuildNotificationsOn { get; set; }

        [PlayerPrefsValue(true)]
        public bool IsResearchNotificationsOn { get; set; }

        [PlayerPrefsValue(true)]
        public bool IsDailyQuestRefreshNotificationsOn { get; set; }

        [PlayerPrefsValue(true)]
        public bool IsTrainNotificationsOn { get; set; }

        #endregion

        #region Map

        [PlayerPrefsValue(false)]
        public bool IsMapShowDebugLockCells { get; set; }

        #endregion

        #region Methods

        public void ListenSettingsChange(Lifetime lifetime, global::System.Action action)
        {
            // The subscription ends as soon as either this manager's lifetime or the caller's
            // ends.
            var actionLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            _settingsListeners.Subscribe(actionLifetime, action);
        }

        public void ListenLanguageChange(Lifetime lifetime, global::System.Action action)
        {
            var actionLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            _languageListeners.Subscribe(actionLifetime, action);
        }

        public void ListenTranslationLanguageChange(Lifetime lifetime, global::System.Action action)
        {
            // Only SetTranslationLanguage fires this signal; assigning ChatTranslationLanguage
            // directly notifies no one.
            var actionLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            _translationLanguageListeners.Subscribe(actionLifetime, action);
        }

        public void LoadSettings()
        {
            // Seeds device defaults first so they are already in PlayerPrefs when Fill reads them;
            // keys that already exist are left untouched, so choices the player saved are not
            // replaced.
            InitializeDefaultShadowSettings();

            PlayerPrefsUtils.Fill(this);
            _settingsListeners.Fire();
        }

        public void SaveSettings()
        {
            PlayerPrefsUtils.Save(this);

            // Listeners are notified only after the write, so they see the saved values.
            _settingsListeners.Fire();
        }

        public void SetLanguage(string newLanguage)
        {
            // Only the language signal fires here; settings listeners are not notified.
            I2.Loc.LocalizationManager.CurrentLanguage = newLanguage;

            _languageListeners.Fire();
        }

        public void SetTranslationLanguage(string newLanguage)
        {
            // The setter writes to PlayerPrefs immediately, independent of SaveSettings.
            ChatTranslationLanguage = newLanguage;

            _translationLanguageListeners.Fire();
        }

        /// <summary>
        /// Writes a value only for keys not yet stored, giving first-run defaults by device level.
        /// Example: on a Medium device with no saved keys, shadows and effects become false, while
        /// water and animations stay unset.
        /// </summary>
        private void InitializeDefaultShadowSettings()
        {
            var shadowsKeyName = PlayerPrefsUtils.GetKey(this, nameof(IsShadowsOn));
            var effectsKeyName = PlayerPrefsUtils.GetKey(this, nameof(IsEffectsOn));
            var waterKeyName = PlayerPrefsUtils.GetKey(this, nameof(IsWaterOn));
            var animationsKeyName = PlayerPrefsUtils.GetKey(this, nameof(IsAnimationsOn));

            // Device levels other than Low, Medium and High write nothing.
            switch (QualityManager.DeviceLevel)
            {
                case QualityLevel.Low:
                    {
                        if (!PlayerPrefs.HasKey(shadowsKeyName))
                        {
                            PlayerPrefsUtils.Set(shadowsKeyName, false);
                        }

                        if (!PlayerPrefs.HasKey(effectsKeyName))
                        {
                            PlayerPrefsUtils.Set(effectsKeyName, false);
                        }

                        if (!PlayerPrefs.HasKey(waterKeyName))
                        {
                            PlayerPrefsUtils.Set(waterKeyName, false);
                        }

                        if (!PlayerPrefs.HasKey(animationsKeyName))
                        {
                            PlayerPrefsUtils.Set(animationsKeyName, false);
                        }

                        break;
                    }
                case QualityLevel.Medium:
                    {
                        if (!PlayerPrefs.HasKey(shadowsKeyName))
                        {
                            PlayerPrefsUtils.Set(shadowsKeyName, false);
                        }

                        if (!PlayerPrefs.HasKey(effectsKeyName))
                        {
                            PlayerPrefsUtils.Set(effectsKeyName, false);
                        }

                        break;
                    }
                case QualityLevel.High:
                    {
                        if (!PlayerPrefs.HasKey(shadowsKeyName))
                        {
                            PlayerPrefsUtils.Set(shadowsKeyName, true);
                        }

                        break;
                    }
            }
        }

        #endregion
    }
}
