/*
 * Immutable summary of one validation, built by RequirementsManager from its collector: boosted
 * time, merged resource price, gold price, and the lists of recorded and failed requirements.
 * Plain success depends only on FailedRequirements being empty, while AreGoldRequirementsSatisfied
 * separately says whether paying gold is both allowed and affordable.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.RequirementsSystem
{
    public class ValidationResult
    {
        public ulong TimeInSecs { get; }
        public LootBag ResourcePrice { get; }
        public List<IRequirement> FailedRequirements { get; }
        public List<IRequirement> AllRequirements { get; }

        public bool AreRequirementsSatisfied => FailedRequirements.Count == 0;

        public ulong GoldPrice { get; }

        public bool AreGoldRequirementsSatisfied { get; }

        public ValidationResult(ulong timeInSecs, List<IRequirement> allRequirements, List<IRequirement> failedRequirements, LootBag resourcePrice, ulong goldPrice, bool areGoldRequirementsSatisfied)
        {
            TimeInSecs = timeInSecs;
            AllRequirements = allRequirements;
            FailedRequirements = failedRequirements;
            ResourcePrice = resourcePrice;
            GoldPrice = goldPrice;
            AreGoldRequirementsSatisfied = areGoldRequirementsSatisfied;
        }
    }
}
