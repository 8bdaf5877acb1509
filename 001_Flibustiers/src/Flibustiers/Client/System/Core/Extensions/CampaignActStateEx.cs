/*
 * Extension methods that turn a campaign act's state into what the client shows for it: an icon
 * sprite chosen by act kind, full and short task texts, button text looked up by localization key,
 * and a progress fraction. The act kind, read from the descriptor and cast to CampaignActKindEnum,
 * drives most choices through switch statements. The button's behaviour comes from the act's
 * active quests, and NeedInternalAction decides from the kind and the tutorial flag whether that
 * action is offered. Numeric helpers parse the string act and chapter ids.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static partial class CampaignActStateEx
    {
        public static AsyncSprite GetImage(this CampaignActState @this)
        {
            // Any kind not listed in the switch keeps this help icon; the explicit ca_help group
            // below only restates the default.
            string iconLink = "ca_help";
            switch ((CampaignActKindEnum)@this.Descriptor.ActKind)
            {
                case CampaignActKindEnum.ArmyRecruitment:
                case CampaignActKindEnum.BuyArmyPower:
                case CampaignActKindEnum.DonateArmy:
                case CampaignActKindEnum.StudyArmy:
                    iconLink = "ca_army";
                    break;
                case CampaignActKindEnum.AttackNpcCity:
                case CampaignActKindEnum.AttackNpcPort:
                case CampaignActKindEnum.AttackPlayerCity:
                case CampaignActKindEnum.SeizeNpcVillages:
                    iconLink = "ca_attack";
                    break;
                case CampaignActKindEnum.BuildObject:
                    iconLink = "ca_build";
                    break;
                case CampaignActKindEnum.CollectResourcesFromNpc:
                    iconLink = "ca_collect";
                    break;
                case CampaignActKindEnum.ArmyExtension:
                case CampaignActKindEnum.AttackTraders:
                case CampaignActKindEnum.CompleteQuests:
                case CampaignActKindEnum.ParticipateInProgram:
                    iconLink = "ca_help";
                    break;
                case CampaignActKindEnum.KillMonstersOnMap:
                case CampaignActKindEnum.DefeatMonsters:
                    iconLink = "ca_monster";
                    break;
                case CampaignActKindEnum.DeliverResearch:
                    iconLink = "ca_research";
                    break;
                case CampaignActKindEnum.DeliverGoods:
                case CampaignActKindEnum.DeliverGoodsTrader:
                case CampaignActKindEnum.CollectGoods:
                case CampaignActKindEnum.DonateResources:
                case CampaignActKindEnum.DonateResourcesNpc:
                    iconLink = "ca_resources";
                    break;
            }

            // The chosen key names an external sprite, and loading it is handed to IconPreloader,
            // which returns an AsyncSprite.
            return IconPreloader.LoadExternalSprite(iconLink);
        }

        public static string GetTask(this CampaignActState @this)
        {
            // For ChapterId "2" and act id "5" the key is Chapter2_Act5_Task.
            var key = $"Chapter{@this.ChapterId}_Act{@this.ActId.Id}_Task";
            var result = ScriptLocalization.Get(key);
            // Only these kinds get the goal put into the localized text's {0} placeholder. The
            // list differs from GetShortTask's: DonateResources is here and DeliverResearch is
            // there. Each list must match the placeholders in its own set of strings.
            switch ((CampaignActKindEnum)@this.Descriptor.ActKind)
            {
                case CampaignActKindEnum.DeliverGoods:
                case CampaignActKindEnum.DeliverGoodsTrader:
                case CampaignActKindEnum.ArmyRecruitment:
                case CampaignActKindEnum.AttackNpcCity:
                case CampaignActKindEnum.DefeatMonsters:
                case CampaignActKindEnum.CompleteQuests:
                case CampaignActKindEnum.DonateResources:
                case CampaignActKindEnum.DonateResourcesNpc:
                    return string.Format(result, @this.Goal);
            }

            // Kinds outside the list return the localized text as it is, so any placeholder in it
            // stays unfilled.
            return result;
        }
        
        public static string GetShortTask(this CampaignActState @this)
        {
            // Same key scheme as GetTask with a _Short suffix, for example
            // Chapter2_Act5_Task_Short.
            var key = $"Chapter{@this.ChapterId}_Act{@this.ActId.Id}_Task_Short";
            var result = ScriptLocalization.Get(key);
            switch ((CampaignActKindEnum)@this.Descriptor.ActKind)
            {
                case CampaignActKindEnum.DeliverGoods:
                case CampaignActKindEnum.DeliverGoodsTrader:
                case CampaignActKindEnum.ArmyRecruitment:
                case CampaignActKindEnum.AttackNpcCity:
                case CampaignActKindEnum.DefeatMonsters:
                case CampaignActKindEnum.DeliverResearch:
                case CampaignActKindEnum.CompleteQuests:
                case CampaignActKindEnum.DonateResourcesNpc:
                    return string.Format(result, @this.Goal);
            }

            return result;
        }

        public static string GetActionButtonText(this CampaignActState @this)
        {
            var kind = (CampaignActKindEnum)@this.Descriptor.ActKind;
            var postfix = "_ActionButtonText";
            // Adding the enum to a string uses the member's name, so BuildObject looks up
            // BuildObject_ActionButtonText. Every act of one kind shares this text.
            return ScriptLocalization.Get(kind + postfix);
        }

        /// <summary>
        /// The act's button does what the button of its first active quest with an action does; null when
        /// none of them has one.
        /// </summary>
        public static global::System.Action InternalAction(this CampaignActState @this)
        {
            foreach (var quest in @this.ActiveQuests)
            {
                var action = quest.InternalAction();
                if (action != null)
                {
                    return action;
                }
            }
            return null;
        }

        public static bool NeedInternalAction(this CampaignActState @this)
        {
            // If no active quest offers an action there is nothing to run, so the kind is not
            // checked.
            if (@this.InternalAction() == null)
            {
                return false;
            }

            // While the tutorial is on, these four kinds return the tutorial check at once. Other
            // kinds fall through to the general list below.
            if (Game.State.CampaignManager.IsTutorialEnabled())
            {
                switch ((CampaignActKindEnum)@this.Descriptor.ActKind)
                {
                    case CampaignActKindEnum.BuildObject:
                    case CampaignActKindEnum.DeliverResearch:
                    case CampaignActKindEnum.CollectResourcesFromNpc:
                    case CampaignActKindEnum.ArmyRecruitment:
                        return Game.State.CampaignManager.IsTutorialEnabled();
                }
            }
            
            // Kinds absent from this list, namely ArmyExtension, AttackTraders,
            // ParticipateInProgram, KillMonstersOnMap, CollectGoods and BuyArmyPower, get false
            // even when a quest offers an action.
            switch ((CampaignActKindEnum)@this.Descriptor.ActKind)
            {
                case CampaignActKindEnum.ArmyRecruitment:
                case CampaignActKindEnum.DeliverResearch:
                case CampaignActKindEnum.AttackNpcPort:
                case CampaignActKindEnum.AttackNpcCity:
                case CampaignActKindEnum.AttackPlayerCity:
                case CampaignActKindEnum.DeliverGoods:
                case CampaignActKindEnum.BuildObject:
                case CampaignActKindEnum.StudyArmy:
                case CampaignActKindEnum.CollectResourcesFromNpc:
                case CampaignActKindEnum.CompleteQuests:
                case CampaignActKindEnum.DefeatMonsters:
                case CampaignActKindEnum.DeliverGoodsTrader:
                case CampaignActKindEnum.DonateArmy:
                case CampaignActKindEnum.DonateResources:
                case CampaignActKindEnum.DonateResourcesNpc:
                case CampaignActKindEnum.SeizeNpcVillages:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Brings the player to the kingdom view. From the city it switches game state, and when
        /// already in the kingdom it only closes all open UI windows. In any other state it does
        /// nothing.
        /// </summary>
        private static void GoToKingdom()
        {
            if (Game.Manager.CurrentState == GameState.City)
            {
                Game.Manager.SwitchState(GameState.Kingdom);
            }
            else if(Game.Manager.CurrentState == GameState.Kingdom)
            {
                Game.UI.Manager.CloseAll();
            }
        }
        
        /// <summary>
        /// Mirror of GoToKingdom for the city view: it switches from kingdom to city, or closes all
        /// UI when already in the city.
        /// </summary>
        private static void GoToCity()
        {
            if (Game.Manager.CurrentState == GameState.Kingdom)
            {
                Game.Manager.SwitchState(GameState.City);
            }
            else if(Game.Manager.CurrentState == GameState.City)
            {
                Game.UI.Manager.CloseAll();
            }
        }
        
        public static int GetId(this CampaignActState @this)
        {
            int result = -1;
            // TryParse writes 0 to result when parsing fails, so a non-numeric id yields 0 rather
            // than the -1 set above.
            int.TryParse(@this.ActId.Id, out result);
            return result;
        }

        public static int GetChapterIndex(this CampaignActState @this)
        {
            int result = -1;
            int.TryParse(@this.ChapterId, out result);
            // Chapter ids are 1-based, so "3" gives index 2. An unparsable id becomes 0 and so
            // gives -1.
            return result - 1;
        }
        
        public static float GetProgress(this CampaignActState @this)
        {
            // The zero goal check prevents a division by zero. Zero points short-cuts to 0.
            if (@this.CurrentPoints == 0 || @this.Goal == 0)
            {
                return 0;
            }
            
            // For 30 points toward a goal of 120 this gives 0.25. It is not clamped, so points
            // above the goal give a value over 1.
            return (float)@this.CurrentPoints / @this.Goal;
        }
    }
}
