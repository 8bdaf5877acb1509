/*
 * Marker failure for going past the beast size limit; the manager adds it through AddFailedAlways,
 * which also rules out paying gold.
 */
namespace BelneVo.Flibustiers.Common.RequirementsSystem
{
    public class BeastsMaximumAliveRequirement
      : IRequirement
    {
        public BeastsMaximumAliveRequirement()
        {
        }

        public void Visit(IRequirementVisitor visitor, Shared.LocalTicks currentTicks) => visitor.VisitBeastsMaximumAliveRequirementRequirement(this);
    }
}
