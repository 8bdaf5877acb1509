/*
 * Lets the player edit push notification preferences through bindable toggles that all read and
 * write one local preferences object and set a shared change flag. Open copies the preferences
 * cached in the notification manager before opening the window, so the properties have something
 * to read. ActivateCore then asks the server for its copy and, if nothing has been toggled yet,
 * stores it in the manager, adopts it locally and rebinds. DeactivateCore pushes any edits to the
 * manager and then to the server, and clears the flag.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Binding;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    
    public class PushNotificationsUIController : ATab
    {
        /// <summary>
        /// Set by every setter; it stops a late server reply from overwriting the user's edits and
        /// decides whether DeactivateCore saves anything.
        /// </summary>
        bool _hasChanges;
        NotificationPreferences preferences;

        [Bindable]
        public bool IsCriticalNotificationsOn
        {
            get { return preferences.HasFlag(BelneVo.Flibustiers.Common.PushNotifications.NotificationPreferenceKind.NeedAnswers); }
            set 
            { 
                preferences.SetFlag(BelneVo.Flibustiers.Common.PushNotifications.NotificationPreferenceKind.NeedAnswers,value);
                _hasChanges = true;
            }
        }

        [Bindable]
        public bool IsOtherNotificationsOn
        {
            get { return preferences.HasFlag(BelneVo.Flibustiers.Common.PushNotifications.NotificationPreferenceKind.Default); }
            set 
            { 
                preferences.SetFlag(BelneVo.Flibustiers.Common.PushNotifications.NotificationPreferenceKind.Default,value);
                _hasChanges = true;
            }
        }

        [Bindable]
        public bool IsNightModeOn
        {
            // Inverted mapping: night mode on means SendAtNight is false, so pushes are held back
            // at night.
            get { return !preferences.SendAtNight; }
            set 
            {
                preferences.SendAtNight = !value;
                _hasChanges = true;
            }
        }

        [Bindable]
        public bool IsPushEnable
        {
            get { return PushNotificationsManager.Instance.IsPushEnableInSettings(); }
        }

        #region ATab Implementation

        public override void Open ()
        {
            preferences = Game.State.NotificationManager.NotificationPreferences;
            base.OpenWindow();
        }

        protected override void ActivateCore (object data)
        {
            Game.Rpc.GetNotificationPreferences(Void.Instance).Then(prefs =>
            {
                // The RPC reply can arrive after the user has already flipped a toggle; in that
                // case the server values are dropped so the edits survive and get saved on
                // deactivation.
                if (_hasChanges)
                    return;
                Game.State.NotificationManager.SetNotificationPreferences(prefs);
                preferences = prefs;
                MakeBindReadyAndRebindAll();
            });
        }

        protected override void DeactivateCore ()
        {
            if(this._hasChanges)
            {
                // The manager is updated first, and the server is then sent the manager's copy, so
                // both end up holding the same preferences.
                Game.State.NotificationManager.SetNotificationPreferences(preferences);
                Game.Rpc.SetNotificationPreferences(Game.State.NotificationManager.NotificationPreferences);
                this._hasChanges = false;
            }
        }

        #endregion
    }
}
