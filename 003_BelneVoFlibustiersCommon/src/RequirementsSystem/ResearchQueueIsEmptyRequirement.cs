/*
 * Marker failure added when no researcher is free; it holds no data and only dispatches to its
 * visitor method.
 */
namespace BelneVo.Flibustiers.Common.RequirementsSystem
{
    public class ResearchQueueIsEmptyRequirement
      : IRequirement
    {
        public ResearchQueueIsEmptyRequirement()
        {
        }

        public void Visit(IRequirementVisitor visitor, Shared.LocalTicks currentTicks) => visitor.VisitResearchQueueIsEmptyRequirement(this);
    }
}
