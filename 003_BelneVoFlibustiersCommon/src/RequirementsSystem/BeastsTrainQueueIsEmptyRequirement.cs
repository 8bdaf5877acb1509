/*
 * Marker failure for a busy beasts training queue; it carries no data, and adding it leaves the
 * gold option untouched.
 */
namespace BelneVo.Flibustiers.Common.RequirementsSystem
{
    public class BeastsTrainQueueIsEmptyRequirement
      : IRequirement
    {
        public BeastsTrainQueueIsEmptyRequirement()
        {
        }

        public void Visit(IRequirementVisitor visitor, Shared.LocalTicks currentTicks) => visitor.VisitBeastsTrainQueueIsEmptyRequirement(this);
    }
}
