/*
 * Reads the current level of a talent identified by its string id.
 */
namespace BelneVo.Flibustiers.Common.ResourceSystem {
    public interface IHeroTalentsManager {
        int GetCurrentTalentLevel(string talentId);
    }
}
