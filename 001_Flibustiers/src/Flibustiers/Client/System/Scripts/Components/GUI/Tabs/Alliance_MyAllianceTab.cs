/*
 * Drives the tab for the player's own alliance: read-only properties marked Bindable query the
 * alliance and joint-attack managers, and button handlers open related tabs and popups. Open
 * stores the alliance and opens the window. ActivateCore then subscribes to alliance changes,
 * expulsion and joint-attack state for the tab's Lifetime, fills the info widget and title, and
 * binds. Later changes to this alliance refresh the cached info and rebind everything, while
 * joint-attack changes raise only the two counter properties. Leaving goes through one or two
 * confirmation popups chosen by chief status and member count, and the UI closes only when the
 * server acknowledgement reports success.
 */
using System;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class Alliance_MyAllianceTab : ATab
    {
        [SerializeField]
        private GenericAllianceInfoWidget _infoWidget;

        /// <summary>
        /// Set by Open and replaced in OnAllianceInfoChange; it must be set before an alliance
        /// change arrives, because that handler reads its AllianceId.
        /// </summary>
        private AllianceInfo _userAlliance;
        /// <summary>
        /// Toggled by OnDescriptionClick; it starts false, so the description stays hidden until
        /// the first click.
        /// </summary>
        private bool _descriptionIsVisible;

        [Bindable]
        private string AllianceDescription => _userAlliance.AllianceDescription;

        [Bindable]
        private bool CanSendMessageToMembers => Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.DesireToSendMessageToMembers);

        /// <summary>
        /// False whenever role 4 is among the start user's member roles.
        /// </summary>
        [Bindable]
        private bool CanJoinJointAttack => !StartUserInfo.AllianceMemberRoles.Contains(4);

        [Bindable]
        private bool ShowPunishedAllert => StartUserInfo.IsPunishedByAlliance();

        [Bindable]
        private bool DescriptionIsVisible => _descriptionIsVisible;

        /// <summary>
        /// Refreshed by the joint-attack listener in ActivateCore, so the badge updates without a
        /// full rebind.
        /// </summary>
        [Bindable]
        private bool ShowJointAttackNotifications => Game.State.JointAttackManager.JointAttackCount > 0;

        [Bindable]
        private string JointAttacksCount => Game.State.JointAttackManager.JointAttackCount.ToString();

        [Bindable]
        private bool CanViewIncomingRequests => Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.CanViewApplications);

        [Bindable]
        private bool CanViewOutcomingRequests =>  Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.CanViewApplications);

        /// <summary>
        /// No handler in this class raises these two properties individually; their values change
        /// on screen when the tab is rebound.
        /// </summary>
        [Bindable]
        private bool ShowIncomingRequestsNotifications => Game.State.AlliancesManager.InInvitesCount > 0;

        [Bindable]
        private string IncomingRequestsCount => Game.State.AlliancesManager.InInvitesCount.ToString();

        /// <summary>
        /// True when role 1 or role 6 is among the start user's member roles.
        /// </summary>
        [Bindable]
        private bool CanManageStore => StartUserInfo.AllianceMemberRoles.Contains(1) || StartUserInfo.AllianceMemberRoles.Contains(6);

        public void Open(AllianceInfo userAllianceInfo)
        {
            // Stored before OpenWindow, so the alliance is available once activation begins
            // receiving change events.
            _userAlliance = userAllianceInfo;
            OpenWindow(userAllianceInfo);
        }

        protected override void ActivateCore(object data)
        {
            // Each subscription in this method is passed Lifetime, and none is removed explicitly
            // in this class.
            Game.State.AlliancesManager.SubscribeAllianceInfoChanged(Lifetime, OnAllianceInfoChange);

            Game.State.AlliancesManager.SubscribeOnExpelFromAlliance(Lifetime, () =>
            {
                // Expulsion closes every UI window, not just this tab.
                UI.Manager.CloseAll();
            });

            // Reads the manager's current alliance rather than _userAlliance, so the widget and
            // title use the manager's latest info.
            _infoWidget.Initialize(Game.State.AlliancesManager.UserAllianceInfo, false, false);
            ParentWindow.SetLocalizedTitle(Game.State.AlliancesManager.UserAllianceInfo.AllianceName);

            // Runs after the widget and title are set and before the joint-attack listener is
            // attached.
            MakeBindReadyAndRebindAll();

            Game.State.JointAttackManager.ListernJointAttackStateChange(Lifetime, id =>
            {
                // Only the two joint-attack properties are raised, so the other bindings are left
                // untouched.
                RaisePropertyChanged(nameof(JointAttacksCount));
                RaisePropertyChanged(nameof(ShowJointAttackNotifications));
            });
        }

        private void OnAllianceInfoChange(AllianceId allianceId)
        {
            // Ids are compared by their Id values, and changes to other alliances are ignored.
            if (allianceId.Id == _userAlliance.AllianceId.Id)
            {
                _userAlliance = Game.State.AlliancesManager.UserAllianceInfo;
                _infoWidget.Initialize(_userAlliance, false, false);
                ParentWindow.SetLocalizedTitle(_userAlliance.AllianceName);
                // Rebinds everything because any bound value, such as the description or a
                // permission, may depend on the new info.
                RebindAll();
            }
        }

        public void OnDescriptionClick()
        {
            // Example: hidden at start, the first click shows the description and the second click
            // hides it.
            _descriptionIsVisible = !_descriptionIsVisible;
            RaisePropertyChanged(nameof(DescriptionIsVisible));
        }

        public void OpenAllianceStore()
        {
            UI.GetTab(WindowId.AllianceStore).Open();
        }

        public void OpenMessageWall()
        {
            UI.GetTab<Alliance_MessageWallTab>(WindowId.AllianceMessageWall).Open(_userAlliance);
        }

        public void OpenStatistic()
        {
            UI.GetTab<Alliance_StatisticTab>(WindowId.AllianceStatistics).Open(_userAlliance);
        }

        public void OpenAllianceMembersBattles()
        {
            UI.GetTab<Alliance_ClansmensBattlesTab>(WindowId.AllianceClansmensBattles).Open();
        }

        public void OpenMessageToMembers()
        {
            UI.OpenPopup(PopupId.AllianceMessageToMembers);
        }

        public void OpenHelpAllianceMembers()
        {
            UI.GetTab<Alliance_HelpUpgradeTab>(WindowId.AllianceHelpUpgrade).Open();
        }

        public void OpenOnslaughts()
        {
            UI.GetTab<ShrineOfWar_JointAttacksTab>(WindowId.JointAttackList).Open();
        }

        public void QuitAlliance()
        {
            // A chief with other members must hand over leadership first, and a lone chief
            // disbands instead. Other members only confirm that they are leaving.
            if (Game.State.AlliancesManager.IamChief)
            {
                if (Game.State.AlliancesManager.UserAllianceInfo.MembersCount > 1)
                {
                    UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
                    {
                        Content = I2.Loc.ScriptLocalization.Leader_Quit_Alliance_TransferPower,
                        AcceptEvent = () =>
                        {
                            // QuitAllianceConfirmed is passed as a callback, so the quit request
                            // is sent only when the transfer tab invokes it.
                            UI.GetTab<Alliance_TransferPowerTab>(WindowId.AllianceTransferPower).Open(QuitAllianceConfirmed);
                        },
                    });
                }
                else
                {
                    UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
                    {
                        Content = I2.Loc.ScriptLocalization.Leader_Disband_Alliance,
                        AcceptEvent = () =>
                        {
                            // Disbanding needs a second confirmation popup, nested in the first
                            // popup's accept handler.
                            UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
                            {
                                Content = I2.Loc.ScriptLocalization.Leader_Disband_Alliance_Confirm,
                                AcceptEvent = DisbandAllianceConfirmed,
                            });
                        },
                    });
                }
            }
            else
            {
                UI.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
                {
                    Content = I2.Loc.ScriptLocalization.Quit_Alliance_Confirm,
                    AcceptEvent = QuitAllianceConfirmed,
                });
            }
        }

        private void QuitAllianceConfirmed()
        {
            Game.State.AlliancesManager.QuitAlliance()
                .Then(OnCloseUI);
        }

        private void DisbandAllianceConfirmed()
        {
            Game.State.AlliancesManager.DisbandAlliance()
                .Then(OnCloseUI);
        }

        /// <summary>
        /// Shared completion handler for quit and disband. On a false Result nothing is closed and
        /// the tab stays open.
        /// </summary>
        private void OnCloseUI(BoolAck boolAck)
        {
            if (boolAck.Result)
            {
                UI.Manager.CloseAll();
            }
        }

        public override uint GetNotificationsCount()
        {
            // Sum of joint attacks and incoming invites, cast to uint; for example, 2 + 3 gives 5.
            return (uint) (Game.State.JointAttackManager.JointAttackCount + Game.State.AlliancesManager.InInvitesCount);
        }

        public void ViewIncomingRequests()
        {
            // Same invitations tab as ViewSentInvitations, opened with SubmissionType.In for
            // received requests instead of Out.
            UI.GetTab<Alliance_InvitationsTab>(WindowId.AllianceInvitations).Open(SubmissionType.In);
        }

        public void ViewSentInvitations()
        {
            UI.GetTab<Alliance_InvitationsTab>(WindowId.AllianceInvitations).Open(SubmissionType.Out);
        }
    }
}
