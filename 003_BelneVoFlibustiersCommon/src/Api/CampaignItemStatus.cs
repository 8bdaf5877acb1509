/*
 * The progress of a campaign chapter, act or quest.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum CampaignItemStatus
    {
        STARTED = 0,
        DONE = 1,
        CLAIMED = 2,
        Active = 3,
        Started = 4,
        InProgress = 5,
        Progress = 6,
        Completed = 7,
        Claimed = 8,
        ClaimReceived = 9,
        Rewarded = 10,
        Issued = 11,
        Ended = 12,
    }
}
