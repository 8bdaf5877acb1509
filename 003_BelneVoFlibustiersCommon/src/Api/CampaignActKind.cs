namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Act kinds (CampaignActDescriptor.ActKind) the client treats on their own, numbered after CampaignActKindEnum.
    /// </summary>
    public static class CampaignActKind
    {
        /// <summary>The act is done when none of its quests is active any more.</summary>
        public const int OnlyQuests = 24;
        /// <summary>The act is one building to build.</summary>
        public const int OnlyBuilding = 25;
        /// <summary>The last act of a chapter.</summary>
        public const int FinishChapter = 26;
    }
}
