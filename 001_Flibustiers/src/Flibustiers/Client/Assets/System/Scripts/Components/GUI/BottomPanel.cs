/*
 * Drives the bottom bar bindings: unread mail and report counts, alliance invites plus joint
 * attacks, barracks availability, the alliance banner and the current game state. Awake readies
 * the bindings, records the mail count and subscribes to manager change events for the game
 * lifetime. Each handler only raises change events for the properties it affects, so values are
 * recomputed from game state when read. Public methods switch between the city and kingdom views
 * and open tabs.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class BottomPanel : UIController
    {
        [SerializeField] private Image _wifi;
        private int _lastMailsCount = 0;

        /// <summary>
        /// The badge is the sum of unread reports and private messages; for example, 2 reports and
        /// 3 messages show 5.
        /// </summary>
        [Bindable]
        public bool ShowMailNotification => GetNewMailsCount() != 0;

        [Bindable]
        public string MailNotificationCount => GetNewMailsCount().ToString();

        [Bindable]
        public bool HaveBarracks => CanOpenBarracks();

        [Bindable]
        public bool HaveClan => true;

        [Bindable]
        public bool ShowAllianceNotification => GetAllianceNotificationsCount() != 0;

        [Bindable]
        public string AllianceNotificationCount => GetAllianceNotificationsCount().ToString();

        /// <summary>
        /// Any rank other than Newbie counts as being in an alliance.
        /// </summary>
        [Bindable]
        public bool UserInAllince => Game.State.StartUserInfo.Rank != AllianceMemberRank.Newbie;

        [Bindable]
        public AllianceBanner AllianceBanner => Game.State.AlliancesManager.UserAllianceInfo?.AllianceBanner;

        /// <summary>
        /// Treats a missing game manager as the city scene.
        /// </summary>
        [Bindable]
        private bool IsCityScene => Game.Manager == null || Game.Manager.CurrentState == GameState.City;

        /// <summary>
        /// Reports UserInit when there is no game manager.
        /// </summary>
        [Bindable(ReturnType = typeof(GameState))]
        private global::System.Enum CurrentState => Game.Manager == null ? GameState.UserInit : Game.Manager.CurrentState;

        public Image WifiImage => _wifi;

        private void Awake()
        {
            MakeBindReadyAndRebindAll();
            
            _lastMailsCount = GetNewMailsCount();

            var l = Game.Lifetime;
            Game.State.MailContactsManager.ListenPrivateMessageChanged(l, OnPrivateMessageChanged_UpdateNotifications);
            Game.State.MailContactsManager.ListenPrivateChatCahnged(l, OnPivateChatChanged_UpdateNotifications);
            Game.State.ReportsManager.ListenUnreadReportsChanged(l, OnReportChanged_UpdateNotifications);

            Game.State.City.ListenCityCellChange(l, OnCityCellChanged_RebindBarracks);

            // Unlike the state properties, this line uses Game.Manager without a null check, so
            // Awake needs the manager to exist.
            Game.Manager.ListenStateChanged(l, OnStateChanged_Rebind);

            Game.State.AlliancesManager.SubscribeAllianceInvitesChanged(l, UpdateAllianceNotifications);
            Game.State.AlliancesManager.SubscribeUserInvitesChanged(l, UpdateAllianceNotifications);
            Game.State.AlliancesManager.SubscribeUserAllianceChanged(l, UpdateAllianceBanner);
            // The expel event carries no argument, so the lambda calls the banner update with its
            // default null.
            Game.State.AlliancesManager.SubscribeOnExpelFromAlliance(l, () => UpdateAllianceBanner());
            
            // Joint attacks feed the alliance badge count, so any joint attack state change
            // refreshes it.
            Game.State.JointAttackManager.ListernJointAttackStateChange(l, id => UpdateAllianceNotifications());
        }

        private void OnCityCellChanged_RebindBarracks(CityCellId id, CityCell cell)
        {
            RaisePropertyChanged(nameof(HaveBarracks));
        }

        private void OnPrivateMessageChanged_UpdateNotifications(UserId sender, PrivateMailEntry mail)
        {
            UpdateMailsNotifications();
        }

        private void OnPivateChatChanged_UpdateNotifications(PrivateMailList chat)
        {
            UpdateMailsNotifications();
        }

        private void OnReportChanged_UpdateNotifications()
        {
            UpdateMailsNotifications();
        }

        private void UpdateAllianceNotifications()
        {
            RaisePropertyChanged(nameof(AllianceNotificationCount));
            RaisePropertyChanged(nameof(ShowAllianceNotification));
        }

        private void UpdateAllianceBanner(AllianceInfo allianceInfo = null)
        {
            RaisePropertyChanged(nameof(AllianceBanner));
            RaisePropertyChanged(nameof(UserInAllince));
        }

        private void UpdateMailsNotifications()
        {
            var newCount = GetNewMailsCount();
            _lastMailsCount = newCount;

            RaisePropertyChanged(nameof(ShowMailNotification));
            RaisePropertyChanged(nameof(MailNotificationCount));
        }

        public void SwitchState()
        {
            // City and KingdomsMap both lead to Kingdom, and Kingdom leads to City; any other
            // state is ignored.
            switch (Game.Manager.CurrentState)
            {
                case GameState.City:
                    Game.Manager.SwitchState(GameState.Kingdom);
                    break;
                case GameState.Kingdom:
                    Game.Manager.SwitchState(GameState.City);
                    break;
                case GameState.KingdomsMap:
                    Game.Manager.SwitchState(GameState.Kingdom);
                    break;
            }
        }

        private void OnStateChanged_Rebind()
        {
            // Raised by name, since no GlobeTexture property is declared in this class.
            RaisePropertyChanged("GlobeTexture");
            RaisePropertyChanged(nameof(IsCityScene));
            RaisePropertyChanged(nameof(CurrentState));
        }

        public void OpenItems()
        {
            Game.UI.GetTab<HeroStoreInventoryTab>(WindowId.ItemsStore).Open();
        }

        public void OpenMail()
        {
            Game.UI.GetTab(WindowId.Mail).Open();
        }

        public void OpenTroops()
        {
            Game.UI.GetTab(WindowId.Troops).Open();
        }

        public void OpenAlliance()
        {
            Game.State.AlliancesManager.OpenAllianceTab();
        }

        private bool CanOpenBarracks()
        {
            // Checks the highest-level barracks. A null cell id means there are no barracks, and a
            // building level of 0 also counts as unavailable.
            var barracksCellId = Game.State.City.GetCellIdOfMaxLevelBuilding(BuildingType.Barracks);
            if (barracksCellId != null)
            {
                var barracks = Game.State.City.GetCell(barracksCellId);
                return barracks.Building.Level > 0;
            }

            return false;
        }

        private int GetNewMailsCount()
        {
            // Each count is cast to int before the two are added.
            return (int) Game.State.ReportsManager.UnreadReportsTotal +
                   (int) Game.State.MailContactsManager.UnreadPrivateMessagesCount;
        }

        private int GetAllianceNotificationsCount()
        {
            // The alliance badge adds incoming invites and joint attacks; for example, 1 invite
            // and 2 attacks show 3.
            return Game.State.AlliancesManager.InInvitesCount + Game.State.JointAttackManager.JointAttackCount;
        }

        public void OpenMenu()
        {
            Game.UI.GetTab<MenuTab>(WindowId.MenuUIController).Open();
        }
    }
}
