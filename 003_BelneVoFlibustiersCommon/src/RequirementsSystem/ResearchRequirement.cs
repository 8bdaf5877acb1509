/*
 * Names a research and the level that must be finished; the manager's collector adds one for each
 * unmet research prerequisite, and Visit routes it to the visitor's research handler.
 */
namespace BelneVo.Flibustiers.Common.RequirementsSystem
{
    public class ResearchRequirement
      : IRequirement
      , IRequiredForGold
    {
        public ResearchRequirement(string researchId, int level)
        {
            ResearchId = researchId;
            Level = level;
        }

        public string ResearchId { get; }

        public int Level { get; }

        public override string ToString() => $"ResearchType: {ResearchId}, Level: {Level}";

        public void Visit(IRequirementVisitor visitor, Shared.LocalTicks currentTicks) => visitor.VisitResearchRequirement(this);
    }
}
