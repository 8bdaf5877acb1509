/*
 * Names a hero talent and the level it must reach; the collector adds one when the current talent
 * level is lower, and Visit routes it to VisitHeroTalentRequirement.
 */
namespace BelneVo.Flibustiers.Common.RequirementsSystem
{
    public class TalentRequirement : IRequirement
    {
        public string TalentId { get; }

        public int Level { get; }

        public TalentRequirement(string talentId, int level)
        {
            TalentId = talentId;
            Level = level;
        }

        public override string ToString() => $"{nameof(TalentId)}: {TalentId}, {nameof(Level)}: {Level}";

        public void Visit(IRequirementVisitor visitor, Shared.LocalTicks currentTicks) => visitor.VisitHeroTalentRequirement(this);
    }
}
