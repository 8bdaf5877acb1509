using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
    /// <summary>
    /// How fast a march gathers and how much it carries: each troop's per-unit Capacity, MiningSpeed and
    /// GoldMiningSpeed (its CombatUnitDescriptor) times its amount, summed over the army, then raised by
    /// the Capacity, MiningSpeedPercent and GoldMiningSpeedPercent boosts (the hero's boosts count when
    /// the hero marches along).
    /// </summary>
    public static class ArmyGatheringStatsCalculator
    {
        public static MarchMiningCharacteristics GetMarchMiningCharacteristics(IExtendedBoostsBag boosts, bool withHero,
            ArmyState army, IGameDataStorage gd, ArmyState joiningArmy = null)
        {
            ulong capacity = 0;
            double miningSpeed = 0;
            double goldMiningSpeed = 0;
            var troops = new List<Troop>(army.Troops);
            if (joiningArmy != null)
            {
                troops.AddRange(joiningArmy.Troops);
            }
            foreach (var troop in troops)
            {
                var descr = gd.GetDescriptorForCombatUnit(troop.CombatUnitType);
                capacity += descr.Capacity * troop.Amount;
                miningSpeed += (double)descr.MiningSpeed * troop.Amount;
                goldMiningSpeed += (double)descr.GoldMiningSpeed * troop.Amount;
            }
            capacity = boosts.IncreaseByPercent(capacity, withHero, BoostKind.Capacity);
            return new MarchMiningCharacteristics
            {
                Capacity = capacity,
                GoldCapacity = capacity,
                MiningSpeed = boosts.IncreaseByPercent(miningSpeed, withHero, BoostKind.MiningSpeedPercent),
                GoldMiningSpeed = boosts.IncreaseByPercent(goldMiningSpeed, withHero, BoostKind.GoldMiningSpeedPercent),
            };
        }
    }
}
