/*
 * Queries researcher availability and research progress; GetCurrentResearchState returns a
 * nullable value, so callers must handle null.
 */
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.ResearchSystem {
    public interface IResearchManager {
        bool CheckForAvailableResearchers(bool isAdditionalResearcherActivated);
        ResearchState? GetCurrentResearchState(string researchId);
        bool IsResearchFinished(string researchId, int level);
    }
}
