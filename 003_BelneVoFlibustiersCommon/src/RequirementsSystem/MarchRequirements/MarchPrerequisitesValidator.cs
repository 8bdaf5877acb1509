/*
 * Checks whether a hero may march on a monster and collects every unmet condition rather than
 * stopping at the first: no free march slot, a target level above the MonsterAttackLevelValue
 * boost, or the hero already marching. An empty list maps to MarchPrerequisitesSatisfied.True.
 * Example: MarchesNumberValue 3 with 3 active marches fails, since the limit must exceed the
 * active count; a target level equal to the attack level passes.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.HeroSystem;
using BelneVo.Flibustiers.Common.ResourceSystem;

namespace BelneVo.Flibustiers.Common.RequirementsSystem.MarchRequirements
{
    public static class MarchPrerequisitesValidator
    {
        public static MarchPrerequisitesSatisfied ValidateHeroOnMonsterAttackPrerequisites(
                IEssentialKingdomCellObject target,
                IHeroManager heroManager,
                ISimpleBoostsBag boosts,
                int amountOfActiveMarches
            )
        {
            var failedPrerequisitesIds = new List<FailedMarchPrerequisitesId>();

            if (boosts.GetCurrentValue(BoostKind.MarchesNumberValue) <= (ulong)amountOfActiveMarches)
            {
                failedPrerequisitesIds.Add(FailedMarchPrerequisitesId.MarchCapacityReached);
            }

            if (boosts.GetCurrentValue(BoostKind.MonsterAttackLevelValue) < (ulong)target.ObjectLevel)
            {
                failedPrerequisitesIds.Add(FailedMarchPrerequisitesId.MonsterLevelTooHigh);
            }

            if (heroManager.HeroInfo.InMarch != null)
            {
                failedPrerequisitesIds.Add(FailedMarchPrerequisitesId.HeroAway);
            }

            return failedPrerequisitesIds.Count == 0
                ? MarchPrerequisitesSatisfied.True
                : MarchPrerequisitesSatisfied.False(failedPrerequisitesIds);
        }
    }
}
