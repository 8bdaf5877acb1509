/*
 * Builds the push-notification settings screen. On activation the tab requests the player's
 * notification preferences over RPC and hands them to the notification manager. It then builds one
 * PushSettingsItem for each push kind whose category and preference kind game data can resolve,
 * keeping the first kind found for each category. Items are split by preference kind into critical
 * and usual collections for the UI. Each row's PushSettingsItemWidget reads and writes its
 * category flag through the manager's preferences. The tab binds night mode and the critical and
 * usual flags to the received preferences, and on deactivation stores them in the manager and
 * sends them to the server.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Binding;
using UnityEngine;

using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.PushNotifications;

using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;


namespace Flibustiers.Client.Assets.Scripts.Components.GUI.Tabs
{
    /// <summary>
    /// Wraps one push kind with the category and preference kind looked up in game data. Title,
    /// Description and Checked all use the category, so kinds that share a category show the same
    /// text and toggle.
    /// </summary>
    public class PushSettingsItem
    {
        private PushNotificationKind _kind;
		private NotificationCategoryKind _categotyKind;
        /// <summary>
        /// Stays Usual if either lookup fails, but such an item is left not inited and the tab
        /// skips it.
        /// </summary>
        private NotificationPreferenceKind _preferenceKind = NotificationPreferenceKind.Usual;
        public PushSettingsItem(PushNotificationKind kind)
        {
            _kind = kind;

            int categoryKind;
            // Game data returns raw ints, which are cast to the enums. A failed category lookup
            // returns before the preference lookup, leaving Inited false.
            if (Game.Data.TryGetPushNotificationCategoryKind(_kind, out categoryKind))
            {
                _categotyKind = (NotificationCategoryKind)categoryKind;
            }
            else
            {
                Inited = false;
                return;
            }

            int preferenceKind;
            if (Game.Data.TryGetPushNotificationPreferenceKind(_kind, out preferenceKind))
            {
                _preferenceKind = (NotificationPreferenceKind)preferenceKind;
            }
            else
            {
                Inited = false;
                return;
            }

            Inited = true;
        }

        public PushNotificationKind PushKind { get { return _kind; } }
        public NotificationCategoryKind PushCategory { get { return _categotyKind; } }
        public NotificationPreferenceKind PushPreference { get { return _preferenceKind; } }

        public string Title { 
            get {
                // The enum member's name is formatted into the key, so a category member X gives
                // the localization key PushTypeX_Title.
                string titleKey = String.Format("PushType{0}_Title", _categotyKind);
                return I2.Loc.ScriptLocalization.Get(titleKey);
            }
        }
        public string Description { 
            get {
                string descriptionKey = String.Format("PushType{0}_Desc", _categotyKind);
                return I2.Loc.ScriptLocalization.Get(descriptionKey);
            }
        }

        public bool Inited
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds no state of its own: each read and write goes to the category flag of whatever
        /// preferences object the notification manager holds at that moment.
        /// </summary>
        public bool Checked {
			get {
				return Game.State.NotificationManager.NotificationPreferences.HasCategory(_categotyKind);
			}
			set {
                Game.State.NotificationManager.NotificationPreferences.SetCategory(_categotyKind, value);
			}
		}
    }

    /// <summary>
    /// Each bindable property dereferences _item, so Init must run before the widget is bound.
    /// </summary>
    public class PushSettingsItemWidget : APropertyBindableBehaviour
    {
        private PushSettingsItem _item;

        [Bindable]
        private string Title { get { return _item.Title; } }

        [Bindable]
        private string Description { get { return _item.Description; } }

        [Bindable]
        private bool Checked {
			get {
				return _item.Checked;
			}
			set {
				_item.Checked = value;
			}
        }
        
        /// <summary>
        /// Stores the item first and then rebinds, so the row shows this item's title, description
        /// and checked state.
        /// </summary>
        public void Init(PushSettingsItem item)
		{
            _item = item;
			MakeBindReadyAndRebindAll();
		}
    }

    public class PushSettingsTab : ATab
    {
        private NotificationPreferences _preferences;

        /// <summary>
        /// Replaced on every activation by InitPushData. Until the RPC reply arrives it is empty,
        /// so both collections are empty.
        /// </summary>
        private List<PushSettingsItem> _items = new List<PushSettingsItem>();

        /// <summary>
        /// Not reset on activation, so the tab chosen last is still selected when the screen
        /// reopens.
        /// </summary>
        private NotificationPreferenceKind _currentTab = NotificationPreferenceKind.Critical;

        private bool _critical;
        private bool _usual;

        /// <summary>
        /// Returns true during a tutorial, whatever the device setting. Otherwise it returns true
        /// when PushNotificationsManager reports push as not enabled in settings.
        /// </summary>
        [Bindable]
        public bool IsPushDisabled
        { get { return Game.TutorialManager.TutorialInProgress ? true : !PushNotificationsManager.Instance.IsPushEnableInSettings(); } }

        /// <summary>
        /// Exposed as Enum, with ReturnType giving the binding layer the concrete enum type.
        /// </summary>
        [Bindable (ReturnType = typeof(NotificationPreferenceKind))]
        private Enum CurrentTab { get { return _currentTab; } }

        /// <summary>
        /// Filters _items again on every read into a new list. CriticalCollection therefore wraps a
        /// fresh snapshot each time it is read.
        /// </summary>
        private List<PushSettingsItem> CriticalPushes {
            get {
                return _items.Where(i => i.PushPreference == NotificationPreferenceKind.Critical).ToList();
            }
        }

        [Bindable]
        private Binding.Collection CriticalCollection
        {
            get
            {
                return new Binding.Collection(CriticalPushes);
            }
        }

        private List<PushSettingsItem> UsualPushes {
            get {
                return _items.Where(i => i.PushPreference == NotificationPreferenceKind.Usual).ToList();
            }
        }

        [Bindable]
        private Binding.Collection UsualCollection
        {
            get
            {
                return new Binding.Collection(UsualPushes);
            }
        }

        /// <summary>
        /// Inverted flag: NightMode true means notifications are not sent at night. This and the
        /// toggles below dereference _preferences, so they are only bound after the RPC reply.
        /// </summary>
        [Bindable]
        private bool NightMode {
            get { return !_preferences.SendAtNight; }
            set { _preferences.SendAtNight = !value; }
        }

        [Bindable]
        private bool CriticalToggle {
            get { return _preferences.HasFlag(NotificationPreferenceKind.Critical); }
            set
            {
                // Raises the change itself so the bound toggle refreshes after the flag is
                // written.
                _preferences.SetFlag(NotificationPreferenceKind.Critical, value);
                
                RaisePropertyChanged("CriticalToggle");
            }
        }

        [Bindable]
        private bool UsualToggle {
            get { return _preferences.HasFlag(NotificationPreferenceKind.Usual); }
            set
            {
                _preferences.SetFlag(NotificationPreferenceKind.Usual, value);
                RaisePropertyChanged("UsualToggle");
            }
        }
        
        /// <summary>
        /// All work happens in the reply callback. The manager is updated, items are built, and
        /// only then is binding made ready, so bindable getters never see a null _preferences.
        /// </summary>
        protected override void ActivateCore(object data)
		{
			Game.Rpc.GetNotificationPreferences(BelneVo.Flibustiers.Common.Api.Void.Instance).Then ((NotificationPreferences prefs) => {
				Game.State.NotificationManager.SetNotificationPreferences(prefs);
				_preferences = prefs;
                InitPushData();
                MakeBindReadyAndRebindAll();
			});
		}

        private void InitPushData()
        {
            // Keeps only the first kind in enum declaration order for each category. For example,
            // if kinds A and B both map to category C, only A's item is listed.
            _items = new List<PushSettingsItem>();
            foreach (PushNotificationKind notifKind in Enum.GetValues(typeof(PushNotificationKind)))
            {
                var item = new PushSettingsItem(notifKind);
                if (item.Inited && _items.All(i => i.PushCategory != item.PushCategory))
                {
                    _items.Add(item);
                }
            }

            _critical = CriticalPushes.Any(i => i.Checked);
            _usual = UsualPushes.Any(i => i.Checked);
        }

        /// <summary>
        /// Rebinds only when the selected tab actually changes.
        /// </summary>
        public void ActivateCriticalTab()
        {
            if (_currentTab != NotificationPreferenceKind.Critical)
            {
                _currentTab = NotificationPreferenceKind.Critical;
                RebindAll();
            }
        }

        public void ActivateUsualTab()
        {
            if (_currentTab != NotificationPreferenceKind.Usual)
            {
                _currentTab = NotificationPreferenceKind.Usual;
                RebindAll();
            }
        }
        
        /// <summary>
        /// Row setup callback for the bound list. data must be a PushSettingsItem or the cast
        /// throws, and gObj must carry a PushSettingsItemWidget.
        /// </summary>
        public void SetupPushSettingsWidget(GameObject gObj, object data, bool isNew)
        {
            var item = (PushSettingsItem)data;
            var widget = gObj.GetComponent<PushSettingsItemWidget>();
            widget.Init(item);
        }
        
        protected override void DeactivateCore()
		{
			// Null when the tab closes before the RPC reply arrives, in which case nothing is
			// stored or sent.
			if (_preferences == null)
				return;
			Game.State.NotificationManager.SetNotificationPreferences(_preferences);
			Game.Rpc.SetNotificationPreferences(Game.State.NotificationManager.NotificationPreferences);	
		}
    }
}
