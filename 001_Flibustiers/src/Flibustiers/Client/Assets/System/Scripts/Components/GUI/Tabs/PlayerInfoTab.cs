/*
 * A UI tab that shows another player's profile: their identity, main, battle, troop and resource
 * statistics, and action buttons for alliance invites and blocking. ActivateCore reads the user id
 * from the activation data and requests the user's info over RPC. When the reply arrives it stores
 * the stats, fills the user widget and rebinds, so the bindable properties build their key/value
 * collections from those stats. Each pair reaches SetupStatInfo, which writes the localized key
 * and the value into a row widget. The blocked state is refreshed when the banned-users list
 * changes or after an unban is acknowledged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using I2.Loc;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class PlayerInfoTab : ATab
    {
        [SerializeField]
        private UserInfoWidget _userInfoWidget;

        /// <summary>
        /// Names of the two values that SetupStatInfo writes into each stat row widget: the
        /// localized stat name and the stat value.
        /// </summary>
        [SerializeField]
        private string _nameKey;
        [SerializeField]
        private string _valueKey;
        #region Bindable properties
        [Bindable]
        public Binding.Collection MainStats => GetMainStats();
        [Bindable]
        public Binding.Collection BattleStats => GetBattleStats();
        [Bindable]
        public Binding.Collection TroopStats => GetTroopsStats();
        [Bindable]
        public Binding.Collection ResourcesStats => GetResourcesStats();
        /// <summary>
        /// This property needs three conditions. The viewer may add users to an alliance, the
        /// target is not already in the viewer's alliance, and both players share a native kingdom.
        /// It reads _userStats, so it only works once stats are loaded.
        /// </summary>
        [Bindable]
        public bool ShowInviteToAllianceButton => Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.AddUser) && !Game.State.AlliancesManager.IsMyAlliance(_userStats.UserInfo.AllianceInfo) && _userStats.UserInfo.NativeKingdomId == Game.State.StartUserInfo.NativeKingdomId;

        /// <summary>
        /// The action buttons are hidden when the tab shows the viewer's own profile.
        /// </summary>
        [Bindable]
        public bool ShowBottomButtons => !StartUserInfo.UserId.Equals(_userId);

        /// <summary>
        /// A null id gives false without asking the contacts manager.
        /// </summary>
        [Bindable]
        public bool IsUserBanned => _userId != null && Game.State.MailContactsManager.IsUserBanned(_userId);

        #endregion

        private UserStats _userStats;
        private UserId _userId;

        public void Open(UserId userId)
        {
            OpenWindow(userId);
        }

        /// <summary>
        /// Stats are fetched on the first activation, and on a later one while none are loaded
        /// (the first request is still under way or failed). Other activations just restore the
        /// window title from the stats already loaded.
        /// </summary>
        protected override void ActivateCore(object data)
        {
            // if it is not first time and the stats are here, do nothing else
            if (!IsFirstTimeOpened && _userStats != null)
            {
                // On a later activation with stats already loaded, no request is sent. Only the
                // window title is restored.
                ParentWindow.SetLocalizedTitle(_userStats.UserInfo.UserName);
                return;
            }

            IsFirstTimeOpened = false;

            Loading = true;

            // init
            _userStats = null;
            // Data that is not a UserId leaves _userId null.
            _userId = data as UserId;

            Rpc.GetUserInfoEx(_userId).Then(userInfo =>
            {
                // A missing user gets an incorrect-id error. An inactive user gets the away
                // message. In both cases the window closes first.
                if (userInfo.UserInfo == null || !userInfo.UserInfo.IsActive)
                {
                    ParentWindow.CloseSelf();
                    UI.Manager.ShowError(userInfo.UserInfo == null ? ScriptLocalization.ErrorMessages.IncorrectUserId : ScriptLocalization.LimboPlayerAway_Text);
                    return;
                }
                // save to history
                UI.Manager.SaveTabDataToHistory(userInfo);

                ParentWindow.SetLocalizedTitle(userInfo.UserInfo.UserName);
                // The stats are kept only if the reply's user id matches the id currently
                // requested. A reply to an earlier activation for another user therefore does not
                // overwrite the current one, and Loading stays on.
                if (userInfo.UserInfo.UserId.Equals(_userId))
                {
                    _userStats = userInfo;
                    _userInfoWidget.Init(_userStats.UserInfo);
                    Loading = false;
                }
                MakeBindReadyAndRebindAll();
            });
            // Each time the list of banned users changes, the blocked state is re-read. The
            // subscription is tied to the tab's Lifetime.
            Game.State.MailContactsManager.ListenBannedUsersListChanged(Lifetime, () =>
            {
                RaisePropertyChanged("IsUserBanned");
            });
        }

        /// <summary>
        /// This is called for each item of a stat collection. The data is a KeyValuePair whose key
        /// is a localization key and whose value is the text already formatted. Binding setup runs
        /// only when the row widget is new, and reused rows just get their values replaced.
        /// </summary>
        public void SetupStatInfo(GameObject gObj, object data, bool isNew)
        {
            var keyValue = (KeyValuePair<string, string>)data;
            var statInfoWidget = gObj.GetComponent<GenericBindableWidget>();
            statInfoWidget.SetValue(_nameKey, ScriptLocalization.Get(keyValue.Key));
            statInfoWidget.SetValue(_valueKey, keyValue.Value);
            if (isNew)
            {
                statInfoWidget.MakeBindReadyAndRebindAll();
            }
        }

        public void SendInviteToAlliance()
        {
            Rpc.InviteUser(_userId);
        }

        public void BlockPlayer()
        {
            UI.OpenPopup(PopupId.BanUserPopup, _userId);
        }

        public void UnBlockPlayer()
        {
            // After the server acknowledges the unban, the blocked flag is raised again so the
            // block/unblock buttons switch.
            Game.State.MailContactsManager.UnbanUser(_userId).Then(ack => RaisePropertyChanged("IsUserBanned"));
        }

        public void AddContact()
        {

        }

        #region Bindable property helpers

        private Binding.Collection GetMainStats()
        {
            // The last activity is the time from the stored login ticks to the current UTC time.
            // The total online time turns SecondsOnline into a TimeSpan, so 3600 becomes one hour.
            return new Binding.Collection(new Dictionary<string, string>
            {
                ["LastActivityTime"] = $"{(DateTime.UtcNow.Subtract(new DateTime(_userStats.UserInfo.LastLoginTimeUtcTicks))).ToTimeString(false)}",
                ["TotalTimeInGame"] =  $"{TimeSpan.FromSeconds(_userStats.SecondsOnline).ToTimeString(false)}",
                ["MaxInfuence"] =  $"{_userStats.Statistic.MaximalRegisteredInfluence.ToCommaString()}"
            });
        }

        private Binding.Collection GetBattleStats()
        {
            var dict = new Dictionary<string, string>();
            // The battle total adds attacks and defenses. For example, 12 attacks and 5 defenses
            // give 17.
            var all = _userStats.Statistic.TotalAttackStatistics.TotalAttacks + _userStats.Statistic.TotalDefenseStatistics.TotalDefenses;
            dict.Add("TotalBattlesStat", all.ToCommaString());
            dict.Add("AlStat_AttacksTotal", _userStats.Statistic.TotalAttackStatistics.TotalAttacks.ToCommaString());
            dict.Add("AlStat_AttacksSuccess", _userStats.Statistic.TotalAttackStatistics.SuccessfullAttacks.ToCommaString());
            dict.Add("AlStat_AttacksFailed", _userStats.Statistic.TotalAttackStatistics.FailedAttacks.ToCommaString());
            dict.Add("AlStat_DefensesTotal", _userStats.Statistic.TotalDefenseStatistics.TotalDefenses.ToCommaString());
            dict.Add("AlStat_DefensesSuccess", _userStats.Statistic.TotalDefenseStatistics.SuccessfullDefenses.ToCommaString());
            dict.Add("AlStat_DefensesFailed", _userStats.Statistic.TotalDefenseStatistics.FailedDefenses.ToCommaString());

            // Keys must be distinct, because Dictionary.Add throws on a duplicate.
            return new Binding.Collection(dict);
        }
        private Binding.Collection GetTroopsStats()
        {
            return new Binding.Collection(new Dictionary<string, string>
            {
                ["AlStat_ArmyBeastTrained"] =  $"{_userStats.Statistic.MilitaryStatistics.BeastsTrained.ToCommaString()}",
                ["AlStat_ArmyTroopsTrained"] =  $"{_userStats.Statistic.MilitaryStatistics.WarriorsTrained.ToCommaString()}",
                ["AlStat_ArmyHealed"] =  $"{_userStats.Statistic.MilitaryStatistics.WarriorsHealed.ToCommaString()}",
                ["AlStat_ArmyTroopsLost"] =  $"{_userStats.Statistic.MilitaryStatistics.TroopsLost.ToCommaString()}",
                ["AlStat_ArmyTroopsKilled"] =  $"{_userStats.Statistic.MilitaryStatistics.TroopsKilled.ToCommaString()}",
            });
        }
        private Binding.Collection GetResourcesStats()
        {
            var dict = new Dictionary<string, string>();
            // Each category sums Amount over every entry with that change type, using ulong
            // accumulators. A category with no entries shows 0.
            var statsByType = _userStats.Statistic.CompressedResourceStatistics.StatisticsByType;
            ulong produced = 0;
            statsByType.Where(t => t.ChangeType == ResourceChangeType.ProducedInResourceLocations).ForEach(r => produced += r.Amount);
            ulong producedInTown = 0;
            statsByType.Where(t => t.ChangeType == ResourceChangeType.ProducedInTown).ForEach(r => producedInTown += r.Amount);
            ulong stolen = 0;
            statsByType.Where(t => t.ChangeType == ResourceChangeType.StolenFromOtherPlayers).ForEach(r => stolen += r.Amount);

            dict.Add("ProducedResourcesStat", produced.ToCommaString());
            dict.Add("ProducedResourcesInTownStat", producedInTown.ToCommaString());
            dict.Add("StolenResourcesStat", stolen.ToCommaString());

            // Convoy figures are added only when the viewed player's alliance is the viewer's own.
            if (_userStats.UserInfo.AllianceInfo != null && _userStats.UserInfo.AllianceInfo.IsMyAlliance())
            {
                var convoysSent = _userStats.Statistic.CompressedResourceStatistics.TotalTradeConvoysSent;
                var convoysReseived = _userStats.Statistic.CompressedResourceStatistics.TotalTradeConvoysReceived;
                // Unlike the sums above, the convoy resource amounts take only the first entry of
                // each change type, and 0 when there is none.
                var convoyResReseived = _userStats.Statistic.CompressedResourceStatistics.StatisticsByType.FirstOrDefault(i => i.ChangeType == ResourceChangeType.ReceivedFromClansmen);
                var convoyResSend = _userStats.Statistic.CompressedResourceStatistics.StatisticsByType.FirstOrDefault(i => i.ChangeType == ResourceChangeType.SentToAllianceMates);
                var convoysResourcesSent = (convoyResSend == null ? 0 : convoyResSend.Amount);
                var convoysResourcesReceived = (convoyResReseived == null ? 0 : convoyResReseived.Amount);
                // The denominator is at least 1, so a player with 3 convoys sent and 0 received
                // gets 3 / 1 = 3 instead of a division by zero. A NaN result is then shown as 0.
                var convoysRatio = convoysSent / Mathf.Max(1, convoysReseived);
                convoysRatio = float.IsNaN(convoysRatio) ? 0 : convoysRatio;
                var convoysResRatio = convoysResourcesSent / Mathf.Max(1, convoysResourcesReceived);
                convoysResRatio = float.IsNaN(convoysResRatio) ? 0 : convoysResRatio;

                dict.Add("ConvoysSentStat", convoysSent.ToCommaString());
                dict.Add("ConvoysReseivedStat", convoysReseived.ToCommaString());
                // The ratio is written with at most two decimal places, and trailing zeros are
                // dropped.
                dict.Add("ConvoysCountRatioStat", $"{convoysRatio:0.##}");

                dict.Add("ConvoysResourcesSentStat", convoysResourcesSent.ToCommaString());
                dict.Add("ConvoysResourcesReseivedStat", convoysResourcesReceived.ToCommaString());
                dict.Add("ConvoysResourcesRatioStat", $"{convoysResRatio:0.##}");
            }

            return new Binding.Collection(dict);
        }

        #endregion
    }
}
