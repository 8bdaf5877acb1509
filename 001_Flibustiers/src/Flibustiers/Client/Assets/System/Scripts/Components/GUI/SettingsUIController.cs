/*
 * Settings tab whose bindable properties read and write the shared Game.Settings object, saving
 * after each accepted change. Two dropdowns pick the game language and the chat translation
 * language. On activation the tab caches the settings manager, rebinds all properties and then
 * fills the dropdowns, and deactivation saves once more. The dropdown callbacks turn the chosen id
 * back into a LanguageKind name, store it and refresh the parent window title.
 */
using System;
using I2.Loc;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using System.Linq;
using Flibustiers.Client.Assets.Scripts.Components.GUI;
using Flibustiers.Client.Assets.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Settings;
using Flibustiers.Client.Assets.System.Scripts;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class SettingsUIController : ATab
    {
        [SerializeField] private LanguageDropDown _gameLanguageDropDown;
        [SerializeField] private LanguageDropDown _translationLanguageDropDown;

        /// <summary>
        /// Cached in ActivateCore and used by DeactivateCore, so the tab must be activated before
        /// it is deactivated.
        /// </summary>
        private SettingsManager _settingsManager;

        [Binding.Bindable]
        public bool IsMusicOn
        {
            get => Game.Settings.IsMusicOn;
            set
            {
                // Saving only on a real change avoids a write each time the binding pushes the
                // current value back; the other toggles below follow the same pattern.
                if (Game.Settings.IsMusicOn != value)
                {
                    Game.Settings.IsMusicOn = value;
                    Game.Settings.SaveSettings();
                }
            }
        }
        
        [Binding.Bindable]
        public bool IsSoundOn
        {
            get => Game.Settings.IsSoundOn;
            set
            {
                if (Game.Settings.IsSoundOn != value)
                {
                    Game.Settings.IsSoundOn = value;
                    Game.Settings.SaveSettings();
                }
            }
        }
        
        [Binding.Bindable]
        public float MusicVolume
        {
            get => Game.Settings.MusicVolume;
            // Unlike the toggles, the volume setters save on every set, so a dragged slider saves
            // once for each value it reports.
            set
            {
                Game.Settings.MusicVolume = value;
                Game.Settings.SaveSettings();
            }
        }
        
        [Binding.Bindable]
        public float SoundVolume
        {
            get => Game.Settings.SoundsVolume;
            set
            {
                Game.Settings.SoundsVolume = value;
                // A click plays on each change, after the new volume has been assigned and before
                // saving.
                Game.Audio.Play(AudioId.Click);
                Game.Settings.SaveSettings();
            }
        }
        
        [Binding.Bindable]
        public bool IsAnimationsOn
        {
            get => Game.Settings.IsAnimationsOn;
            set
            {
                if (Game.Settings.IsAnimationsOn != value)
                {
                    Game.Settings.IsAnimationsOn = value;
                    Game.Settings.SaveSettings();
                }
            }
        }
        
        [Binding.Bindable]
        public bool IsWaterOn
        {
            get => Game.Settings.IsWaterOn;
            set
            {
                if (Game.Settings.IsWaterOn != value)
                {
                    Game.Settings.IsWaterOn = value;
                    Game.Settings.SaveSettings();
                }
            }
        }
        
        [Binding.Bindable]
        public bool IsEffectsOn
        {
            get => Game.Settings.IsEffectsOn;
            set
            {
                if (Game.Settings.IsEffectsOn != value)
                {
                    Game.Settings.IsEffectsOn = value;
                    Game.Settings.SaveSettings();
                }
            }
        }

        [Binding.Bindable]
        public bool IsShadowsOn
        {
            get => Game.Settings.IsShadowsOn;
            set
            {
                if (Game.Settings.IsShadowsOn != value)
                {
                    Game.Settings.IsShadowsOn = value;
                    Game.Settings.SaveSettings();
                }
            }
        }

        [Binding.Bindable]
        public bool IsMapAutoHide
        {
            get => Game.Settings.IsMapAutoHide;
            set
            {
                if (Game.Settings.IsMapAutoHide != value)
                {
                    Game.Settings.IsMapAutoHide = value;
                }
                // Here the save sits outside the change check, so every set writes the settings
                // even when the value is unchanged.
                Game.Settings.SaveSettings();
            }
        }

        [Binding.Bindable] public bool IsPCVersion => Game.IsPCVersion;
        
        /// <summary>
        /// Recomputed on each read, so a rebind after a language change picks up the new flag.
        /// </summary>
        [Binding.Bindable] public AsyncSprite LanguageFlag =>
            IconPreloader.LoadLanguageIcon(LocalizationManager.CurrentLanguage);

        [Binding.Bindable]
        public string Language => ScriptLocalization.Get(LocalizationManager.CurrentLanguage + "_Name");
        
        [Binding.Bindable] public AsyncSprite ChatLanguageFlag =>
            IconPreloader.LoadLanguageIcon(Game.Settings.ChatTranslationLanguage);

        [Binding.Bindable]
        public string ChatLanguage => ScriptLocalization.Get(Game.Settings.ChatTranslationLanguage + "_Name");
        
        protected override void ActivateCore(object data)
        {
            _settingsManager = Game.Settings;
            MakeBindReadyAndRebindAll();
            
            InitLanguageDropdowns();
        }
        
        protected override void DeactivateCore()
        {
            _settingsManager.SaveSettings();
        }

        public void ShowPushMessagesTab()
        {
            Game.UI.GetTab<PushSettingsTab>(WindowId.PushSettings).Open();
        }

        private void InitLanguageDropdowns()
        {
            _gameLanguageDropDown.Init(GetSupportedGameLanguages(),
                Game.Settings.Language,
                OnGameLanguageChange);

            // The game list holds only the languages the localization manager has, while the chat
            // list offers every LanguageKind value.
            var languages = (LanguageKind[]) Enum.GetValues(typeof(LanguageKind));
            // Enum.Parse throws unless the stored chat language is a LanguageKind name or number,
            // so the setting must hold one.
            var selctedChatLanguage = 
                (LanguageKind) Enum.Parse(typeof(LanguageKind), Game.Settings.ChatTranslationLanguage);
            _translationLanguageDropDown.Init(languages, selctedChatLanguage, OnTranslationLanguageChange);
        }

        private void OnGameLanguageChange(int id)
        {
            // The dropdown id is cast straight to LanguageKind, so ids must equal the enum's
            // underlying values.
            string languageString = ((LanguageKind)id).ToString();
            Game.Settings.SetLanguage(languageString);
            
            // Re-applying the localized title lets the window header follow a newly chosen
            // language.
            ParentWindow.SetLocalizedTitle(ScriptLocalization.SettingsTab);
        }
        
        private void OnTranslationLanguageChange(int id)
        {
            string languageString = ((LanguageKind)id).ToString();
            Game.Settings.SetTranslationLanguage(languageString);
            
            ParentWindow.SetLocalizedTitle(ScriptLocalization.SettingsTab);
        }

        private LanguageKind[] GetSupportedGameLanguages()
        {
            List<LanguageKind> supportedLanguages = new List<LanguageKind>();
            // Order follows the enum's declaration order; when no language is present the result
            // is an empty array.
            foreach (LanguageKind language in Enum.GetValues(typeof(LanguageKind)))
            {
                if (LocalizationManager.HasLanguage(language.ToString()))
                {
                    supportedLanguages.Add(language);
                }
            }

            return supportedLanguages.ToArray();
        }

    }
}
