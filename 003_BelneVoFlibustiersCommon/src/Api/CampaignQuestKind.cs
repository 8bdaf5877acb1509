namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Quest kinds (CampaignQuestDescriptor.QuestKind) the client treats on their own, numbered after CampaignQuestKindEnum.
    /// </summary>
    public static class CampaignQuestKind
    {
        /// <summary>The quest is an outpost to build.</summary>
        public const int BuildOutpost = 35;
    }
}
