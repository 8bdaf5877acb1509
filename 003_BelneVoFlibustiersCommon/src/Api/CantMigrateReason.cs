/*
 * Why a city may not move to another kingdom.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum CantMigrateReason
    {
        None = 0,
        NoTeleportCardReason = 1,
        MarchesPresentReason = 2,
        RecentlyMovedReason = 3,
        KingdomFullReason = 4,
        KingdomTooYoung = 5,
        InfluenceTooHighReason = 6,
    }
}
