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
        Deposite = 5,
        Pier = 6,
        Popups = 7,
        Retention = 8,
        Level = 9,
    }
}
