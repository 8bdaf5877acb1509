/*
 * Marks a requirement that the player may also satisfy by paying gold.
 */
namespace BelneVo.Flibustiers.Common.RequirementsSystem
{
    public interface IRequiredForGold
    {
    }
}
