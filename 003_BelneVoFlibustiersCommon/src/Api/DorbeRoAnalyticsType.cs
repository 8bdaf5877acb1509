/*
 * Lists analytics event kinds with implicit values 0 to 4, so inserting a member renumbers every
 * member after it.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum DorbeRoAnalyticsType
    {
        DepositNumber,
        CompleteTutorial,
        ReachedLevelNumber,
        RetentionDayNumber,
        GhostPier,
        Deposite = DepositNumber,
        Pier = GhostPier,
        Popups = CompleteTutorial,
        Retention = RetentionDayNumber,
        Level = ReachedLevelNumber,
    }
}
