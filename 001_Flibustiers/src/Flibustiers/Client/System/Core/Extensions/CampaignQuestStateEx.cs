/*
 * Extension methods that turn a campaign quest's descriptor into what the quest UI shows and does.
 * The quest kind is cast to CampaignQuestKindEnum, and its name is joined with suffixes such as
 * _Name, _Desc and _ActionButtonText to build I2 localization keys. Descriptor fields such as
 * goal, item id, building or unit kind fill the format placeholders. GetIcon builds cq_-prefixed
 * sprite names the same way. NeedInternalAction reports, by tutorial state, whether a kind has an
 * action, and InternalAction returns it as a delegate that opens windows, sends campaign RPCs or
 * switches between city and kingdom.
 */
using System;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.System.Core.Extensions
{
    public static class CampaignQuestStateEx
    {
        public static string GetTask(this CampaignQuestState @this)
        {
            // The enum name becomes part of every key below. A value with no enum member formats
            // as its number, so its key would begin with digits.
            var questId = (CampaignQuestKindEnum) @this.Descriptor.QuestKind;
            switch (questId)
            {
                case CampaignQuestKindEnum.HaveInInventoryAmount:
                    // The colored progress text is built first and passed as {0} of the per-item
                    // title. For example, CurrentPoints 3 and Goal 10 give
                    // "<color=#DFB961FF>(3/10)</color>", placed into the key
                    // HaveInInventoryAmount_<itemId>_Name.
                    var locColor = "<color=#DFB961FF>{0}</color>";
                    var count = string.Format(locColor, "(" + @this.CurrentPoints + "/" + @this.Goal + ")");
                    return string.Format(I2.Loc.ScriptLocalization.Get(string.Format("{0}_{1}_Name", questId, @this.Descriptor.InventoryItemId.Id)), count);
                case CampaignQuestKindEnum.HaveInInventory:
                case CampaignQuestKindEnum.Skirmish:
                    // These two kinds share a per-item key with no format arguments, so each item
                    // id needs its own entry.
                    return I2.Loc.ScriptLocalization.Get(string.Format("{0}_{1}_Name", questId, @this.Descriptor.InventoryItemId.Id));
                case CampaignQuestKindEnum.DefeatCombatUnitAmount:
                {
                    // The unit name comes from a lowercase "_name" key for the unit kind and
                    // becomes {0} of the quest-kind title.
                    var kind = (CombatUnitKind) @this.Descriptor.CombatUnitKind;
                    var unitName = I2.Loc.ScriptLocalization.Get(kind.ToString() + "_name");
                    return string.Format(I2.Loc.ScriptLocalization.Get(string.Format("{0}_Name", questId)), unitName);
                }
                case CampaignQuestKindEnum.InspiredWarrior:
                case CampaignQuestKindEnum.InspiredScout:
                case CampaignQuestKindEnum.InspiredSorcerer:
                case CampaignQuestKindEnum.InspiredGuidon:
                case CampaignQuestKindEnum.UpgradeBarracks:
                case CampaignQuestKindEnum.HellGetInformationQuest:
                case CampaignQuestKindEnum.UpdateFirstMovement:
                case CampaignQuestKindEnum.UpdateSecondMovement:
                    // These kinds use a fixed title with no arguments.
                    return I2.Loc.ScriptLocalization.Get($"{questId}_Name");
                case CampaignQuestKindEnum.HelpUpgradeBuilding:
                case CampaignQuestKindEnum.SendHero:
                case CampaignQuestKindEnum.BuyPackWeekly:
                case CampaignQuestKindEnum.BuyPackDaily:
                    // Goal is passed raw here, not through ToCommaString as in other cases.
                    return string.Format(I2.Loc.ScriptLocalization.Get(string.Format("{0}_Name", questId)), @this.Descriptor.Goal);
                case CampaignQuestKindEnum.ResourceByProductionBuilding:
                    // The quest target plus "_1" is wrapped in an InventoryItem only to look up
                    // its localized name, which fills {0}.
                    var itemName = InventoryItemEx.GetLocalizedName(new InventoryItem(@this.Descriptor.QuestTarget + "_1"));
                    return string.Format(I2.Loc.ScriptLocalization.Get(string.Format("{0}_Name", questId)), itemName);
                case CampaignQuestKindEnum.TrainAnyHero:
                    // The key comes from the descriptor's OptionalLocalization rather than the
                    // quest kind, so different hero quests can show different titles.
                    return I2.Loc.ScriptLocalization.Get(@this.Descriptor.OptionalLocalization + "_Name");
                case CampaignQuestKindEnum.UpgradeSpecificBuilding:
                    // {0} is the localized building type and {1} the required building level.
                    // GetDetailedTask orders these arguments differently.
                    return string.Format(I2.Loc.ScriptLocalization.Get(string.Format("{0}_Name", questId)), I2.Loc.ScriptLocalization.Get(@this.Descriptor.Building.BuildingType + "_Name"), @this.Descriptor.Building.Level);
                case CampaignQuestKindEnum.ResearchSpecificFamily:
                    // The research id is wrapped in an ItemId to get its localized name for {0}.
                    var itemNameLocalized = new ItemId(@this.Descriptor.Research.ResearchId).GetLocalizedName();
                    return string.Format(I2.Loc.ScriptLocalization.Get(string.Format("{0}_Name", questId)), itemNameLocalized);
                case CampaignQuestKindEnum.ResourcesByCollectionCraft:
                    return string.Format(I2.Loc.ScriptLocalization.Get(string.Format("{0}_{1}_Name", questId, @this.Descriptor.InventoryItemId.Id)), @this.Descriptor.Goal.ToCommaString());
            }

            // Any kind without a case above falls back to the plain kind title.
            return I2.Loc.ScriptLocalization.Get(string.Format("{0}_Name", questId));
        }

        public static string GetDetailedTask(this CampaignQuestState @this)
        {
            var questId = (CampaignQuestKindEnum) @this.Descriptor.QuestKind;
            switch (questId)
            {
                case CampaignQuestKindEnum.HaveInInventoryAmount:
                    // The description shows the goal, not current progress, unlike the title built
                    // by GetTask.
                    return string.Format(I2.Loc.ScriptLocalization.Get(string.Format("{0}_{1}_Desc", questId, @this.Descriptor.InventoryItemId.Id)), @this.Descriptor.Goal.ToCommaString());
                case CampaignQuestKindEnum.HaveInInventory:
                    return I2.Loc.ScriptLocalization.Get(string.Format("{0}_{1}_Desc", questId, @this.Descriptor.InventoryItemId.Id));
                case CampaignQuestKindEnum.Skirmish:
                    return string.Format(I2.Loc.ScriptLocalization.Get(string.Format("{0}_{1}_Desc", questId, @this.Descriptor.InventoryItemId.Id)), @this.Descriptor.Goal.ToCommaString());
                case CampaignQuestKindEnum.UpgradeSpecificBuilding:
                    // Placeholders here are {0} building name, {1} goal and {2} building level, so
                    // translations of this key must follow that order.
                    return string.Format(I2.Loc.ScriptLocalization.Get(questId + "_Desc"), I2.Loc.ScriptLocalization.Get(@this.Descriptor.Building.BuildingType + "_Name"), @this.Descriptor.Goal.ToCommaString(), @this.Descriptor.Building.Level);
                case CampaignQuestKindEnum.ResearchSpecificFamily:
                    var itemNameLocalized = new ItemId(@this.Descriptor.Research.ResearchId).GetLocalizedName();
                    // {0} is the research name and {1} the required research level.
                    return string.Format(I2.Loc.ScriptLocalization.Get(questId + "_Desc"), itemNameLocalized, @this.Descriptor.Research.Level);
                case CampaignQuestKindEnum.ResourcesByCollectionCraft:
                    return string.Format(I2.Loc.ScriptLocalization.Get(string.Format("{0}_{1}_Desc", questId, @this.Descriptor.InventoryItemId.Id)), @this.Descriptor.Goal.ToCommaString());
                case CampaignQuestKindEnum.UpgradeBarracks:
                case CampaignQuestKindEnum.UpdateSecondMovement:
                case CampaignQuestKindEnum.NeedLocationForQuest:
                case CampaignQuestKindEnum.NeedLocationForGetQuest:
                    // These kinds format only the goal into {0}.
                    return string.Format(I2.Loc.ScriptLocalization.Get(questId + "_Desc"), @this.Descriptor.Goal.ToCommaString());
                case CampaignQuestKindEnum.DefeatCombatUnitAmount:
                case CampaignQuestKindEnum.InspiredWarrior:
                    // InspiredWarrior shares this path, so its description needs a unit kind even
                    // though its title in GetTask takes no arguments. The goal is {0} and the unit
                    // name {1}, the reverse of GetTask.
                    var kind = (CombatUnitKind) @this.Descriptor.CombatUnitKind;
                    var unitName = I2.Loc.ScriptLocalization.Get(kind.ToString() + "_name");
                    return string.Format(I2.Loc.ScriptLocalization.Get(questId + "_Desc"), @this.Descriptor.Goal.ToCommaString(), unitName);
                case CampaignQuestKindEnum.InspiredScout:
                case CampaignQuestKindEnum.InspiredSorcerer:
                case CampaignQuestKindEnum.InspiredGuidon:
                case CampaignQuestKindEnum.UpdateFirstMovement:
                case CampaignQuestKindEnum.HellGetInformationQuest:
                    // These kinds use a fixed description with no arguments.
                    return I2.Loc.ScriptLocalization.Get($"{questId}_Desc");
                case CampaignQuestKindEnum.HelpUpgradeBuilding:
                case CampaignQuestKindEnum.SendHero:
                case CampaignQuestKindEnum.BuyPackWeekly:
                case CampaignQuestKindEnum.BuyPackDaily:
                    // Goal is passed unformatted, as in GetTask.
                    return string.Format(I2.Loc.ScriptLocalization.Get(questId + "_Desc"), @this.Descriptor.Goal);
                case CampaignQuestKindEnum.TrainAnyHero:
                    // This key is driven by OptionalLocalization, matching the title case.
                    return I2.Loc.ScriptLocalization.Get(@this.Descriptor.OptionalLocalization + "_Desc");
                case CampaignQuestKindEnum.ResourceByProductionBuilding:
                    var itemName = InventoryItemEx.GetLocalizedName(new InventoryItem(@this.Descriptor.QuestTarget + "_1"));
                    return string.Format(I2.Loc.ScriptLocalization.Get(questId + "_Desc"), itemName);
                default:
                    // Kinds not listed, including unknown values, get the plain kind description.
                    return I2.Loc.ScriptLocalization.Get(string.Format("{0}_Desc", questId));
            }
        }

        public static string GetRewardText(this CampaignQuestState @this)
        {
            // The ProgressDelta value is wrapped in a color tag and a size-36 tag, with a trailing
            // space inside the size tag. It is then inserted as {0} of the shared
            // C_QuestReward_Text string.
            var locColor = "<color=#F1E2B4FF><size=36>{0} </size></color>";
            var coloredText = string.Format(locColor, @this.Descriptor.ProgressDelta.ToCommaString());
            return string.Format(I2.Loc.ScriptLocalization.Get("C_QuestReward_Text"), coloredText);
        }

        public static AsyncSprite GetIcon(this CampaignQuestState @this)
        {
            // Every icon name starts with this prefix, and the rest is picked per quest kind.
            var iconDict = "cq_";
            var kindid = (CampaignQuestKindEnum) @this.Descriptor.QuestKind;
            switch (kindid)
            {
                case CampaignQuestKindEnum.HaveInInventory:
                case CampaignQuestKindEnum.Skirmish:
                case CampaignQuestKindEnum.HaveInInventoryAmount:
                    // Inventory-based kinds use the item id, giving cq_<itemId>. Collection
                    // crafting below inserts "Spend_" before the id.
                    return IconPreloader.LoadExternalSprite(iconDict + @this.Descriptor.InventoryItemId.Id);
                case CampaignQuestKindEnum.ResourcesByCollectionCraft:
                    return IconPreloader.LoadExternalSprite(iconDict + "Spend_" + @this.Descriptor.InventoryItemId.Id);
                case CampaignQuestKindEnum.UpgradeSpecificBuilding:
                    return IconPreloader.LoadExternalSprite(iconDict + @this.Descriptor.Building.BuildingType);
                case CampaignQuestKindEnum.ResearchSpecificFamily:
                    // Every research quest shares one fixed icon name, whatever its research id.
                    return IconPreloader.LoadExternalSprite(iconDict + "q_optional_localization_3");
                case CampaignQuestKindEnum.DefeatCombatUnitAmount:
                case CampaignQuestKindEnum.InspiredWarrior:
                    // Concatenating the enum value appends its member name, giving cq_ followed by
                    // the unit kind name.
                    return IconPreloader.LoadExternalSprite(iconDict + (CombatUnitKind) @this.Descriptor.CombatUnitKind);
                case CampaignQuestKindEnum.TrainAnyHero:
                    return IconPreloader.LoadExternalSprite(iconDict + @this.Descriptor.OptionalLocalization);
                case CampaignQuestKindEnum.UpgradeBarracks:
                case CampaignQuestKindEnum.HellGetInformationQuest:
                case CampaignQuestKindEnum.InspiredScout:
                case CampaignQuestKindEnum.InspiredSorcerer:
                case CampaignQuestKindEnum.UpdateFirstMovement:
                case CampaignQuestKindEnum.InspiredGuidon:
                case CampaignQuestKindEnum.UpdateSecondMovement:
                    // These kinds use their own enum name passed through ToUnderscore.
                    return IconPreloader.LoadExternalSprite(iconDict + kindid.ToString().ToUnderscore());
            }
            // For other kinds, Descriptor.QuestKind's own ToString goes through ToUnderscore. If
            // that load returns null, the generic cq_army_bonus sprite is loaded instead.
            var asyncSprite = IconPreloader.LoadExternalSprite(iconDict + @this.Descriptor.QuestKind.ToString().ToUnderscore());
            return asyncSprite != null ? asyncSprite : IconPreloader.LoadExternalSprite($"{iconDict}army_bonus");
        }

        public static string GetActionButtonText(this CampaignQuestState @this)
        {
            var questId = (CampaignQuestKindEnum) @this.Descriptor.QuestKind;
            var quastSuffix = "_ActionButtonText";
            // string.Concat appends the enum member name, so every kind, known or not, reads the
            // key <KindName>_ActionButtonText.
            return I2.Loc.ScriptLocalization.Get(string.Concat(questId, quastSuffix));
        }

        public static bool NeedInternalAction(this CampaignQuestState @this)
        {
            var questId = (CampaignQuestKindEnum) @this.Descriptor.QuestKind;


            // The tutorial state is read on each call. During the tutorial only four kinds report
            // an action, so kinds such as ResearchSpecificFamily report none even though
            // InternalAction has a case for them.
            if (Game.State.CampaignManager.IsTutorialEnabled())
            {
                // Обучение
                switch (questId)
                {
                    case CampaignQuestKindEnum.DefeatCombatUnitAmount:
                        return true;
                    case CampaignQuestKindEnum.ResourcesByCollectionCraft:
                        return true;
                    case CampaignQuestKindEnum.UpgradeSpecificBuilding:
                        return true;
                    case CampaignQuestKindEnum.HellGetInformationQuest:
                        return true;
                }
            }
            else
            {
                // Outside the tutorial, a longer set of kinds reports an action. Any kind not
                // listed in either branch falls through to false.
                switch (questId)
                {
                    // Если обучение отключено или после
                    case CampaignQuestKindEnum.DefeatCombatUnitAmount:
                        return true;
                    case CampaignQuestKindEnum.CollectResourcePosition:
                        return true;
                    case CampaignQuestKindEnum.UpgradeSpecificBuilding:
                        return true;
                    case CampaignQuestKindEnum.ResearchSpecificFamily:
                        return true;
                    case CampaignQuestKindEnum.ResourceByProductionBuilding:
                        return true;
                    case CampaignQuestKindEnum.ResourcesByCollectionCraft:
                        return true;
                    case CampaignQuestKindEnum.AllianceCreate:
                        return true;
                    case CampaignQuestKindEnum.HelpUpgradeBuilding:
                        return true;
                    case CampaignQuestKindEnum.InspiredWarrior:
                        return true;
                    case CampaignQuestKindEnum.InspiredScout:
                        return true;
                    case CampaignQuestKindEnum.InspiredSorcerer:
                        return true;
                    case CampaignQuestKindEnum.InspiredGuidon:
                        return true;
                    case CampaignQuestKindEnum.SendHero:
                        return true;
                    case CampaignQuestKindEnum.VisitAnyTown:
                        return true;
                    case CampaignQuestKindEnum.Awake:
                        return true;
                    case CampaignQuestKindEnum.NeedResearchFamilyLevel:
                        return true;
                    case CampaignQuestKindEnum.UpgradeBarracks:
                        return true;
                    case CampaignQuestKindEnum.BuyPackWeekly:
                        return true;
                    case CampaignQuestKindEnum.BuyPackDaily:
                        return true;
                    case CampaignQuestKindEnum.HellGetInformationQuest:
                        return true;
                    case CampaignQuestKindEnum.ResearchSpecificGem:
                        return true;
                    case CampaignQuestKindEnum.DefeatCombatUnit:
                        return true;
                    case CampaignQuestKindEnum.LoadQuestionnaire:
                        return true;
                    case CampaignQuestKindEnum.NeedLocationForQuest:
                        return true;
                    case CampaignQuestKindEnum.NeedLocationForGetQuest:
                        return true;
                    case CampaignQuestKindEnum.HallGetReward:
                        return true;
                }
            }
            return false;
        }

        public static Action InternalAction(this CampaignQuestState @this)
        {
            var questId = (CampaignQuestKindEnum) @this.Descriptor.QuestKind;
            // One request with this quest's id is built up front and captured by every RPC
            // delegate below.
            var questIdr = new CampaignActOrQuestRequest() {QuestId = @this.QuestId};
            switch (questId)
            {
                case CampaignQuestKindEnum.DefeatCombatUnit:
                case CampaignQuestKindEnum.LoadQuestionnaire:
                case CampaignQuestKindEnum.Awake:
                case CampaignQuestKindEnum.NeedResearchFamilyLevel:
                case CampaignQuestKindEnum.BuyPackWeekly:
                case CampaignQuestKindEnum.BuyPackDaily:
                    // These unrelated kinds all open tab 0 of the AllianceHallList window when the
                    // action runs.
                    return () => { UI.GetTab(WindowId.AllianceHallList, 0).Open(); };
                case CampaignQuestKindEnum.ResearchSpecificGem:
                    // The recipe is looked up now, when InternalAction is called, and the captured
                    // descriptor is passed to the forge tab later.
                    var recipe = Data.GetCraftRecipeDescriptor(@this.Descriptor.QuestTarget);
                    return () => { UI.GetTab<Forge_CraftItemTab>(WindowId.CraftEquipmentItem, 0).Open(recipe); };
                case CampaignQuestKindEnum.InspiredScout:
                case CampaignQuestKindEnum.InspiredSorcerer:
                case CampaignQuestKindEnum.InspiredGuidon:
                case CampaignQuestKindEnum.ResourceByProductionBuilding:
                    // Opens tab 1 of the watchtower navigator filtered to invader locations.
                    return () => { UI.GetTab<Watchtower_NavigatorTab>(WindowId.Watchtower, 1).Open(ELocationType.Invader); };
                case CampaignQuestKindEnum.AllianceCreate:
                    // A method group is returned, so GetTab runs now and the delegate is bound to
                    // that tab instance. The same holds for the help-upgrade and barracks cases.
                    return UI.GetTab<Alliance_ListTab>(WindowId.AllianceCreate, 1).Open;
                case CampaignQuestKindEnum.HelpUpgradeBuilding:
                    return UI.Manager.GetTab(WindowId.AllianceHelpUpgrade, 0).Open;
                case CampaignQuestKindEnum.SendHero:
                case CampaignQuestKindEnum.VisitAnyTown:
                case CampaignQuestKindEnum.CollectResourcePosition:
                    // Same navigator tab as above, but filtered to towns.
                    return () => { UI.GetTab<Watchtower_NavigatorTab>(WindowId.Watchtower, 1).Open(ELocationType.Town); };
                case CampaignQuestKindEnum.ResearchSpecificFamily:
                    return () =>
                    {
                        // The tutorial is started only when the action runs. Its returned action,
                        // if any, is invoked at once.
                        var act = TutorialManager.StartCampaignQuestTutorial(@this);
                        if (act != null)
                            act.Invoke();
                    };
                case CampaignQuestKindEnum.NeedLocationForQuest:
                    return () =>
                    {
                        // Asks the server for the NPC location tied to this quest and opens it
                        // when the reply carries one. A null location does nothing.
                        Rpc.GetNpcLocationForQuest(questIdr).Then(
                            (result) =>
                            {
                                if (result.Location != null)
                                    result.Location.Open();
                            });
                    };
                case CampaignQuestKindEnum.NeedLocationForGetQuest:
                    return () =>
                    {
                        // Same request and handling as NeedLocationForQuest.
                        Rpc.GetNpcLocationForQuest(questIdr).Then(
                            (result) =>
                            {
                                if (result.Location != null)
                                    result.Location.Open();
                            });
                    };
                case CampaignQuestKindEnum.ResourcesByCollectionCraft:
                    return () =>
                    {
                        // Performs the quest's campaign action on the server. A false result shows
                        // an OK popup with the not-enough-resources message, and success needs no
                        // handling here.
                        Rpc.DoCampaignAction(questIdr).Then(result =>
                        {
                            if (!result.Result)
                            {
                                UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data() {Content = I2.Loc.ScriptLocalization.ErrorMessages.NotEnoughResources});
                            }
                        });
                    };
                case CampaignQuestKindEnum.HallGetReward:
                case CampaignQuestKindEnum.HellGetInformationQuest:
                    return () =>
                    {
                        Rpc.GetNpcLocationForQuest(questIdr).Then(
                            (result) =>
                            {
                                // A failed nested result sends the player to the kingdom view;
                                // otherwise the returned location is opened.
                                if (!result.Result.Result)
                                {
                                    GoToKingdom();
                                }
                                else
                                {
                                    result.Location.Open();
                                }
                            });
                    };
                case CampaignQuestKindEnum.UpgradeSpecificBuilding:
                {
                    // Tutorial state is checked when InternalAction is called, not when the
                    // delegate runs. During the tutorial the action goes to the city, notifies the
                    // tutorial, then closes all windows.
                    if (Game.State.CampaignManager.IsTutorialEnabled())
                    {
                        return () =>
                        {
                            GoToCity();
                            UI.Manager.NotifyOnTutorialAction(@this);
                            UI.Manager.CloseAll();
                        };
                    }
                    // Outside the tutorial, the tutorial manager's delegate is returned directly
                    // rather than wrapped.
                    return TutorialManager.StartCampaignQuestTutorial(@this);
                }
                case CampaignQuestKindEnum.DefeatCombatUnitAmount:
                case CampaignQuestKindEnum.InspiredWarrior:
                case CampaignQuestKindEnum.UpgradeBarracks:
                    // During the tutorial these kinds close all windows before notifying the
                    // tutorial, the reverse of the building case above.
                    if (Game.State.CampaignManager.IsTutorialEnabled())
                    {
                        return () =>
                        {
                            UI.Manager.CloseAll();
                            UI.Manager.NotifyOnTutorialAction(@this);
                        };
                    }
                    // Otherwise tab 1 of the BarracksWide window is opened.
                    return UI.Manager.GetTab(WindowId.BarracksWide, 1).Open;
            }

            // Kinds without a case give no action, so callers must handle null.
            return null;
        }

        private static void GoToKingdom()
        {
            // From the city the game switches to the kingdom. If already there, only windows are
            // closed. Any other state does nothing.
            if (Manager.CurrentState == GameState.City)
            {
                Manager.SwitchState(GameState.Kingdom);
            }
            else if (Manager.CurrentState == GameState.Kingdom)
            {
                UI.Manager.CloseAll();
            }
        }

        private static void GoToCity()
        {
            // Mirror of GoToKingdom: from the kingdom the game switches to the city, in the city
            // only windows are closed, and other states do nothing.
            if (Manager.CurrentState == GameState.Kingdom)
            {
                Manager.SwitchState(GameState.City);
            }
            else if (Manager.CurrentState == GameState.City)
            {
                UI.Manager.CloseAll();
            }
        }

        public static int GetId(this CampaignQuestState @this)
        {
            // Casts QuestId.Id to int.
            return (int) @this.QuestId.Id;
        }
    }
}
