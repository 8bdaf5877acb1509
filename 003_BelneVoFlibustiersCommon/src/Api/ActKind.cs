namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Act kinds (CampaignActDescriptor.ActKind) by their data-file names.
    /// </summary>
    public static class ActKind
    {
        public const int KILL_MONSTER = (int)CampaignActKindEnum.KillMonstersOnMap;
    }
}
