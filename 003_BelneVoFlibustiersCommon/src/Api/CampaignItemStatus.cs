/*
 * The progress of a campaign chapter, act or quest. The other names the screens read are
 * aliases of the three the server sends.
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
        Active = STARTED,
        Started = STARTED,
        InProgress = STARTED,
        Progress = STARTED,
        Completed = DONE,
        Ended = DONE,
        Claimed = CLAIMED,
        ClaimReceived = CLAIMED,
        Rewarded = CLAIMED,
        Issued = CLAIMED,
    }
}
