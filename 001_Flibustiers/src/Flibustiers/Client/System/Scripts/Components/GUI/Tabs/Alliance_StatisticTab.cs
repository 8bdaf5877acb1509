/*
 * Fetches one alliance's statistics over RPC and lists them as title/value rows. ActivateCore
 * hides the row container, sets the title and sends the request. The response handler shows the
 * container, clears the old rows, rebuilds _statList and rebinds. The bindable _statistics exposes
 * that list, and SetupStatItem fills each spawned AllianceStatItem from one entry. Titles are keys
 * prefixed with "AlStat_", and counts are comma-formatted.
 */
using System;
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class Alliance_StatisticTab : AnItemsTab
    {
        /// <summary>
        /// One row: Title holds a key such as "AlStat_AskedHelps", Value holds the formatted value.
        /// </summary>
        private class StatElement
        {
            public string Title;
            public string Value;

            public StatElement(string title, string value)
            {
                Title = title;
                Value = value;
            }
        }

        [SerializeField] private AllianceStatItem StatItemPrefab;

        private AllianceInfo _allianceInfo;
        /// <summary>
        /// Reused across responses; StatToCollection clears it before refilling.
        /// </summary>
        private readonly List<StatElement> _statList = new List<StatElement>();


        [Bindable]
        private Collection _statistics
        {
            // Each read wraps the current list in a new Collection.
            get { return new Collection(_statList); }
        }

        public void Open(AllianceInfo allianceInfo)
        {
            OpenWindow(allianceInfo);
        }

        protected override void ActivateCore(object data)
        {
            _allianceInfo = (AllianceInfo)data;
            // Kept hidden until the response arrives, so rows from an earlier alliance are not
            // shown in the meantime.
            _itemsContainer.gameObject.SetActive(false);
            ParentWindow.SetLocalizedTitle(_allianceInfo.AllianceName);
            Game.Rpc.GetAllianceStatistic(_allianceInfo.AllianceId).Then(OnAllianceStatisticChanged);
        }

        private void OnAllianceStatisticChanged(MyAllianceStatistics allianceStatItemsList)
        {
            _itemsContainer.gameObject.SetActive(true);
            ClearContainer(_itemsContainer);
            StatToCollection(allianceStatItemsList);
            RebindAll();
        }

        public void SetupStatItem(GameObject gObj, object data, bool isNew)
        {
            // The cast assumes data is one of the StatElement entries from _statistics.
            var statEntry = (StatElement)data;

            var item = gObj.GetComponent<AllianceStatItem>();
            item.Init(statEntry.Title, statEntry.Value);
        }

        private void StatToCollection(MyAllianceStatistics stat)
        {
            // Row order is fixed by the sequence of Add calls below.
            _statList.Clear();

            _statList.Add(new StatElement("AlStat_AskedHelps", stat.HelpStatistics.AskedHelps.ToCommaString()));
            _statList.Add(new StatElement("AlStat_ProvidedHelps", stat.HelpStatistics.ProvidedHelps.ToCommaString()));
            // Provided helps divided by asked helps in float; 0/0 gives NaN, which is shown as 0.
            float ratioHelps = (float)stat.HelpStatistics.ProvidedHelps / stat.HelpStatistics.AskedHelps;
            ratioHelps = float.IsNaN(ratioHelps) ? 0 : ratioHelps;
            // At most two decimals with no trailing zeros: 1.5 prints "1.5", 2/3 prints "0.67",
            // 2.0 prints "2".
            _statList.Add(new StatElement("AlStat_RatioHelps", String.Format("{0:0.##}", ratioHelps)));

            // One row per convoy exchange entry, keyed by item id, e.g. Id 7 gives
            // "AlStat_7InConvoys", valued with the Received count.
            foreach (ResourceExchangeByKindStatistics exchange in stat.TradeConvoyStats.List)
            {
                _statList.Add(new StatElement($"AlStat_{exchange.ItemId.Id}InConvoys",
                    exchange.Received.ToCommaString()));
            }

            _statList.Add(new StatElement("AlStat_ReinforcementSent", stat.ReinforcementSent.ToCommaString()));

            // Kill, loss and battle counts come from the allies' reinforcement block.
            _statList.Add(new StatElement("AlStat_ReinforcementTroopsKilled",
                stat.AllianceMatesReinforcementStatistics.TroopsKilledByReinforcement.ToCommaString()));
            _statList.Add(new StatElement("AlStat_ReinforcementTroopsLost",
                stat.AllianceMatesReinforcementStatistics.TroopsLost.ToCommaString()));

            _statList.Add(new StatElement("AlStat_ReinforcementBattlesParticipatedIn",
                stat.AllianceMatesReinforcementStatistics.BattlesParticipatedIn.ToCommaString()));
            _statList.Add(new StatElement("AlStat_ReinforcementBattlesWon",
                stat.AllianceMatesReinforcementStatistics.BattlesWon.ToCommaString()));
            _statList.Add(new StatElement("AlStat_ReinforcementBattlesLost",
                stat.AllianceMatesReinforcementStatistics.BattlesLost.ToCommaString()));

            // Highest influence value recorded for the alliance.
            _statList.Add(new StatElement("AlStat_MaxInfluence",
                stat.MaximalRegisteredInfluence.ToCommaString()));
            // Attack and defense groups each list total, success and failure rows in that order.
            _statList.Add(new StatElement("AlStat_AttacksTotal",
                stat.TotalAttackStatistics.TotalAttacks.ToCommaString()));
            _statList.Add(new StatElement("AlStat_AttacksSuccess",
                stat.TotalAttackStatistics.SuccessfullAttacks.ToCommaString()));
            _statList.Add(new StatElement("AlStat_AttacksFailed",
                stat.TotalAttackStatistics.FailedAttacks.ToCommaString()));

            _statList.Add(new StatElement("AlStat_DefensesTotal",
                stat.TotalDefenseStatistics.TotalDefenses.ToCommaString()));
            _statList.Add(new StatElement("AlStat_DefensesSuccess",
                stat.TotalDefenseStatistics.SuccessfullDefenses.ToCommaString()));
            _statList.Add(new StatElement("AlStat_DefensesFailed",
                stat.TotalDefenseStatistics.FailedDefenses.ToCommaString()));

            // Same triple layout, taken from the resource deposit statistics.
            _statList.Add(new StatElement("AlStat_DepositAttacksTotal",
                stat.ResourceDepositAttackStatistics.TotalAttacks.ToCommaString()));
            _statList.Add(new StatElement("AlStat_DepositAttacksSuccess",
                stat.ResourceDepositAttackStatistics.SuccessfullAttacks.ToCommaString()));
            _statList.Add(new StatElement("AlStat_DepositAttacksFailed",
                stat.ResourceDepositAttackStatistics.FailedAttacks.ToCommaString()));

            _statList.Add(new StatElement("AlStat_DepositDefensesTotal",
                stat.ResourceDepositDefenseStatistics.TotalDefenses.ToCommaString()));
            _statList.Add(new StatElement("AlStat_DepositDefensesSuccess",
                stat.ResourceDepositDefenseStatistics.SuccessfullDefenses.ToCommaString()));
            _statList.Add(new StatElement("AlStat_DepositDefensesFailed",
                stat.ResourceDepositDefenseStatistics.FailedDefenses.ToCommaString()));

            // Espionage groups: attacking espionages first, then defending ones.
            _statList.Add(new StatElement("AlStat_SpyAttacksTotal",
                stat.TotalAttackingEspionages.TotalEspionages.ToCommaString()));
            _statList.Add(new StatElement("AlStat_SpyAttacksSuccess",
                stat.TotalAttackingEspionages.SuccessfullEspionages.ToCommaString()));
            _statList.Add(new StatElement("AlStat_SpyAttacksFailed",
                stat.TotalAttackingEspionages.FailedEspionages.ToCommaString()));

            _statList.Add(new StatElement("AlStat_SpyDefensesTotal",
                stat.TotalDefenseEspionages.TotalEspionages.ToCommaString()));
            _statList.Add(new StatElement("AlStat_SpyDefensesSuccess",
                stat.TotalDefenseEspionages.SuccessfullEspionages.ToCommaString()));
            _statList.Add(new StatElement("AlStat_SpyDefensesFailed",
                stat.TotalDefenseEspionages.FailedEspionages.ToCommaString()));

            // Army totals: kills, losses, warriors and beasts trained, and warriors healed.
            _statList.Add(new StatElement("AlStat_ArmyTroopsKilled", stat.TotalMilitaryStatistics.TroopsKilled.ToCommaString()));
            _statList.Add(new StatElement("AlStat_ArmyTroopsLost", stat.TotalMilitaryStatistics.TroopsLost.ToCommaString()));
            _statList.Add(new StatElement("AlStat_ArmyTroopsTrained", stat.TotalMilitaryStatistics.WarriorsTrained.ToCommaString()));
            _statList.Add(new StatElement("AlStat_ArmyBeastTrained", stat.TotalMilitaryStatistics.BeastsTrained.ToCommaString()));
            _statList.Add(new StatElement("AlStat_ArmyHealed", stat.TotalMilitaryStatistics.WarriorsHealed.ToCommaString()));

            // Joint attack blocks can be null; their three rows are then left out, so the row
            // count varies.
            if (stat.TotalJointAttackOffensiveStatistics != null)
            {
                _statList.Add(new StatElement("AlStat_JointAttackTotal",
                    stat.TotalJointAttackOffensiveStatistics.TotalAttacks.ToCommaString()));
                _statList.Add(new StatElement("AlStat_JointAttackSuccess",
                    stat.TotalJointAttackOffensiveStatistics.SuccessfullAttacks.ToCommaString()));
                _statList.Add(new StatElement("AlStat_JointAttackFailed",
                    stat.TotalJointAttackOffensiveStatistics.FailedAttacks.ToCommaString()));
            }
            // Same for the defensive joint block.
            if (stat.TotalJointAttackDefensiveStatistics != null)
            {
                _statList.Add(new StatElement("AlStat_JointDefensesTotal",
                    stat.TotalJointAttackDefensiveStatistics.TotalDefenses.ToCommaString()));
                _statList.Add(new StatElement("AlStat_JointDefensesSuccess",
                    stat.TotalJointAttackDefensiveStatistics.SuccessfullDefenses.ToCommaString()));
                _statList.Add(new StatElement("AlStat_JointDefensesFailed",
                    stat.TotalJointAttackDefensiveStatistics.FailedDefenses.ToCommaString()));
            }
        }
    }
}
