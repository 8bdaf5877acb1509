/*
 * Marker failure added when the troop training queue is busy; it holds no data and only dispatches
 * to its visitor method.
 */
namespace BelneVo.Flibustiers.Common.RequirementsSystem
{
    public class TroopTrainQueueIsEmptyRequirement
      : IRequirement
    {
        public TroopTrainQueueIsEmptyRequirement()
        {
        }

        public void Visit(IRequirementVisitor visitor, Shared.LocalTicks currentTicks) => visitor.VisitTroopTrainQueueIsEmptyRequirement(this);
    }
}
