/*
 * Builds one page of a citadel statistics window. Open stores which statistics category to show
 * and the player's statistics snapshot. ActivateCore then clears the item container, sets the
 * window title and dispatches on that category to one Fill method. Each Fill method reads live
 * state from Game.State and Game.Data, or reads the stored MyUserStatistics, and appends rows
 * through AddCategory, AddTitle3, AddItemValue, AddLocalizedItemValue and AddItem2Value. Those
 * helpers spawn prefab widgets into one container in call order, so call order is display order.
 * The knowledge and alliance-hall pages can turn on an empty-list marker, whose state the bindable
 * IsListEmpty property reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tab that renders a statistics page as a flat list of spawned rows: category headers, two-column
/// title/value rows and three-column table rows.
/// </summary>
public class Citadel_StatInfoTab : AnItemsTab {
    [SerializeField]
    #pragma warning disable 649
    private GenericBindableWidget _categoryPrefab;

    [SerializeField]
    private GenericBindableWidget _item2Prefab;

    [SerializeField]
    private GenericBindableWidget _item3Prefab;

    [SerializeField]
    private GenericBindableWidget _item3TitlePrefab;

    /// <summary>
    /// Shown only by the knowledge and alliance-hall pages, with _listIsEmptyText giving the
    /// message for that page.
    /// </summary>
    [SerializeField]
    private GameObject _listIsEmpty;

    [SerializeField]
    private Text _listIsEmptyText;
    #pragma warning restore 649

    /// <summary>
    /// _statType selects the Fill method. _myStatistics feeds the pages built from recorded
    /// counters (attack, defense, espionage, reinforcement, misc, resources aid, resources,
    /// influence); the other pages read Game.State directly.
    /// </summary>
    private CitadelStatisticsType _statType;
    private MyUserStatistics _myStatistics;

    /// <summary>
    /// Exposed to bindings as whether the empty marker object is active. It is true only if a Fill
    /// method turned the marker on since the last Open.
    /// </summary>
    [Binding.Bindable]
    private bool IsListEmpty {
        get {
            return _listIsEmpty.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Stores the page selection and statistics, then hides and blanks the empty marker before
    /// opening, so a marker left on by a previous page does not carry over. The Fill methods read
    /// both fields, so they must be set before the window opens.
    /// </summary>
    public void Open(CitadelStatisticsType statType, MyUserStatistics myStatistics) {
        _statType = statType;
        _myStatistics = myStatistics;
        _listIsEmpty.SetActive(false);
        _listIsEmptyText.text = string.Empty;
        OpenWindow();
    }

    protected override void ActivateCore(object data) {
        // The title key is the enum name plus "_Stat"; Food, for example, gives the key Food_Stat,
        // which is inserted into the localized Statistics_Title format.
        string title = string.Format(I2.Loc.ScriptLocalization.Statistics_Title, I2.Loc.ScriptLocalization.Get(_statType + "_Stat"));
        ParentWindow.SetLocalizedTitle(title);

        // Rows from an earlier activation are removed here; without this, reopening the tab would
        // append a second copy of every row.
        ClearContainer(_itemsContainer);

        // There is no default branch, so a statistics type not listed leaves the page with a title
        // and no rows.
        switch (_statType) {
            case CitadelStatisticsType.Food:
                FillFoodStatistics();
                break;

            case CitadelStatisticsType.Lumbert:
                FillLambertStatistics();
                break;

            case CitadelStatisticsType.Stone:
                FillStoneStatistics();
                break;

            case CitadelStatisticsType.Silver:
                FillSilverStatistics();
                break;

            case CitadelStatisticsType.Iron:
                FillIronStatistics();
                break;

            case CitadelStatisticsType.Hero:
                FillHeroStatistics();
                break;

            case CitadelStatisticsType.Attack:
                FillAttackStatistics();
                break;

            case CitadelStatisticsType.Defense:
                FillDefenseStatistics();
                break;

            case CitadelStatisticsType.Espionage:
                FillEspionageStatistics();
                break;

            case CitadelStatisticsType.Reinfocement:
                FillReinforcementStatistics();
                break;

            case CitadelStatisticsType.Misc:
                FillMiscStatistics();
                break;

            case CitadelStatisticsType.ResourcesAid:
                FillResourcesAid();
                break;

            case CitadelStatisticsType.Resources:
                FillResourcesStatistics();
                break;

            case CitadelStatisticsType.Knowledge:
                FillKnowledgeStatistics();
                break;

            case CitadelStatisticsType.AllianceHalls:
                FillAllianceHallsStatistics();
                break;

            case CitadelStatisticsType.Influence:
                FillInfluenceStatistics();
                break;

            case CitadelStatisticsType.Buildings:
                FillBuildingsStatistics();
                break;
        }

        // Binds the tab once all rows exist, so bound values such as IsListEmpty reflect the
        // finished page.
        MakeBindReadyAndRebindAll();
    }

    /// <summary>
    /// Food page: general figures, production bonuses, the farm table, then an upkeep table with
    /// one row per troop type.
    /// </summary>
    private void FillFoodStatistics() {
        AddCategory("General_Stat");
        long foodProductionPerHour = Game.State.BoostsBag.GetFoodProductionPerHour();
        // Consumption is the army upkeep reduced by the upkeep-reduction
        // percentage. The two rows below show it combined with production and on its own.
        long foodConsumptionPerHour = (long)Game.State.BoostsBag.DecreaseByPercent(Game.State.BoostsBag.GetCurrentValue(BoostKind.ArmyUpkeepValue), BoostKind.ArmyUpkeepReductionPercent);
        AddItemValue("FoodPerHourExludConsumption_Stat", foodProductionPerHour.ToCommaString());
        AddItemValue("FoodPerHourIncludConsumption_Stat", (foodProductionPerHour + foodConsumptionPerHour).ToCommaString());
        // The consumption row is prefixed with a minus sign and also sets the negative flag for
        // its value.
        AddItemValue("FoodPerHourConsumption_Stat", "-" + foodConsumptionPerHour.ToCommaString(), true);
        AddItemValue("YouHave_Stat", Game.State.Inventory.GetResource(ResourceType.Food).ToCommaString());
        // Capacity rows add up building levels; storehouse capacity is computed differently, in
        // GetStoreHouseCapacity.
        AddItemValue("Capacity_Farm_Stat", GetBuildingResourceCapacityByType(BuildingType.Farm).ToCommaString());
        AddItemValue("Capacity_StoreHouse_Stat", GetStoreHouseCapacity().ToCommaString());
        FillResourcesBoostsCategory(BoostKind.FoodProductionSpeedPercent);
        FillResourceBuildingCategory(BuildingType.Farm, BoostKind.FoodProductionByBuildingsPerHourValue);

        AddCategory("Upkeep_Stat");
        AddTitle3("WarriorsType_Stat", "HeadCount_Stat", "Consumption_Stat");

        // City and out-of-city troops are merged and grouped by unit type. A type with 100 troops
        // at home and 50 away therefore yields one row of 150.
        var army = new List<Troop>();
        army.AddRange(Game.State.UserArmy.CityArmy);
        army.AddRange(Game.State.UserArmy.OutOfCityArmy);
        var unitsSum = army.GroupBy(t => t.CombatUnitType).Select(t => new Troop {
            CombatUnitType = t.Key,
            Amount = t.Sum(g => g.Amount)
        });

        // Each row's consumption is the type's upkeep times its head count, reduced by the
        // upkeep-reduction percentage. It is shown with a minus sign and the negative flag on the
        // second value.
        foreach (Troop troop in unitsSum) {
            CombatUnitDescriptor ctype = Game.Data.GetDescriptorForCombatUnit(troop.CombatUnitType);
            ulong troopConsumption = Game.State.BoostsBag.DecreaseByPercent(ctype.Upkeep * troop.Amount, BoostKind.ArmyUpkeepReductionPercent);
            AddItem2Value(troop.CombatUnitType + "_name", troop.Amount.ToCommaString(), "-" + troopConsumption.ToCommaString(), false, true);
        }
    }

    /// <summary>
    /// The wood, stone, silver and iron pages share one layout: production per hour, stock,
    /// capacity of the producing building type, storehouse capacity, then the bonus and building
    /// sections.
    /// </summary>
    private void FillLambertStatistics() {
        AddCategory("General_Stat");
        AddItemValue("ProductionPerHour_Stat", Game.State.BoostsBag.GetWoodProductionPerHour().ToCommaString());
        AddItemValue("YouHave_Stat", Game.State.Inventory.GetResource(ResourceType.Wood).ToCommaString());
        AddItemValue("Capacity_Sawmill_Stat", GetBuildingResourceCapacityByType(BuildingType.Sawmill).ToCommaString());
        AddItemValue("Capacity_StoreHouse_Stat", GetStoreHouseCapacity().ToCommaString());
        FillResourcesBoostsCategory(BoostKind.WoodProductionSpeedPercent);
        FillResourceBuildingCategory(BuildingType.Sawmill, BoostKind.WoodProductionByBuildingsPerHourValue);
    }

    private void FillStoneStatistics() {
        AddCategory("General_Stat");
        AddItemValue("ProductionPerHour_Stat", Game.State.BoostsBag.GetStoneProductionPerHour().ToCommaString());
        AddItemValue("YouHave_Stat", Game.State.Inventory.GetResource(ResourceType.Stone).ToCommaString());
        AddItemValue("Capacity_Quarry_Stat", GetBuildingResourceCapacityByType(BuildingType.Quarry).ToCommaString());
        AddItemValue("Capacity_StoreHouse_Stat", GetStoreHouseCapacity().ToCommaString());
        FillResourcesBoostsCategory(BoostKind.StoneProductionSpeedPercent);
        FillResourceBuildingCategory(BuildingType.Quarry, BoostKind.StoneProductionByBuildingsPerHourValue);
    }

    private void FillSilverStatistics() {
        AddCategory("General_Stat");
        AddItemValue("ProductionPerHour_Stat", Game.State.BoostsBag.GetSilverProductionPerHour().ToCommaString());
        AddItemValue("YouHave_Stat", Game.State.Inventory.GetResource(ResourceType.Silver).ToCommaString());
        AddItemValue("Capacity_Villa_Stat", GetBuildingResourceCapacityByType(BuildingType.Villa).ToCommaString());
        AddItemValue("Capacity_StoreHouse_Stat", "0"); //no capacity boost for silver
        FillResourcesBoostsCategory(BoostKind.SilverProductionSpeedPercent);
        FillResourceBuildingCategory(BuildingType.Villa, BoostKind.SilverProductionByBuildingsPerHourValue);
    }

    private void FillIronStatistics() {
        AddCategory("General_Stat");
        AddItemValue("ProductionPerHour_Stat", Game.State.BoostsBag.GetIronProductionPerHour().ToCommaString());
        AddItemValue("YouHave_Stat", Game.State.Inventory.GetResource(ResourceType.Iron).ToCommaString());
        AddItemValue("Capacity_Mine_Stat", GetBuildingResourceCapacityByType(BuildingType.Mine).ToCommaString());
        AddItemValue("Capacity_StoreHouse_Stat", GetStoreHouseCapacity().ToCommaString());
        FillResourcesBoostsCategory(BoostKind.IronProductionSpeedPercent);
        FillResourceBuildingCategory(BuildingType.Mine, BoostKind.IronProductionByBuildingsPerHourValue);
    }

    /// <summary>
    /// Lists every active boost whose kind is either this resource's speed percentage or the
    /// all-resource ResourceProductionSpeedPercent. Each boost gets one row, labelled by the kind
    /// of provider that grants it.
    /// </summary>
    private void FillResourcesBoostsCategory(BoostKind resourceBoostKind) {
        List<BoostValueWithProvider> boosts = Game.State.BoostsBag.GetExtendedCurrentBoostSnapshot(true).Boosts.FindAll(b =>
                b.BoostWithProvider.BoostKind == resourceBoostKind || b.BoostWithProvider.BoostKind == BoostKind.ResourceProductionSpeedPercent);

        // With no matching boosts, not even the Bonuses header is added.
        if(boosts.Count == 0) return;

        AddCategory("Bonuses_Stat");

        foreach(BoostValueWithProvider providerBoost in boosts) {
            string provider = string.Empty;
            // Boost values are stored in tenths of a percent, so a value of 150 displays as +15%.
            string bonusText = string.Format("+{0}%", providerBoost.Value / 10.0f);

            switch((ProviderKind)providerBoost.BoostWithProvider.ProviderId.ProviderKind) {
                // The VIP label is built from the page's resource boost kind, not from the boost's
                // own kind.
                case ProviderKind.VipProvider:
                    provider = resourceBoostKind.GetLocalizedName();
                    provider = string.Format(I2.Loc.ScriptLocalization.VipBonus_Stat, provider);
                    break;

                case ProviderKind.ResearchProvider:
                    ResearchDescriptor researchsDescriptor = Game.Data.GetDescriptorForResearch(providerBoost.BoostWithProvider.ProviderId.ResearchId.Id);
                    provider = string.Format(I2.Loc.ScriptLocalization.ResearchBonus_Stat, researchsDescriptor.GetLocalizedName());
                    break;

                case ProviderKind.HeroTalentProvider:
                    HeroTalentDescriptor heroTalentsDescriptor = Game.Data.GetDescriptorForTalent(providerBoost.BoostWithProvider.ProviderId.TalentId);
                    provider = string.Format(I2.Loc.ScriptLocalization.TalentBonus_Stat, heroTalentsDescriptor.GetLocalizedName());
                    break;

                case ProviderKind.HeroEquipmentProvider:
                    // The equipment item is looked up by its unique id and named through its
                    // cropped item id.
                    EquipmentItem equipment = Game.State.Equipment.GetEx(providerBoost.BoostWithProvider.ProviderId.EquipmentItemUID);
                    ItemId itemId = new ItemId(equipment.CroppedId());
                    provider = string.Format(I2.Loc.ScriptLocalization.EquipmentBonus_Stat, itemId.GetLocalizedName());
                    break;

                // Set bonuses add their rows directly. The rows come from the first-level boosts
                // of every equipped set that match this resource, using each set boost's own
                // value. provider is then cleared so that the generic row below is not added as
                // well.
                case ProviderKind.SetProvider:
                    foreach(SetDescriptor set in Game.State.Inventory.GetEquippedSets()) {
                        foreach(SimpleBoostValue boost in set.Levels[0].ProvidedBoosts) {
                            // ResourceProductionSpeedPercent raises every resource, so it is listed under
                            // each resource alongside that resource's own boost kind.
                            if(boost.Kind != resourceBoostKind && boost.Kind != BoostKind.ResourceProductionSpeedPercent) continue;

                            itemId = new ItemId(set.CroppedId);
                            provider = string.Format(I2.Loc.ScriptLocalization.SetStat_Bonus, itemId.GetLocalizedName());
                            AddLocalizedItemValue(provider, string.Format("+{0}%", boost.Value / 10.0f));
                        }
                    }

                    provider = string.Empty;
                    break;

                // Boost cards are labelled by the boost's own kind.
                case ProviderKind.BoostCardProvider:
                    provider = string.Format(I2.Loc.ScriptLocalization.BoostBonus_Stat, providerBoost.BoostWithProvider.BoostKind.GetLocalizedName());
                    break;
            }

            // Provider kinds not handled above leave provider empty and add no row.
            if(!string.IsNullOrEmpty(provider)) {
                AddLocalizedItemValue(provider, bonusText);
            }
        }
    }

    /// <summary>
    /// Adds a table of every constructed building of the given type, showing its level and the
    /// per-hour production that level's descriptor grants for resourceBoostProduction. If none are
    /// built, it returns without adding a header.
    /// </summary>
    private void FillResourceBuildingCategory(BuildingType building, BoostKind resourceBoostProduction) {
        List<BuildingWithLevel> items = Game.State.City.GetConstructedBuildingsByType(building);

        if(items.Count == 0) return;

        AddCategory("Building_Stat");
        AddTitle3("Building_Stat", "Level_Hint", "Production_Stat");

        // Rows are listed highest level first; levels 2, 5 and 3 are shown as 5, 3, 2.
        items = items.OrderByDescending(level => level.Level).ToList();

        foreach (BuildingWithLevel item in items) {
            BuildingLevelDescriptor levelDescriptor = Game.Data.GetDescriptorForBuilding(building, item.Level);
            SimpleBoostValue boost = levelDescriptor.Boosts.Find(p => p.Kind == resourceBoostProduction);

            AddItem2Value(building + "_Name", item.Level.ToString(), boost.Value.ToCommaString());
        }
    }

    /// <summary>
    /// Sums the ResourceCapacity of each constructed building of this type at its current level,
    /// and returns zero when none exist. Two farms whose levels give 1,000 and 2,500 total 3,500.
    /// </summary>
    private ulong GetBuildingResourceCapacityByType(BuildingType buildingType) {
        ulong capacity = 0;

        List<BuildingWithLevel> buildings = Game.State.City.GetConstructedBuildingsByType(buildingType);

        foreach (BuildingWithLevel buildingItem in buildings) {
            BuildingLevelDescriptor levelDescriptor = Game.Data.GetDescriptorForBuilding(buildingType, buildingItem.Level);
            capacity += levelDescriptor.ResourceCapacity;
        }

        return capacity;
    }

    /// <summary>
    /// Storehouse capacity is the sum of each storehouse level's ResourcesProtectionValue boost,
    /// not of a ResourceCapacity field.
    /// </summary>
    private ulong GetStoreHouseCapacity() {
        ulong storeHouseCapacity = 0;

        List<BuildingWithLevel> warehouses = Game.State.City.GetConstructedBuildingsByType(BuildingType.StoreHouse);

        foreach (BuildingWithLevel warehouse in warehouses) {
            BuildingLevelDescriptor levelDescriptor = Game.Data.GetDescriptorForBuilding(BuildingType.StoreHouse, warehouse.Level);
            SimpleBoostValue boost = levelDescriptor.Boosts.Find(b => b.Kind == BoostKind.ResourcesProtectionValue);

            // A storehouse level without a ResourcesProtectionValue boost adds nothing to the total.
            if(boost != null) storeHouseCapacity += boost.Value;
        }

        return storeHouseCapacity;
    }

    /// <summary>
    /// Hero page: level, experience, the equipment item count, and materials and gems as summed
    /// stack counts, followed by each learned skill.
    /// </summary>
    private void FillHeroStatistics() {
        AddCategory("General_Stat");
        AddItemValue("Level_Stat", Game.State.Hero.HeroInfo.Level.ToString());
        AddItemValue("Experience", Game.State.Inventory.XP.Count.ToCommaString());
        AddItemValue("ItemsQuantity_Stat", Game.State.Equipment.Count.ToString());
        AddItemValue("MaterialsQuantity_Stat", Game.State.Inventory.GetMaterials().Sum(item => item.Count).ToCommaString());
        AddItemValue("GemsQuantity_Stat", Game.State.Inventory.GetGems().Sum(item => item.Count).ToCommaString());

        // Only talents with a level above zero count as unlocked. Each is shown as its level over
        // its maximum, for example 3/5.
        List<HeroTalentWithLevel> heroSkills = Game.State.HeroSkills.GetAllHeroTalents().Where(hl => hl.Level>0).ToList();
        AddCategory("Skills_Stat");
        AddItemValue("SkillsUnlocked_Stat", heroSkills.Count.ToString());

        foreach(HeroTalentWithLevel heroSkill in heroSkills) {
            HeroTalentDescriptor heroTalentDescriptor = Game.Data.GetDescriptorForTalent(heroSkill.TalentId);
            AddLocalizedItemValue(string.Format(I2.Loc.ScriptLocalization.SkillValue_Stat, heroTalentDescriptor.GetLocalizedName()), string.Format("{0}/{1}", heroSkill.Level, heroTalentDescriptor.MaxLevel));
        }
    }

    /// <summary>
    /// The attack, defense and espionage pages show the total, successes, failures and a
    /// success-to-failure ratio.
    /// </summary>
    private void FillAttackStatistics() {
        AddCategory("Attack_Stat");
        AddItemValue("AttackTotalStat", _myStatistics.AttackStats.TotalAttacks.ToCommaString());
        AddItemValue("AttackSuccessStat", _myStatistics.AttackStats.SuccessfullAttacks.ToCommaString());
        AddItemValue("AttackFiledStat", _myStatistics.AttackStats.FailedAttacks.ToCommaString());
        // The divisor is at least 1, so with no failures the ratio equals the success count. Under
        // the 0.## format, 7 successes and 0 failures give 7, 9 and 4 give 2.25, and 10 and 3 give
        // 3.33.
        float ratio = _myStatistics.AttackStats.SuccessfullAttacks / (float)Mathf.Max(1, _myStatistics.AttackStats.FailedAttacks);
        ratio = float.IsNaN(ratio) ? 0 : ratio;
        AddItemValue("AttackRatioStat", string.Format("{0:0.##}", ratio));
    }

    private void FillDefenseStatistics() {
        AddCategory("Defense_Stat");
        AddItemValue("DefenseTotalStat", _myStatistics.DefenseStats.TotalDefenses.ToCommaString());
        AddItemValue("DefenseSuccessStat", _myStatistics.DefenseStats.SuccessfullDefenses.ToCommaString());
        AddItemValue("DefenseFiledStat", _myStatistics.DefenseStats.FailedDefenses.ToCommaString());
        float ratio = _myStatistics.DefenseStats.SuccessfullDefenses / (float)Mathf.Max(1, _myStatistics.DefenseStats.FailedDefenses);
        ratio = float.IsNaN(ratio) ? 0 : ratio;
        AddItemValue("DefenseRatioStat", string.Format("{0:0.##}", ratio));
    }

    /// <summary>
    /// Two blocks: espionage the player carried out, then espionage aimed at the player. Each has
    /// its own ratio, computed the same way as for attacks.
    /// </summary>
    private void FillEspionageStatistics() {
        AddCategory("Espionage_Stat");
        AddItemValue("AttackEspionageTotalStat", _myStatistics.AttackEspionageStats.TotalEspionages.ToCommaString());
        AddItemValue("AttackEspionageSuccessStat", _myStatistics.AttackEspionageStats.SuccessfullEspionages.ToCommaString());
        AddItemValue("AttackEspionageFiledStat", _myStatistics.AttackEspionageStats.FailedEspionages.ToCommaString());
        float ratio = _myStatistics.AttackEspionageStats.SuccessfullEspionages / (float)Mathf.Max(1, _myStatistics.AttackEspionageStats.FailedEspionages);
        ratio = float.IsNaN(ratio) ? 0 : ratio;
        AddItemValue("AttackEspionageRatioStat", string.Format("{0:0.##}", ratio));

        AddCategory("EnemyEspionage_Stat");
        AddItemValue("DefenseEspionageTotalStat", _myStatistics.DefenseEspionageStats.TotalEspionages.ToCommaString());
        AddItemValue("DefenseEspionageSuccessStat", _myStatistics.DefenseEspionageStats.SuccessfullEspionages.ToCommaString());
        AddItemValue("DefenseEspionageFiledStat", _myStatistics.DefenseEspionageStats.FailedEspionages.ToCommaString());
        ratio = _myStatistics.DefenseEspionageStats.SuccessfullEspionages / (float)Mathf.Max(1, _myStatistics.DefenseEspionageStats.FailedEspionages);
        ratio = float.IsNaN(ratio) ? 0 : ratio;
        AddItemValue("DefenseEspionageRatioStat", string.Format("{0:0.##}", ratio));
    }

    /// <summary>
    /// Reinforcement counters are shown as recorded, with no derived values.
    /// </summary>
    private void FillReinforcementStatistics() {
        AddCategory("Reinfocement_Stat");
        AddItemValue("ReinforcementBattlesTotalStat", _myStatistics.ReinforcementsStats.BattlesParticipatedIn.ToCommaString());
        AddItemValue("ReinforcementBattlesWonStat", _myStatistics.ReinforcementsStats.BattlesWon.ToCommaString());
        AddItemValue("ReinforcementBattlesLostStat", _myStatistics.ReinforcementsStats.BattlesLost.ToCommaString());
        AddItemValue("ReinforcementTroopsKilledStat", _myStatistics.ReinforcementsStats.TroopsKilledByReinforcement.ToCommaString());
        AddItemValue("ReinforcementTroopsLostStat", _myStatistics.ReinforcementsStats.TroopsLost.ToCommaString());
    }

    /// <summary>
    /// Adds one category per unit kind, in the order of the recorded list, with trained, killed,
    /// lost, healed and dismissed counts.
    /// </summary>
    private void FillMiscStatistics() {
        foreach(TroopByKindStatistics statistics in _myStatistics.TroopsByKindStats.List) {
            AddCategory(statistics.UnitKind + "_name");
            AddItemValue("MiscTrainedStat", statistics.Trained.ToCommaString());
            AddItemValue("MiscKilledStat", statistics.KilledOfThisType.ToCommaString());
            AddItemValue("MiscLostStat", statistics.Lost.ToCommaString());

            // Workers get no healed row.
            if(statistics.UnitKind != CombatUnitKind.Worker) {
                AddItemValue("MiscHealedStat", statistics.Healed.ToCommaString());
            }

            AddItemValue("MiscDismissedStat", statistics.Dismissed.ToCommaString());
        }
    }

    /// <summary>
    /// Resources aid page: convoy counts with their sent-to-received ratio, resource totals with
    /// their ratio, then separate per-resource lists for sent and received.
    /// </summary>
    private void FillResourcesAid() {
        AddCategory("General_Stat");
        AddItemValue("ConvoysSentStat", _myStatistics.TradeConvoyStats.TotalSent.ToCommaString());
        AddItemValue("ConvoysReseivedStat", _myStatistics.TradeConvoyStats.TotalReceived.ToCommaString());
        // The ratio is sent over received, with the divisor raised to at least 1; 6 sent and 4
        // received show 1.5.
        float ratio = _myStatistics.TradeConvoyStats.TotalSent / ((float)Mathf.Max(1, _myStatistics.TradeConvoyStats.TotalReceived));
        ratio = float.IsNaN(ratio) ? 0 : ratio;
        AddItemValue("ConvoysCountRatioStat", string.Format("{0:0.##}", ratio));

        // The totals sum the same per-resource entries that the two later sections list one by
        // one.
        ulong resourcesSent = _myStatistics.TradeConvoyStats.List.Sum(r => r.Sent);
        ulong resourcesReceived = _myStatistics.TradeConvoyStats.List.Sum(r => r.Received);
        AddItemValue("ConvoysResourcesSentStat", resourcesSent.ToCommaString());
        AddItemValue("ConvoysResourcesReseivedStat", resourcesReceived.ToCommaString());
        ratio = resourcesSent / ((float)Mathf.Max(1, resourcesReceived));
        ratio = float.IsNaN(ratio) ? 0 : ratio;
        AddItemValue("ConvoysResourcesRatioStat", string.Format("{0:0.##}", ratio));

        AddCategory("ConvoysHelpSentStat");
        // Both sections walk the same list, so each resource appears once under sent and once
        // under received. Each row is named by its cropped item id plus _Name.
        foreach(ResourceExchangeByKindStatistics resource in _myStatistics.TradeConvoyStats.List) {
            ItemId itemId = new ItemId(resource.ItemId.Id);
            AddItemValue(itemId.CroppedId + "_Name", resource.Sent.ToCommaString());
        }
        AddCategory("ConvoysHelpReceivedStat");
        foreach(ResourceExchangeByKindStatistics resource in _myStatistics.TradeConvoyStats.List) {
            ItemId itemId = new ItemId(resource.ItemId.Id);
            AddItemValue(itemId.CroppedId + "_Name", resource.Received.ToCommaString());
        }
    }

    /// <summary>
    /// Adds one row per recorded resource change, keyed by the change type name plus StatName.
    /// </summary>
    private void FillResourcesStatistics() {
        AddCategory("General_Stat");
        foreach(ResourceChangeStatistics resource in _myStatistics.ResourceStats.Statistics) {
            AddItemValue(resource.ChangeType + "StatName", resource.Amount.ToCommaString());
        }
    }

    /// <summary>
    /// Knowledge page: researches with a level above zero, grouped by visual group, with one row
    /// per boost of each research's current level.
    /// </summary>
    private void FillKnowledgeStatistics() {
        List<ResearchInfo> researchInfoWithValue = Game.State.ResearchLab.GetAllResearches().FindAll(r => r.Research.Level > 0);
        IEnumerable<string> listIds = researchInfoWithValue.Select(info => info.Research.ResearchId);
        // listIds is a deferred query, so Contains enumerates it again for each descriptor tested.
        IEnumerable<IGrouping<ResearchVisualGroup, ResearchDescriptor>> allResearches =
            Game.Data.GetAllResearches().Where(r => listIds.Contains(r.ResearchId)).GroupBy(r => r.VisualGroup);
        bool listIsEmpty = true;

        foreach(var groupedResearch in allResearches) {
            AddCategory(groupedResearch.Key + "_Name");

            foreach(ResearchDescriptor researchDecriptor in groupedResearch.ToList()) {
                ResearchInfo researchInfo = researchInfoWithValue.Find(r => r.Research.ResearchId == researchDecriptor.ResearchId);
                // Picks the level descriptor that matches the research's current level.
                ResearchLevelDescriptor levelDescriptor = researchDecriptor.Levels.Find(l => l.Level == researchInfo.Research.Level);

                foreach(SimpleBoostValue boost in levelDescriptor.Boosts) {
                    // A boost whose kind name ends in LevelValue gets a row with the research name
                    // and an empty value. Every other boost shows its signed value.
                    if(boost.Kind.ToString().EndsWith("LevelValue")) {
                        listIsEmpty = false;
                        AddLocalizedItemValue(researchDecriptor.GetLocalizedName(), string.Empty);
                        continue;
                    }

                    AddLocalizedItemValue(researchDecriptor.GetLocalizedName(), boost.GetSignStringValue());
                    listIsEmpty = false;
                }
            }
        }

        // The empty marker appears only if no boost row was added, for example when nothing has
        // been researched.
        if(listIsEmpty) {
            _listIsEmpty.SetActive(true);
            _listIsEmptyText.text = I2.Loc.ScriptLocalization.NoKnowlages;
        }

        // Rebinds here, after the marker may have changed; ActivateCore rebinds again once this
        // method returns.
        RebindAll();
    }

    /// <summary>
    /// Alliance halls page: halls ruled by the player's alliance and currently in the ruling state,
    /// each listed with its boosts and its tax.
    /// </summary>
    private void FillAllianceHallsStatistics() {
        // A player with no alliance gets only the empty marker with the no_bonuses text.
        if(Game.State.AlliancesManager.UserAllianceInfo == null) {
            _listIsEmpty.SetActive(true);
            _listIsEmptyText.text = I2.Loc.ScriptLocalization.no_bonuses;
            RebindAll();
            return;
        }
        bool listIsEmpty = true;

        foreach(AllianceHallEssentialInfo allianceHall in Game.State.AllianceHallManager.AllianceHalls) {
            // Skips halls with no ruler, halls ruled by another alliance, and halls in any state
            // other than ruling.
            if(allianceHall.RullingAlliance == null || !Game.State.AlliancesManager.IsMyAlliance(allianceHall.RullingAlliance)) continue;
            if(allianceHall.AllianceHallKindState != (int)AllianceHallState.Rulling) continue;

            AddCategory(allianceHall.Info.GetNameKey());

            List<SimpleBoostValue> boosts = allianceHall.Info.GetAllianceHallBoost();

            foreach(SimpleBoostValue boost in boosts) {
                AddLocalizedItemValue(boost.GetLocalizedName(), boost.GetSignStringValue());
                listIsEmpty = false;
            }

            // A tax row is added for each listed hall. listIsEmpty is cleared only by boost rows,
            // not by tax rows.
            AddItemValue("AllianceHallTaxStat", string.Format("{0}%", allianceHall.CurrentTax));
        }

        if(listIsEmpty) {
            _listIsEmpty.SetActive(true);
            _listIsEmptyText.text = I2.Loc.ScriptLocalization.no_bonuses;
        }

        RebindAll();
    }

    /// <summary>
    /// Buildings page: three categories of current boost totals, each formatted by GetBoostValue.
    /// </summary>
    private void FillBuildingsStatistics() {
        AddCategory("Military_Stat");
        AddItemValue("WarriorsTrainingSpeedBonusStat" , this.GetBoostValue(BoostKind.TrainSpeedPercent));
        AddItemValue("NumberOfWarriorsInTrainigStat"  , this.GetBoostValue(BoostKind.TrainCapacityValue));
        AddItemValue("NumberOfTroopsInMarchStat"      , this.GetBoostValue(BoostKind.MarchCapacityValue));
        AddItemValue("NumberOfMarchesStat"            , this.GetBoostValue(BoostKind.MarchesNumberValue));
        AddItemValue("HospitalCapacityStat"           , this.GetBoostValue(BoostKind.HospitalCapacityValue));
        AddItemValue("NumberOfReinfocementTroopsStat" , this.GetBoostValue(BoostKind.HutTroopLimit));
        AddItemValue("TownDefenceBonusStat"           , this.GetBoostValue(BoostKind.CityTroopsDefenseBoost));
        AddItemValue("WotchTowerRadiusStat" , this.GetBoostValue(BoostKind.WatchTowerRangeValue));

        AddCategory("ResourcesAid_Stat");
        AddItemValue("ResourcesCountForTradeStat" , this.GetBoostValue(BoostKind.ResourceHelpCapacityValue));
        AddItemValue("ConvoySpeedBonusStat"       , this.GetBoostValue(BoostKind.ConvoySpeedPercent));
        AddItemValue("ConvoysRateStat"            , this.GetBoostValue(BoostKind.ConvoyTransfersRate));

        AddCategory("Misc_Stat");
        AddItemValue("CraftingSpeedBonusStat"       , this.GetBoostValue(BoostKind.CraftingSpeedPercent));
        AddItemValue("KnowldgeUpgradeSpeedBonusStat", this.GetBoostValue(BoostKind.ResearchSpeedPercent));
        AddItemValue("HerosExperienceBonusStat"     , this.GetBoostValue(BoostKind.XPBonusPercent));
        AddItemValue("GemsMaxClassAtFusingStat"     , this.GetBoostValue(BoostKind.GemMaxFuseRarityValue));
        AddItemValue("GemsFusingSpeedBonusStat"     , this.GetBoostValue(BoostKind.FuseSpeedPercent));
     }

    /// <summary>
    /// Formats a boost for display. The specific kinds are checked before the name-suffix rules, so
    /// WatchTowerRangeValue and GemMaxFuseRarityValue never fall through to the generic formats.
    /// </summary>
    private string GetBoostValue(BoostKind kind) {
        // For the generic formats, a Percent kind with value 255 shows 25.5%, a Value kind is
        // shown through ToCommaString, and any other kind shows the raw number.
        ulong currentValue = Game.State.BoostsBag.GetCurrentValue(kind);

        if(kind == BoostKind.WatchTowerRangeValue) {
            // The watch tower range is followed by the localized distance word.
            return currentValue + " " + I2.Loc.ScriptLocalization.distance;
        }
        if(kind == BoostKind.GemMaxFuseRarityValue){
            // A zero rarity is shown as a red X.
            if (currentValue == 0) {
                return "<color=red>X</color>";
            }
            // A non-zero GemMaxFuseRarityValue value is read directly as an ItemRarityKind and shown as
            // its coloured rarity name.
            var rarity = (ItemRarityKind)currentValue;
            return rarity.GetLocalizedNameColored();
        }
        if(kind.ToString().EndsWith("Percent")) {
            return string.Format("{0:0.##}%", currentValue * 0.1f);
        }
        if(kind.ToString().EndsWith("Value")) {
            return currentValue.ToCommaString();
        }

        return currentValue.ToString();
    }

    /// <summary>
    /// Influence page: the maximum comes from the recorded statistics and the current amount from
    /// the inventory.
    /// </summary>
    private void FillInfluenceStatistics() {
        AddItemValue("MaxInfuenceStat", _myStatistics.MaximumInfluence.ToCommaString());
        ulong currentInfluence = Game.State.Inventory.Influence.Count;
        AddItemValue("CurrentInfluenceStat", currentInfluence.ToCommaString());
    }

    /// <summary>
    /// Totals influence across all city buildings by adding each level's Influence from the current
    /// level down to 1. A building at level 3 contributes levels 3, 2 and 1; level 0 adds nothing.
    /// </summary>
    private ulong GetBuildingsInfluence() {
        ulong currentInfluence = 0;
        List <CityCell> buildingsWithLevel = Game.State.City.GetAllBuildings();

        foreach (CityCell building in buildingsWithLevel) {
            BuildingDescriptor bd = Game.Data.GetDescriptorForBuilding (building.Building.BuildingType);
            int levelCount = building.Building.Level;

            for (int i = levelCount; i >= 1; --i)
                currentInfluence += bd.Levels.Find (l => l.Level == i).Influence;
        }

        return currentInfluence;
    }

    /// <summary>
    /// Collects out-of-city, in-city and joint-attack troops into a new ArmyState and has Game.Data
    /// compute that state's influence.
    /// </summary>
    private long GetArmyInfluence () {
        ArmyState armyState = new ArmyState ();
        armyState.Troops.AddRange (Game.State.UserArmy.UserArmy.OutOfCityTroops);
        armyState.Troops.AddRange (Game.State.UserArmy.UserArmy.CityTroops);
        armyState.Troops.AddRange(Game.State.UserArmy.UserArmy.JointAttackTroops);

        return Game.Data.GetInfluenceByArmyState(armyState);
    }

    /// <summary>
    /// Works like the building sum over research levels, except that a research whose state is not
    /// Finished counts one level fewer. A level 4 research still in progress contributes levels 3
    /// down to 1.
    /// </summary>
    private ulong GetKnowledgeInfluence () {
        ulong curInfluence = 0;
        List <ResearchInfo> researchWithLevels = Game.State.ResearchLab.GetAllResearches ();

        foreach (ResearchInfo research in researchWithLevels) {
            ResearchDescriptor rd = Game.Data.GetDescriptorForResearch (research.Research.ResearchId);
            int researchLevel = research.State == ResearchState.Finished 
                                ? research.Research.Level
                                : research.Research.Level - 1;

            for (int i = researchLevel; i >= 1; --i)
                curInfluence += rd.Levels.Find (l => l.Level == i).Influence;
        }

        return curInfluence;
    }

    /// <summary>
    /// Each row helper spawns one widget into _itemsContainer, sets its bound values and binds it
    /// immediately. AddCategory treats its argument as a localization key.
    /// </summary>
    private void AddCategory(string title) {
        GenericBindableWidget w = SpawnWidget<GenericBindableWidget>(_itemsContainer, _categoryPrefab, true);
        w.SetValue("Title", I2.Loc.ScriptLocalization.Get(title));
        w.MakeBindReadyAndRebindAll();
    }

    /// <summary>
    /// Header row for the three-column tables that AddItem2Value fills.
    /// </summary>
    private void AddTitle3(string title1, string title2, string title3) {
        GenericBindableWidget w = SpawnWidget<GenericBindableWidget>(_itemsContainer, _item3TitlePrefab, true);
        w.SetValue("Title1", I2.Loc.ScriptLocalization.Get(title1));
        w.SetValue("Title2", I2.Loc.ScriptLocalization.Get(title2));
        w.SetValue("Title3", I2.Loc.ScriptLocalization.Get(title3));
        w.MakeBindReadyAndRebindAll();
    }

    /// <summary>
    /// Takes already-localized text as its title, unlike AddItemValue, which treats the title as a
    /// localization key. Both use the two-column prefab and can flag the value as negative.
    /// </summary>
    private void AddLocalizedItemValue(string title, string value, bool valueIsNegative = false) {
        GenericBindableWidget w = SpawnWidget<GenericBindableWidget>(_itemsContainer, _item2Prefab, true);
        w.SetValue("Title", title);
        w.SetValue("Value", value);
        w.SetValue("ValueIsNegative", valueIsNegative);
        w.MakeBindReadyAndRebindAll();
    }

    private void AddItemValue(string title, string value, bool valueIsNegative = false) {
        GenericBindableWidget w = SpawnWidget<GenericBindableWidget>(_itemsContainer, _item2Prefab, true);
        w.SetValue("Title", I2.Loc.ScriptLocalization.Get(title));
        w.SetValue("Value", value);
        w.SetValue("ValueIsNegative", valueIsNegative);
        w.MakeBindReadyAndRebindAll();
    }

    /// <summary>
    /// Three-column row with a localized title key and two values, each with its own negative flag.
    /// The upkeep and building tables use it.
    /// </summary>
    private void AddItem2Value(string title, string value1, string value2, bool value1IsNegative = false, bool value2IsNegative = false) {
        GenericBindableWidget w = SpawnWidget<GenericBindableWidget>(_itemsContainer, _item3Prefab, true);
        w.SetValue("Title", I2.Loc.ScriptLocalization.Get(title));
        w.SetValue("Value1", value1);
        w.SetValue("Value2", value2);
        w.SetValue("Value1IsNegative", value1IsNegative);
        w.SetValue("Value2IsNegative", value2IsNegative);
        w.MakeBindReadyAndRebindAll();
    }
}
