/*
 * Prerequisite kinds for game actions, each a small value holder checked by double dispatch. Visit
 * calls the visitor method matching its own type, so the logic of whether a requirement is met
 * lives in the IRequirementVisitor implementation. Only InventoryItemRequirement passes the
 * current ticks along; the others ignore them.
 */
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.RequirementsSystem
{
    /// <summary>
    /// Carries a building type and level for the visitor to check; this is the only requirement
    /// here that also implements IRequiredForGold.
    /// </summary>
    public class BuildingRequirement : IRequirement, IRequiredForGold
    {
        public BuildingType BuildingType { get; }
        public int Level { get; }

        public BuildingRequirement(BuildingType buildingType, int level)
        {
            BuildingType = buildingType;
            Level = level;
        }

        public override string ToString()
        {
            return $"BuildingType: {BuildingType}, Level: {Level}";
        }

        public void Visit(IRequirementVisitor visitor, LocalTicks currentTicks)
        {
            visitor.VisitBuildingRequirement(this);
        }
    }

    /// <summary>
    /// Holds no data; what counts as an empty queue is up to the visitor, and the hero-train
    /// variant below works the same way.
    /// </summary>
    public class BuildQueueIsEmptyRequirement : IRequirement
    {
        public BuildQueueIsEmptyRequirement()
        {
        }

        public void Visit(IRequirementVisitor visitor, LocalTicks currentTicks)
        {
            visitor.VisitBuildQueueIsEmptyRequirement(this);
        }
    }
    public class HeroTrainQueueIsEmptyRequirement : IRequirement
    {
        public HeroTrainQueueIsEmptyRequirement()
        {
        }

        public void Visit(IRequirementVisitor visitor, LocalTicks currentTicks)
        {
            visitor.VisitHeroTrainQueueIsEmptyRequirement(this);
        }
    }

    public class InventoryItemRequirement : IRequirement
    {
        public string InventoryItemId { get; private set; }
        /// <summary>
        /// Unsigned, so a required amount can never be negative.
        /// </summary>
        public ulong Amount { get; private set; }

        public InventoryItemRequirement(string inventoryItemId, ulong amount)
        {
            InventoryItemId = inventoryItemId;
            Amount = amount;
        }

        public override string ToString()
        {
            return $"InventoryItemId: {InventoryItemId}, Amount: {Amount}";
        }

        public void Visit(IRequirementVisitor visitor, LocalTicks currentTicks)
        {
            visitor.VisitInventoryItemRequirement(this, currentTicks);
        }
    }
}
