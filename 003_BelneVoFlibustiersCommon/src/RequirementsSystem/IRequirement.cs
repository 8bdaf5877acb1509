/*
 * Defines a visitor pattern for requirement checks: an IRequirement accepts an
 * IRequirementVisitor, and the visitor has one method for each concrete requirement type.
 */
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.RequirementsSystem
{
    public interface IRequirement
    {
        /// <summary>
        /// currentTicks reaches the visitor only through VisitInventoryItemRequirement; every other
        /// visit method takes just the requirement.
        /// </summary>
        void Visit(IRequirementVisitor visitor, LocalTicks currentTicks);
    }

    public interface IRequirementVisitor
    {
        /// <summary>
        /// Adding a requirement type means adding a method here, and every visitor implementation
        /// must then implement that method before the code compiles.
        /// </summary>
        void VisitBuildingRequirement(BuildingRequirement buildingRequirement);
        void VisitBuildQueueIsEmptyRequirement(BuildQueueIsEmptyRequirement buildQueueEmptyRequirement);
        void VisitHeroTrainQueueIsEmptyRequirement(HeroTrainQueueIsEmptyRequirement heroTrainQueueIsEmptyRequirement);
        void VisitResearchQueueIsEmptyRequirement(ResearchQueueIsEmptyRequirement researchQueueIsEmptyRequirement);
        void VisitTroopTrainQueueIsEmptyRequirement(TroopTrainQueueIsEmptyRequirement troopTrainQueueIsEmptyRequirement);
        void VisitBeastsTrainQueueIsEmptyRequirement(BeastsTrainQueueIsEmptyRequirement breastsTrainQueueIsEmptyRequirement);
        void VisitBeastsMaximumAliveRequirementRequirement(BeastsMaximumAliveRequirement beastsMaximumAliveRequirement);
        void VisitResearchRequirement(ResearchRequirement researchRequirement);
        void VisitInventoryItemRequirement(InventoryItemRequirement inventoryItemRequirement, LocalTicks currentTicks);
        void VisitHeroTalentRequirement(TalentRequirement talentRequirement);
    }
}
