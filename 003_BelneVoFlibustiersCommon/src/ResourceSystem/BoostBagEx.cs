/*
 * Extension helpers turn a player's boost bag into final game figures. Each one reads raw boost
 * values with GetCurrentValue, sums the requested kinds and scales a base number, taken either
 * from the bag itself or from a game data descriptor. Percentages are fixed point in thousandths,
 * so every scaling helper divides by the shared multiplier. Resource, troop, hero and march
 * figures are built by chaining the increase and decrease helpers, and flag checks treat a boost
 * value of exactly 1 as on. The remaining helpers build new boost lists by summing duplicates or
 * by filtering on kind or on the report usage map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
    public static class BoostBagEx
    {
        /// <summary>
        /// A stored value of 1000 means 100%, so a boost of 150 scales by 15%.
        /// </summary>
        public const ulong BoostpercentMultiplier = 1000UL; //0.1% is a smalles value

        /// <summary>
        /// Sums the bag's current values for every given kind, then adds that share of value,
        /// computed in double and truncated by the cast: value 200 with kinds totalling 150 gives
        /// 200 + 30 = 230. With no kinds the sum is 0 and value comes back unchanged.
        /// </summary>
        public static ulong IncreaseByPercent(this ISimpleBoostsBag self, ulong value, params BoostKind[] boosts)
        {
            ulong percent = boosts.Aggregate(0UL, (current, boost) => current + self.GetCurrentValue(boost));

            return value + (ulong)((double)value * percent / BoostpercentMultiplier);
        }

        /// <summary>
        /// Same sum and scaling as the integer form, but the fraction is kept: 3.0 with a total of
        /// 500 gives 4.5.
        /// </summary>
        public static double IncreaseByPercent(this ISimpleBoostsBag self, double value, params BoostKind[] boosts)
        {
            ulong percent = boosts.Aggregate(0UL, (current, boost) => current + self.GetCurrentValue(boost));

            return value + ((value * percent) / BoostpercentMultiplier);
        }

        /// <summary>
        /// Each kind is read through the extended bag with forceIncludeHeroBoosts passed to every
        /// lookup, then the value is scaled the same way as in the simple form.
        /// </summary>
        public static ulong IncreaseByPercent(this IExtendedBoostsBag self, ulong value, bool forceIncludeHeroBoosts, params BoostKind[] boosts)
        {
            ulong percent = boosts.Aggregate(0UL, (current, boost) => current + self.GetCurrentValue(boost, forceIncludeHeroBoosts));

            return value + (ulong)((double)value * percent / BoostpercentMultiplier);
        }

        /// <summary>
        /// Double counterpart of the extended integer form, with no truncation of the added share.
        /// </summary>
        public static double IncreaseByPercent(this IExtendedBoostsBag self, double value, bool forceIncludeHeroBoosts, params BoostKind[] boosts)
        {
            ulong percent = boosts.Aggregate(0UL, (current, boost) => current + self.GetCurrentValue(boost, forceIncludeHeroBoosts));

            return value + ((value * percent) / BoostpercentMultiplier);
        }

        /// <summary>
        /// Divides rather than subtracts, so a summed bonus p shrinks value to value / (1 +
        /// p/1000): 1000 with 250 gives 800, and a bonus of 1000 (100%) halves it. The division
        /// runs in float, which holds integers exactly only up to 16,777,216, so larger values are
        /// rounded before dividing.
        /// </summary>
        public static ulong DecreaseByPercent(this ISimpleBoostsBag self, ulong value, params BoostKind[] boosts)
        {
            ulong percent =
                boosts.Aggregate(0UL, (current, boost) => current + self.GetCurrentValue(boost));

            // The float quotient is cast to long and then clamped at 0 before it is returned as
            // unsigned.
            var result = (long)(value / (1f + (((float)percent) / BoostpercentMultiplier)));

            return result <= 0 ? 0 : (ulong)result;
            
        }

        /// <summary>
        /// Not an extension: applies the same division with a single boost value passed in
        /// directly, instead of summing kinds from a bag. The boost's kind is not looked at.
        /// </summary>
        public static ulong DecreaseByPercent(ulong value, SimpleBoostValue boost)
        {
            var result = (ulong)(value / (1f + (((float)boost.Value) / BoostpercentMultiplier)));

            return result <= 0 ? 0 : result;
        }

        /// <summary>
        /// Subtracts linearly instead: value - value * p / 1000, so 1000 with 250 gives 750 and a
        /// bonus of 1000 gives 0, where DecreaseByPercent would give 800 and 500.
        /// </summary>
        public static ulong TrueDecreaseByPercent(this ISimpleBoostsBag self, ulong value, params BoostKind[] boosts)
        {
            ulong percent =
                boosts.Aggregate(0UL,
                                 (current, boo) =>
                                 current + self.GetCurrentValue(boo));
            var result = (long)(value - value * (float)percent / BoostpercentMultiplier);


            return result <= 0 ? 0 : (ulong)result;
        }

        /// <summary>
        /// Chooses the per-resource calculation by comparing the item id string with each known
        /// resource id. Any other item yields 0 rather than an error.
        /// </summary>
        public static long GetProductionPerHour(this ISimpleBoostsBag boostBag, InventoryItemId id) {
            if (ItemIds.Food.Str == id.Id)
            {
                return GetFoodProductionPerHour(boostBag);
            }

            if (ItemIds.Iron.Str == id.Id)
            {
                return GetIronProductionPerHour(boostBag);
            }

            if (ItemIds.Stone.Str == id.Id)
            {
                return GetStoneProductionPerHour(boostBag);
            }

            if (ItemIds.Wood.Str == id.Id)
            {
                return GetWoodProductionPerHour(boostBag);
            }

            if (ItemIds.Silver.Str == id.Id)
            {
                return GetSilverProductionPerHour(boostBag);
            }

            return 0L;
        }

        /// <summary>
        /// Net food output per hour. Example: building output 1000 with food speed 100 and resource
        /// speed 50 gives 1150; upkeep 300 with a reduction of 500 becomes 300 / 1.5 = 200; the
        /// result is 950.
        /// </summary>
        public static long GetFoodProductionPerHour(this ISimpleBoostsBag boostBag)
        {
            var productyionValue = boostBag.GetCurrentValue(BoostKind.FoodProductionByBuildingsPerHourValue);

            var baseProduction = boostBag.IncreaseByPercent(productyionValue,
                                                            BoostKind.FoodProductionSpeedPercent,
                                                            BoostKind.ResourceProductionSpeedPercent);

            // Upkeep is reduced by division, so a 50% reduction turns 300 into 200, not 150.
            var armyUpkeeps = boostBag.DecreaseByPercent(boostBag.GetCurrentValue(BoostKind.ArmyUpkeepValue),
                                                         BoostKind.ArmyUpkeepReductionPercent);

            // Both terms are unsigned. When upkeep exceeds production the difference wraps, and in
            // an unchecked context the cast to long turns it back into the negative net, so 100 -
            // 150 yields -50.
            return (long)(baseProduction - armyUpkeeps);
        }

        /// <summary>
        /// Stone, iron, wood and silver follow one pattern: building output is scaled by the
        /// resource-specific bonus and the shared resource speed bonus, which add together before
        /// scaling, and no upkeep is subtracted.
        /// </summary>
        public static long GetStoneProductionPerHour(this ISimpleBoostsBag boostBag)
        {
            var productyionValue = boostBag.GetCurrentValue(BoostKind.StoneProductionByBuildingsPerHourValue);

            var baseProduction = boostBag.IncreaseByPercent(productyionValue,
                                                            BoostKind.StoneProductionSpeedPercent,
                                                            BoostKind.ResourceProductionSpeedPercent);

            return (long)baseProduction;
        }

        public static long GetIronProductionPerHour(this ISimpleBoostsBag boostBag)
        {
            var productyionValue = boostBag.GetCurrentValue(BoostKind.IronProductionByBuildingsPerHourValue);

            var baseProduction = boostBag.IncreaseByPercent(productyionValue,
                                                            BoostKind.IronProductionSpeedPercent,
                                                            BoostKind.ResourceProductionSpeedPercent);

            return (long)baseProduction;
        }

        public static long GetWoodProductionPerHour(this ISimpleBoostsBag boostBag)
        {
            var productyionValue = boostBag.GetCurrentValue(BoostKind.WoodProductionByBuildingsPerHourValue);

            var baseProduction = boostBag.IncreaseByPercent(productyionValue,
                                                            BoostKind.WoodProductionSpeedPercent,
                                                            BoostKind.ResourceProductionSpeedPercent);

            return (long)baseProduction;
        }

        public static long GetSilverProductionPerHour(this ISimpleBoostsBag boostBag)
        {
            var productyionValue = boostBag.GetCurrentValue(BoostKind.SilverProductionByBuildingsPerHourValue);

            var baseProduction = boostBag.IncreaseByPercent(productyionValue,
                                                            BoostKind.SilverProductionSpeedPercent,
                                                            BoostKind.ResourceProductionSpeedPercent);


            return (long)baseProduction;
        }

        /// <summary>
        /// Looks up the monster's base hit energy for the given kind and level, then shrinks it
        /// through division, so a cost bonus of 250 turns 10 energy into 8.
        /// </summary>
        public static long GetHeroEnergyCost(this ISimpleBoostsBag boostsBag, IGameDataStorage gd, int monsterKindId, int monsterLevel)
        {
            return (long)DecreaseByPercent(boostsBag, (ulong)gd.GetMonsterDescriptor(monsterKindId, monsterLevel).HitEnergy, BoostKind.HeroEnergyCostPercent);
        }

        /// <summary>
        /// The base attack of 500 is raised by three additive percentages. Example: hero attack
        /// 100, debuff 0 and sustained 2 give 100 + 0 + 300 = 400, so the result is 500 + 500 * 400
        /// / 1000 = 700.
        /// </summary>
        public static long GetHeroAttack(this ISimpleBoostsBag boostBag, ulong susteinedAttack)
        {

            var attackPercent = boostBag.GetCurrentValue(BoostKind.HeroAttackPercent);

            attackPercent += boostBag.GetCurrentValue(BoostKind.MonstersDefenceDebufPercent);

            // Each unit of sustained attack adds 150, which is another 15%.
            attackPercent += (susteinedAttack * 150);

            return 500 + (long)(500 * attackPercent / BoostpercentMultiplier);
        }

        /// <summary>
        /// A fixed base per quest kind (5 for user quests, 3 for alliance and premium quests) plus
        /// the matching extra-quest boost, truncated to int.
        /// </summary>
        public static int GetQuestsAmount(this ISimpleBoostsBag boostBag, DailyQuestKind kind)
        {
            switch (kind)
            {
                case DailyQuestKind.UserQuest:
                    return 5 + (int)boostBag.GetCurrentValue(BoostKind.ExtraQuestsValue);
                case DailyQuestKind.AllianceQuest:
                    return 3 + (int)boostBag.GetCurrentValue(BoostKind.ClanExtraQuestsValue);
                case DailyQuestKind.PremiumQuest:
                    return 3 + (int)boostBag.GetCurrentValue(BoostKind.VipExtraQuestsValue);
                default:
                    // Unknown kinds throw here, while CheckQuestAutoCompleteFlag returns false for
                    // them.
                    throw new ArgumentOutOfRangeException("kind", kind, null);
            }
        }

        /// <summary>
        /// withHero controls both lookups: the flat capacity value and the capacity percent applied
        /// on top of it.
        /// </summary>
        public static long GetMarchCapacity(this IExtendedBoostsBag boostsBag, bool withHero)
        {
            var baseValue = boostsBag.GetCurrentValue(BoostKind.MarchCapacityValue, withHero);

            return (long)IncreaseByPercent(boostsBag, baseValue, withHero, BoostKind.MarchCapacityPercent);
        }

        /// <summary>
        /// Collects every boost whose kind the usage map marks for the given report kind. When
        /// includeEmpty is false, kinds that hold only their default value are left out. The result
        /// is a new list that holds the same entry objects.
        /// </summary>
        public static ExtendedBoostList GetBoostsForReport(this ExtendedBoostList boostsBag, ReportKind reportKind, bool includeEmpty = false)
        {
            GDConsts.BoostUsageMap reportUsageFlag;

            switch (reportKind)
            {
                case ReportKind.FieldReportKind:
                    reportUsageFlag = GDConsts.BoostUsageMap.IncludedInFieldBattleReport;
                    break;

                case ReportKind.MonsterReportKind:
                    reportUsageFlag = GDConsts.BoostUsageMap.IncludedInMonsterReport;
                    break;
                    
                case ReportKind.SiegeReportKind:
                    reportUsageFlag = GDConsts.BoostUsageMap.IncludedInSiegeBattleReport;
                    break;

                case ReportKind.EspionageReportKind:
                    reportUsageFlag = GDConsts.BoostUsageMap.IncludedInEspionageReport;
                    break;

                default:
                    reportUsageFlag = GDConsts.BoostUsageMap.None;
                    break;
            }

            List<BoostValueWithProvider> boosts = new List<BoostValueWithProvider>();

            // Walks the usage map rather than the bag, so the output is grouped by kind in the
            // map's order, and kinds missing from the map are never reported.
            foreach (var boostKind in GDConsts.BoostsMap.Where(x => (x.Value & reportUsageFlag) != 0))
            {
                var boostsWithKind = boostsBag.Boosts.Where(x => x.BoostWithProvider.BoostKind == boostKind.Key).ToArray();

                if (!includeEmpty)
                {
                    ulong emptyBoostValue;
                    // For a kind with no predefined value, emptyBoostValue stays 0, so a lone zero
                    // entry counts as empty.
                    GDConsts.PredefinedBoosts.TryGetValue(boostKind.Key, out emptyBoostValue);
                    // Only a kind with exactly one entry equal to its default is dropped. Two or
                    // more entries are kept even when each equals the default.
                    if (boostsWithKind.Length == 1 && boostsWithKind.First().Value == emptyBoostValue) //if it's an empty bust of a boost drop it
                    {
                        continue;
                    }
                }

                boosts.AddRange(boostsWithKind);
            }

            return new ExtendedBoostList { Boosts = boosts };
        }

        /// <summary>
        /// The raw range value is truncated to int with no scaling applied.
        /// </summary>
        public static int GetWatchRadius(this ISimpleBoostsBag boostsBag)
        {
            return (int)boostsBag.GetCurrentValue(BoostKind.WatchTowerRangeValue);
        }

        /// <summary>
        /// A flag counts as on only when its value is exactly 1, so 0 and 2 both read as off.
        /// Unknown quest kinds return false.
        /// </summary>
        public static bool CheckQuestAutoCompleteFlag(this ISimpleBoostsBag boostsBag, DailyQuestKind questKind)
        {
            switch (questKind)
            {
                case DailyQuestKind.UserQuest:
                    return boostsBag.GetCurrentValue(BoostKind.AutoCompleteQuestsFlag) == 1;

                case DailyQuestKind.AllianceQuest:
                    return boostsBag.GetCurrentValue(BoostKind.AutoCompleteClanQuestsFlag) == 1;

                case DailyQuestKind.PremiumQuest:
                    return boostsBag.GetCurrentValue(BoostKind.AutoCompleteVipQuestsFlag) == 1;

                default:
                    return false;
            }
        }

        /// <summary>
        /// The unit's base attack is scaled by the general units bonus, and that result is then
        /// scaled again by the bonus for its kind, so the two compound. Example: attack 100 with a
        /// general bonus of 200 gives 120, and an archer bonus of 100 then gives 132. Each step
        /// truncates.
        /// </summary>
        public static ulong GetTotalTroopAttack(this ISimpleBoostsBag boostsBag, IGameDataStorage gd, CombatUnitType unitType)
        {
            var unitDescriptor = gd.GetDescriptorForCombatUnit(unitType);

            var totalAttack = unitDescriptor.Attack;

            totalAttack = boostsBag.IncreaseByPercent(totalAttack, BoostKind.UnitsAttackPercent);

            // Kinds not listed here keep only the general bonus.
            switch (unitType.Kind)
            {
                case CombatUnitKind.Archers:
                    {
                        totalAttack = boostsBag.IncreaseByPercent(totalAttack, BoostKind.ArchersAttackPercent);
                    }
                    break;

                case CombatUnitKind.Beasts:
                    {
                        totalAttack = boostsBag.IncreaseByPercent(totalAttack, BoostKind.BeastsAttackPercent);
                    }
                    break;

                case CombatUnitKind.Cavalry:
                    {
                        totalAttack = boostsBag.IncreaseByPercent(totalAttack, BoostKind.CavalryAttackPercent);
                    }
                    break;

                case CombatUnitKind.Infantry:
                    {
                        totalAttack = boostsBag.IncreaseByPercent(totalAttack, BoostKind.InfantryAttackPercent);
                    }
                    break;

                case CombatUnitKind.Siege:
                    {
                        totalAttack = boostsBag.IncreaseByPercent(totalAttack, BoostKind.SiegeAttackPercent);
                    }
                    break;

                case CombatUnitKind.Spies:
                    {
                        totalAttack = boostsBag.IncreaseByPercent(totalAttack, BoostKind.SpiesAttackPercent);
                    }
                    break;
            }

            return totalAttack;
        }

        /// <summary>
        /// Same two-step compounding as attack, using the defence bonuses: 100 with a general bonus
        /// of 100 and an infantry bonus of 100 gives 110, then 121.
        /// </summary>
        public static ulong GetTotalTroopDefense(this ISimpleBoostsBag boostsBag, IGameDataStorage gd, CombatUnitType unitType)
        {
            var unitDescriptor = gd.GetDescriptorForCombatUnit(unitType);

            var totalDefense = unitDescriptor.Defence;

            totalDefense = boostsBag.IncreaseByPercent(totalDefense, BoostKind.UnitsDefencePercent);

            switch (unitType.Kind)
            {
                case CombatUnitKind.Archers:
                    {
                        totalDefense = boostsBag.IncreaseByPercent(totalDefense, BoostKind.ArchersDefencePercent);
                    }
                    break;

                case CombatUnitKind.Beasts:
                    {
                        totalDefense = boostsBag.IncreaseByPercent(totalDefense, BoostKind.BeastsDefencePercent);
                    }
                    break;

                case CombatUnitKind.Cavalry:
                    {
                        totalDefense = boostsBag.IncreaseByPercent(totalDefense, BoostKind.CavalryDefencePercent);
                    }
                    break;

                case CombatUnitKind.Infantry:
                    {
                        totalDefense = boostsBag.IncreaseByPercent(totalDefense, BoostKind.InfantryDefencePercent);
                    }
                    break;

                case CombatUnitKind.Siege:
                    {
                        totalDefense = boostsBag.IncreaseByPercent(totalDefense, BoostKind.SiegeDefencePercent);
                    }
                    break;

                case CombatUnitKind.Spies:
                    {
                        totalDefense = boostsBag.IncreaseByPercent(totalDefense, BoostKind.SpiesDefencePercent);
                    }
                    break;
            }

            return totalDefense;
        }

        /// <summary>
        /// Health gets only the general units bonus, with no per-kind step.
        /// </summary>
        public static ulong GetTotalTroopHealth(this ISimpleBoostsBag boostsBag, IGameDataStorage gd, CombatUnitType unitType)
        {
            var unitDescriptor = gd.GetDescriptorForCombatUnit(unitType);

            var totalHealth = unitDescriptor.Health;

            totalHealth = boostsBag.IncreaseByPercent(totalHealth, BoostKind.UnitsHealthPercent);
            
            return totalHealth;
        }

        public static ulong GetMinimalAmountOfTroopsToStartJointAttackImmediately(this ISimpleBoostsBag boostsBag)
        {
            // A quarter of the joint-attack troop value, truncated: 1000 gives 250 and 3 gives 0.
            return (ulong)(boostsBag.GetCurrentValue(BoostKind.TroopsInJointAttackValue) * 0.25);
        }

        /// <summary>
        /// On only when the immunity flag equals exactly 1.
        /// </summary>
        public static bool IsShieldOn(this ISimpleBoostsBag boostBag)
        {
            return boostBag.GetCurrentValue(BoostKind.AttackImmuneFlag) == 1;
        }

        public static bool IsSecondResearcherActive(this ISimpleBoostsBag boostBag)
        {
            return boostBag.GetCurrentValue(BoostKind.SecondResearch) == 1;
        }

        public static bool IsSecondBuilderActive(this ISimpleBoostsBag boostBag)
        {
            return boostBag.GetCurrentValue(BoostKind.SecondBuild) == 1;
        }

        /// <summary>
        /// The energy regenerated per minute is the game constant, or 3.0 when that constant is 0,
        /// raised by the regeneration percent: 3.0 with 500 gives 4.5.
        /// </summary>
        public static double GetHeroEnergyRegenerationPerMinute(this ISimpleBoostsBag boostsBag, IGameDataStorage gd)
        {
            // The game constants are fetched twice, once to test the value and once to read it.
            var baseValue = gd.GetGameConsts().HeroEnergyRegenerationPerMinuteBase != 0 ? gd.GetGameConsts().HeroEnergyRegenerationPerMinuteBase : 3.0;

            return IncreaseByPercent(boostsBag, baseValue, BoostKind.HeroEnergyRegenerationPercent);
        }

        /// <summary>
        /// Sums values per kind across all the lists, so duplicate kinds in one list or in several
        /// lists fold into one entry: two lists with a kind at 100 and 50 give a single entry of
        /// 150. foreach over a null list throws.
        /// </summary>
        public static SimpleBoostsList MergeBoostsLists(params SimpleBoostsList[] boostLists)
        {
            Dictionary<BoostKind, ulong> deDupedList = new Dictionary<BoostKind, ulong>();

            foreach (var list in boostLists)
            {
                foreach (var el in list.Boosts)
                {
                    if (!deDupedList.ContainsKey(el.Kind))
                    {
                        deDupedList[el.Kind] = 0;
                    }
                    deDupedList[el.Kind] += el.Value;
                }
            }
            
            // The output order follows the dictionary's enumeration, not the input order.
            return new SimpleBoostsList { Boosts = deDupedList.Select(x => new SimpleBoostValue { Kind = x.Key, Value = x.Value }).ToList() };
        }

        /// <summary>
        /// Entries are keyed by BoostWithProvider, so the same kind from different providers stays
        /// separate. Entries are summed only when their keys compare equal under the dictionary's
        /// default comparer.
        /// </summary>
        public static ExtendedBoostList MergeBoostsLists(params ExtendedBoostList[] boostLists)
        {
            Dictionary<BoostWithProvider, ulong> deDupedList = new Dictionary<BoostWithProvider, ulong>();

            foreach (var list in boostLists)
            {
                foreach (var el in list.Boosts)
                {
                    if (!deDupedList.ContainsKey(el.BoostWithProvider))
                    {
                        deDupedList[el.BoostWithProvider] = 0;
                    }
                    deDupedList[el.BoostWithProvider] += el.Value;
                }
            }

            return new ExtendedBoostList { Boosts = deDupedList.Select(x => new BoostValueWithProvider { BoostWithProvider = x.Key, Value = x.Value }).ToList() };
        }

        /// <summary>
        /// Same summing per kind, but over loose boost values instead of lists.
        /// </summary>
        public static SimpleBoostsList MergeBoostsLists(params SimpleBoostValue[] boostLists)
        {
            Dictionary<BoostKind, ulong> deDupedList = new Dictionary<BoostKind, ulong>();

            foreach (var el in boostLists)
            {
                if (!deDupedList.ContainsKey(el.Kind))
                {
                    deDupedList[el.Kind] = 0;
                }
                deDupedList[el.Kind] += el.Value;
            }

            return new SimpleBoostsList { Boosts = deDupedList.Select(x => new SimpleBoostValue { Kind = x.Key, Value = x.Value }).ToList() };
        }

        /// <summary>
        /// Returns a new list holding only the wall defence percent entries, and leaves the source
        /// list as it is.
        /// </summary>
        public static ExtendedBoostList GetCityAppliableToAllBoosts(this ExtendedBoostList me)
        {
            return new ExtendedBoostList()
                   {
                       Boosts = me.Boosts.Where(x => x.BoostWithProvider.BoostKind == BoostKind.WallDefencePercent).ToList()
                   };
        }
    }
}
