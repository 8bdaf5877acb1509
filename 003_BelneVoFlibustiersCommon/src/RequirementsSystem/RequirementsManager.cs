/*
 * Validates game actions by giving each public Validate call its own RequirementsCollector, so no
 * state carries between validations. Each call looks up a descriptor, applies boosts to time and
 * resource costs, lets Collect price resources and check building, research and talent
 * prerequisites, adds queue or beast-limit failures, then calls FinalizeInventoryRequirements and
 * copies the totals into a ValidationResult. Heal and resurrection share ValidateWithCostReduce,
 * which prices a list of troops at a percentage of their training cost. The CanTriggered methods
 * are separate yes/no checks on energy, reagents, dead troops and time boosters.
 */
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.ResearchSystem;
using BelneVo.Flibustiers.Common.ResourceSystem;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVo.Flibustiers.Common.RequirementsSystem
{
    public class RequirementsManager
    {
        private readonly ISimpleBoostsBag _boostsBag;

        private readonly IHeroTalentsManager _heroTalentsManager;

        private readonly IUserArmyManager _userArmyManager;
        private readonly CityManager _cityManager;
        private readonly IInventory _inventory;
        private readonly IResearchManager _researchManager;
        private readonly IGameDataStorage _gameDataStorage;

        public RequirementsManager(
            IInventory inventory,
            CityManager cityManager,
            IUserArmyManager userArmyManager,
            IResearchManager researchManager,
            IGameDataStorage gameDataStorage,
            ISimpleBoostsBag boostsBag,
            IHeroTalentsManager heroTalentsManager)
        {
            _inventory = inventory;
            _cityManager = cityManager;
            _userArmyManager = userArmyManager;
            _researchManager = researchManager;
            _gameDataStorage = gameDataStorage;
            _boostsBag = boostsBag;
            _heroTalentsManager = heroTalentsManager;
        }

        /// <summary>
        /// Prices training troopsToTrain units: gold is the per-unit gold times the count with no
        /// boost, time is cut by TrainSpeedPercent, and each resource is multiplied by the count
        /// before the unit's cost-reduce boost applies (5 wood per unit for 20 units gives 100,
        /// then reduced).
        /// </summary>
        public ValidationResult ValidateCombatUnitRequirement(CombatUnitType unitType, ulong troopsToTrain, Shared.LocalTicks currentTicks)
        {
            var тroopDescriptor = _gameDataStorage.GetDescriptorForCombatUnit(unitType);
            var collector = new RequirementsCollector(_researchManager, _inventory, _cityManager, _heroTalentsManager, shouldSkipNonResourceRequirements: false);

            ulong reducedByBonusesGold = тroopDescriptor.Gold * troopsToTrain;
            ulong cappedByBonusesTimeInSecs = _boostsBag.DecreaseByPercent(тroopDescriptor.TimeInSecs * troopsToTrain, BoostKind.TrainSpeedPercent);
            var unitBoost = GDConsts.UnitToCostReduceMap[unitType.Name];
            
            collector.Collect(тroopDescriptor, reducedByBonusesGold, cappedByBonusesTimeInSecs, resource => _boostsBag.DecreaseByPercent(resource * troopsToTrain, unitBoost));

            // A busy queue is a plain failure, so CanBuildForGold is left as it is.
            if (!_userArmyManager.IsTrainQueueEmpty())
            {
                collector.AddFailedRequirement(new TroopTrainQueueIsEmptyRequirement());
            }

            // Has to follow every Collect and queue check, because it merges resource lines,
            // compares them with the inventory and settles the gold option from the final
            // GoldPrice.
            collector.FinalizeInventoryRequirements(currentTicks);

            return new ValidationResult(collector.TimeInSecs, collector.AllRequirements, collector.FailedRequirements, collector.ResourcePrice, collector.GoldPrice, collector.CanBuildForGold);
        }

        /// <summary>
        /// Same pricing as ValidateCombatUnitRequirement, plus a check on the beasts queue and on
        /// the total beast size after training.
        /// </summary>
        public ValidationResult ValidateBeastsUnitRequirement(CombatUnitType unitType, ulong troopsToTrain, Shared.LocalTicks currentTicks)
        {
            var тroopDescriptor = _gameDataStorage.GetDescriptorForCombatUnit(unitType);
            var collector = new RequirementsCollector(_researchManager, _inventory, _cityManager, _heroTalentsManager, shouldSkipNonResourceRequirements: false);

            ulong reducedByBonusesGold = тroopDescriptor.Gold * troopsToTrain;
            ulong cappedByBonusesTimeInSecs = _boostsBag.DecreaseByPercent(тroopDescriptor.TimeInSecs * troopsToTrain, BoostKind.TrainSpeedPercent);
            var unitBoost = GDConsts.UnitToCostReduceMap[unitType.Name];

            collector.Collect(тroopDescriptor, reducedByBonusesGold, cappedByBonusesTimeInSecs, resource => _boostsBag.DecreaseByPercent(resource * troopsToTrain, unitBoost));

            if (!_userArmyManager.IsBeastsTrainQueueEmpty())
            {
                collector.AddFailedRequirement(new BeastsTrainQueueIsEmptyRequirement());
            }

            // The limit counts size, not heads: 4 beasts of size 3 add 12.
            ulong size = troopsToTrain * тroopDescriptor.Size;

            CheckBeastsCount(size, collector);

            collector.FinalizeInventoryRequirements(currentTicks);

            return new ValidationResult(collector.TimeInSecs, collector.AllRequirements, collector.FailedRequirements, collector.ResourcePrice, collector.GoldPrice, collector.CanBuildForGold);
        }

        /// <summary>
        /// Adds amount times descriptor Size for every beast in both training queues, the city,
        /// healing in progress and outside the city, and fails when that total plus sizeToAdd
        /// exceeds the BeastsMaxAliveNumberValue boost. Example: 80 present, 30 to add, limit 100
        /// gives 110 and fails; 20 to add gives exactly 100 and passes.
        /// </summary>
        private void CheckBeastsCount(ulong sizeToAdd, RequirementsCollector collector)
        {
            UserArmyState userTroops = _userArmyManager.UserArmy;

            // The sum runs in long because Enumerable.Sum has no ulong overload; the Kind filter
            // drops non-beast troops sharing these lists.
            var currentBeastsSize = (ulong)userTroops.TrainQueue.Concat(
                userTroops.BeastsTrainQueue).Concat(userTroops.CityTroops).Concat(
                userTroops.HealingQueues.SelectMany(x => x.InProgress.Troops)).Concat(userTroops.OutOfCityTroops).Where(
                troop => troop.CombatUnitType.Kind == CombatUnitKind.Beasts).Sum(
                troop => (long)(troop.Amount * _gameDataStorage.GetDescriptorForCombatUnit(troop.CombatUnitType).Size));

            ulong maxBeastsNumberValue = _boostsBag.GetCurrentValue(BoostKind.BeastsMaxAliveNumberValue);

            if (currentBeastsSize + sizeToAdd > maxBeastsNumberValue)
            {
                // Being over the limit also clears CanBuildForGold.
                collector.AddFailedAlways(new BeastsMaximumAliveRequirement());
            }
        }

        /// <summary>
        /// Prices one building level: time is cut by BuildingSpeedPercent, while gold and resources
        /// come from the descriptor unchanged through the identity resource boost.
        /// </summary>
        public ValidationResult ValidateBuildingRequirements(BuildingType buildingType, int level, Shared.LocalTicks currentTicks)
        {
            var buildingDescriptor = _gameDataStorage.GetDescriptorForBuilding(buildingType, level);

            var collector = new RequirementsCollector(_researchManager, _inventory, _cityManager, _heroTalentsManager, shouldSkipNonResourceRequirements: false);

            ulong cappedByBonusesTimeInSecs = _boostsBag.DecreaseByPercent(buildingDescriptor.TimeInSecs, BoostKind.BuildingSpeedPercent);
            collector.Collect(buildingDescriptor, buildingDescriptor.Gold, cappedByBonusesTimeInSecs, resource => resource);

            // Builder availability depends on whether the second-builder boost is active; no free
            // builder is a plain failure and leaves the gold option alone.
            if (!_cityManager.CheckForAvailableBuilders(_boostsBag.IsSecondBuilderActive()))
            {
                collector.AddFailedRequirement(new BuildQueueIsEmptyRequirement());
            }

            collector.FinalizeInventoryRequirements(currentTicks);

            return new ValidationResult(collector.TimeInSecs, collector.AllRequirements, collector.FailedRequirements, collector.ResourcePrice, collector.GoldPrice, collector.CanBuildForGold);
        }

        public ValidationResult ValidateResearchRequirement(string researchId, int level, Shared.LocalTicks currentTicks)
        {
            var researchDescriptor = _gameDataStorage.GetDescriptorForResearch(researchId, level);
            var collector = new RequirementsCollector(_researchManager, _inventory, _cityManager, _heroTalentsManager, shouldSkipNonResourceRequirements: false);

            // Research time is cut by ResearchSpeedPercent; gold and resources stay unboosted.
            ulong cappedByBonusesTimeInSecs = _boostsBag.DecreaseByPercent(researchDescriptor.TimeInSecs, BoostKind.ResearchSpeedPercent);
            collector.Collect(researchDescriptor, researchDescriptor.Gold, cappedByBonusesTimeInSecs, resource => resource);

            if (!_researchManager.CheckForAvailableResearchers(_boostsBag.IsSecondResearcherActive()))
            {
                collector.AddFailedRequirement(new ResearchQueueIsEmptyRequirement());
                // If every researcher is busy and this research is itself in ResearchUpgrading,
                // gold is ruled out as well; a different busy research only adds the plain
                // failure.
                var state = _researchManager.GetCurrentResearchState(researchId);

                if (state != null && state == ResearchState.ResearchUpgrading)
                {
                    collector.CanBuildForGold = false;
                }
            }

            collector.FinalizeInventoryRequirements(currentTicks);

            return new ValidationResult(collector.TimeInSecs, collector.AllRequirements, collector.FailedRequirements, collector.ResourcePrice, collector.GoldPrice, collector.CanBuildForGold);
        }

        /// <summary>
        /// Heals at 60 percent of the troops' gold and resource cost and 60 percent of their
        /// training time, that time share first shrunk by HealTimePercent and then per troop by
        /// UnitsHealingSpeedPercent. Building, research and talent prerequisites are skipped, and a
        /// busy heal queue is reported as HeroTrainQueueIsEmptyRequirement.
        /// </summary>
        public ValidationResult ValidateCombatUnitRequirementForHeal(List<Troop> unitsForHeal, Shared.LocalTicks currentTicks)
        {
            return ValidateWithCostReduce(unitsForHeal, 60, _boostsBag.DecreaseByPercent(60, BoostKind.HealTimePercent), currentTicks, true, (collector) =>
            {
                if (!_userArmyManager.IsHealQueueEmpty())
                {
                    collector.AddFailedRequirement(new HeroTrainQueueIsEmptyRequirement());
                }
            });
        }

        /// <summary>
        /// Resurrects at 60 percent of the cost, reduced by the RessurectionCostPercent boost, with
        /// zero time, no queue check and prerequisites skipped.
        /// </summary>
        public ValidationResult ValidateCombatUnitRequirementForResurrect(List<Troop> unitsForRessurection, Shared.LocalTicks currentTicks)
        {
            return ValidateWithCostReduce(unitsForRessurection, _boostsBag.DecreaseByPercent(60, BoostKind.RessurectionCostPercent), 0, currentTicks, true);
        }

        /// <summary>
        /// Returns true when stored energy cannot pay for attacking this monster, and false for a
        /// null monster or one with no descriptor.
        /// </summary>
        public bool CanTriggeredCaptainEnergy(AttackMonsterIdWithLevel monster, Shared.LocalTicks currentTicks)
        {
            if (monster == null)
            {
                return false;
            }

            if (_gameDataStorage.GetMonsterDescriptor(monster.MonsterKindId, monster.Level) == null)
            {
                return false;
            }

            long inventoryValue = (long)_inventory.Get(ItemIds.Energy.Str, currentTicks);
            long energyCost = _boostsBag.GetHeroEnergyCost(_gameDataStorage, monster.MonsterKindId, monster.Level);

            // An enhanced attack costs a whole multiple of the base cost, at least two: with cost
            // 10, energy 35 gives 3 × 10 = 30, no lack; energy 15 gives 2 × 10 = 20, a lack. So it
            // only reports a lack below twice the cost; the energyCost > 0 guard keeps the
            // division off zero.
            if (energyCost > 0 && monster.EnhancedAttack)
            {
                energyCost = Math.Max(2, inventoryValue / energyCost) * energyCost;
            }

            return inventoryValue < energyCost;
        }

        /// <summary>
        /// Returns false as soon as one material has a Number above zero but below its descriptor's
        /// MaxLevel and a Count of at least four; otherwise, an empty material list included, it
        /// returns true.
        /// </summary>
        public bool CanTriggeredReagentsLack()
        {
            foreach (var material in _inventory.GetItemsByKind(ItemKind.Material))
            {
                var descriptor = _gameDataStorage.GetMaterialDescriptor(material.CroppedId);
                if (material.Number > 0 && material.Number < (ulong)descriptor.MaxLevel && material.Count >= GDConsts.MaterialAmountToCombine) return false;
            }
            return true;
        }

        public bool CanTriggeredRessurection()
        {
            return _userArmyManager.UserArmy.DeadTroops.Count > 0;
        }

        /// <summary>
        /// Returns true when all time boost cards together fall short of the timer's time excluding
        /// boosts; a null timer gives false.
        /// </summary>
        public bool CanTriggeredBoostersLack(TimerInfo timerInfo)
        {
            if (timerInfo == null)
            {
                return false;
            }

            // Check if we have enough BoostersTime to apply
            var boostersSecs = _inventory.GetItemsByKind(ItemKind.CardTimeBoost).Sum(x => (double)x.Count * x.Number);
            // Each card type gives Count × Number seconds, e.g. 3 cards of 300 and 2 of 900 give
            // 2700; doubles are used because Sum has no ulong overload.
            return boostersSecs < timerInfo.OverallTimeExcludingBoostSeconds();
        }

        /// <summary>
        /// Prices a list of troops with one shared collector: each entry's Collect adds its time,
        /// its unscaled gold and its scaled resources, beast sizes are summed for a single limit
        /// check, and gold is scaled once at the end. costActionPercents and healTimePercents are
        /// percentages of the full training price and time.
        /// </summary>
        private ValidationResult ValidateWithCostReduce(List<Troop> unitsForHeal, ulong costActionPercents, ulong healTimePercents, Shared.LocalTicks currentTicks, bool shouldSkipNonResourceRequirements, Action<RequirementsCollector> additionalCheck = null)
        {
            var requirementsCollector = new RequirementsCollector(_researchManager, _inventory, _cityManager, _heroTalentsManager, shouldSkipNonResourceRequirements);

            ulong beastsSize = 0;
            ulong totalTroopsCount = 0;

            foreach (var units in unitsForHeal)
            {
                totalTroopsCount += units.Amount;
                var unitDescriptor = _gameDataStorage.GetDescriptorForCombatUnit(units.CombatUnitType);

                ulong reducedByBonusesGold = unitDescriptor.Gold * units.Amount;
                // A healTimePercents of 0 means no time. Example: 100 s per unit at 60 percent for
                // 10 units gives 60 × 10 = 600 s, then cut by UnitsHealingSpeedPercent; the
                // percent is applied to one unit first, so its rounding down happens before
                // multiplying.
                ulong cappedByBonusesTimeInSecs = healTimePercents == 0
                    ? 0
                    : _boostsBag.DecreaseByPercent((unitDescriptor.TimeInSecs * healTimePercents / 100) * units.Amount, BoostKind.UnitsHealingSpeedPercent);

                // 50 of a resource per unit, 10 units at 60 percent give 50 × 10 × 60 / 100 = 300;
                // entries asking for the same item are merged when finalizing.
                requirementsCollector.Collect(unitDescriptor, reducedByBonusesGold, cappedByBonusesTimeInSecs, resource => resource * units.Amount * costActionPercents / 100);

                if (units.CombatUnitType.Kind == CombatUnitKind.Beasts)
                {
                    beastsSize += units.Amount * unitDescriptor.Size;
                }
            }

            // Only checked when the list holds beasts; going over the limit rules out gold for the
            // whole action.
            if (beastsSize != 0)
            {
                CheckBeastsCount(beastsSize, requirementsCollector);
            }

            // Scaling happens before finalizing, so the affordability check sees the scaled price.
            requirementsCollector.GoldPrice = requirementsCollector.GoldPrice * costActionPercents / 100;

            // Keeps a non-empty action from becoming free: gold 1 at 60 percent rounds to 0 and is
            // raised to 1. An empty list keeps 0, which then disables the gold option.
            if (requirementsCollector.GoldPrice == 0 && totalTroopsCount != 0)
            {
                requirementsCollector.GoldPrice = 1;
            }

            // Runs after pricing so an extra check, such as the heal queue test, lands in the same
            // collector before finalizing.
            additionalCheck?.Invoke(requirementsCollector);

            requirementsCollector.FinalizeInventoryRequirements(currentTicks);

            return new ValidationResult(
                requirementsCollector.TimeInSecs,
                requirementsCollector.AllRequirements,
                requirementsCollector.FailedRequirements,
                requirementsCollector.ResourcePrice,
                requirementsCollector.GoldPrice,
                requirementsCollector.CanBuildForGold
            );
        }

        /// <summary>
        /// Checks a talent's prerequisites and resource price with no time or gold; the result
        /// always reports zero time, zero gold and no gold option.
        /// </summary>
        public ValidationResult ValidateTalentRequirements(string talentId, Shared.LocalTicks currentTicks)
        {
            var talentDescriptor = _gameDataStorage.GetDescriptorForTalent(talentId);
            var collector = new RequirementsCollector(_researchManager, _inventory, _cityManager, _heroTalentsManager, shouldSkipNonResourceRequirements: false);

            collector.Collect(talentDescriptor, 0, 0, resource => resource);

            collector.FinalizeInventoryRequirements(currentTicks);

            return new ValidationResult(0, collector.AllRequirements, collector.FailedRequirements, collector.ResourcePrice, 0, false);
        }

        /// <summary>
        /// Per-validation accumulator: Collect may run many times to add time, gold and resource
        /// lines and to record unmet prerequisites, and FinalizeInventoryRequirements runs once at
        /// the end to total resources and decide the gold option.
        /// </summary>
        private class RequirementsCollector
        {
            private readonly IResearchManager _researchManager;
            private readonly IInventory _inventory;
            private readonly ICityManager _cityManager;
            private readonly IHeroTalentsManager _talentsManager;
            /// <summary>
            /// True for heal and resurrection: building, research and talent checks return at once,
            /// while resource prices are still gathered.
            /// </summary>
            private readonly bool _shouldSkipNonResourceRequirements;

            public ulong TimeInSecs;
            public ulong GoldPrice;

            /// <summary>
            /// Only the two AddFailed methods add here; prerequisite and inventory failures go to
            /// FailedRequirements alone.
            /// </summary>
            public readonly List<IRequirement> AllRequirements = new List<IRequirement>();
            public readonly List<IRequirement> FailedRequirements = new List<IRequirement>();
            public readonly LootBag ResourcePrice = new LootBag();
            /// <summary>
            /// Starts true and is only ever cleared: by AddFailedAlways, by an unmet building,
            /// research or talent prerequisite, by the research-upgrading case, and finally by
            /// FinalizeInventoryRequirements.
            /// </summary>
            public bool CanBuildForGold = true;


            public RequirementsCollector(IResearchManager researchManager, IInventory inventory, ICityManager cityManager, IHeroTalentsManager talentsManager, bool shouldSkipNonResourceRequirements)
            {
                _researchManager = researchManager;
                _inventory = inventory;
                _cityManager = cityManager;
                _talentsManager = talentsManager;
                _shouldSkipNonResourceRequirements = shouldSkipNonResourceRequirements;
            }

            public void AddFailedRequirement(IRequirement requirement)
            {
                AllRequirements.Add(requirement);
                FailedRequirements.Add(requirement);
            }

            /// <summary>
            /// Same as AddFailedRequirement but also clears CanBuildForGold.
            /// </summary>
            public void AddFailedAlways(IRequirement requirement)
            {
                AllRequirements.Add(requirement);
                FailedRequirements.Add(requirement);
                CanBuildForGold = false;
            }

            public void AddResearchRequirement(string researchId, int level)
            {
                if (_shouldSkipNonResourceRequirements)
                {
                    return;
                }

                if (!_researchManager.IsResearchFinished(researchId, level))
                {
                    FailedRequirements.Add(new ResearchRequirement(researchId, level));
                    CanBuildForGold = false;
                }
            }

            public void AddHeroTalentRequirement(string talentId, int level)
            {
                if (_shouldSkipNonResourceRequirements)
                {
                    return;
                }

                if (_talentsManager.GetCurrentTalentLevel(talentId) < level)
                {
                    FailedRequirements.Add(new TalentRequirement(talentId, level));
                    CanBuildForGold = false;
                }
            }

            /// <summary>
            /// Only records the price line; whether the inventory covers it is decided when
            /// finalizing, after lines are merged.
            /// </summary>
            public void AddInventoryRequirement(string inventoryId, ulong requiredResources)
            {
                var resourceObj = new InventoryItem
                {
                    Itemid = inventoryId,
                    Count = requiredResources
                };

                ResourcePrice.Append(resourceObj);
            }

            public void AddBuildingRequirement(BuildingType buildingType, int level)
            {
                if (_shouldSkipNonResourceRequirements)
                {
                    return;
                }

                if (_cityManager.GetEffectiveLevelOfBuilding(buildingType) < level)
                {
                    FailedRequirements.Add(new BuildingRequirement(buildingType, level));
                    CanBuildForGold = false;
                }
            }

            /// <summary>
            /// Adds time and gold as given, then walks the descriptor's requirements; only
            /// inventory counts pass through resourceBoost, and an unknown RequirementType throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public void Collect(IRequirementsProvider descriptor, ulong goldPrice, ulong timeCost, Func<ulong, ulong> resourceBoost)
            {
                AddTime(timeCost);
                AddGold(goldPrice);

                foreach (var requirement in descriptor.Requirements)
                {
                    switch (requirement.RequirementType)
                    {
                        case RequirementType.InventoryRequirement:
                            var cappedByBonusesInventoryResource = resourceBoost.Invoke(requirement.InventoryCount);
                            AddInventoryRequirement(requirement.InventoryId, cappedByBonusesInventoryResource);
                            break;
                        case RequirementType.BuildingRequirement:
                            AddBuildingRequirement(requirement.Building.BuildingType, requirement.Building.Level);
                            break;
                        case RequirementType.ResearchRequirement:
                            AddResearchRequirement(requirement.ResearchRequirement.ResearchId, requirement.ResearchRequirement.Level);
                            break;
                        case RequirementType.HeroTalentRequirements:
                            AddHeroTalentRequirement(requirement.TalentRequirements.TalentId, requirement.TalentRequirements.Level);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            /// <summary>
            /// Merges lines per item id, so wood 300 and wood 200 from two troop types become one
            /// wood 500, then records each item the inventory at currentTicks cannot cover; such a
            /// shortfall leaves the gold option alone.
            /// </summary>
            public void FinalizeInventoryRequirements(Shared.LocalTicks currentTicks)
            {
                ResourcePrice.Items = new List<InventoryItem>(
                    ResourcePrice.Items
                        .GroupBy(item => item.Itemid)
                        .Select(items => new InventoryItem { Itemid = items.Key, Count = (ulong)items.Sum(item => (long)item.Count) }));

                foreach (var item in ResourcePrice.Items)
                {
                    var inventoryCount = _inventory.Get(item.Itemid, currentTicks);
                    if (item.Count > inventoryCount)
                    {
                        FailedRequirements.Add(new InventoryItemRequirement(item.Itemid, item.Count));
                    }
                }

                // Gold stays possible only if nothing ruled it out, the price is above zero and
                // the gold held covers it; a zero price always ends as false.
                CanBuildForGold = CanBuildForGold && GoldPrice != 0 && _inventory.Get(ItemIds.Gold.Str, currentTicks) >= GoldPrice;
            }

            public void AddTime(ulong timeInSecs)
            {
                TimeInSecs += timeInSecs;
            }

            public void AddGold(ulong gold)
            {
                GoldPrice += gold;
            }
        }
    }
}
