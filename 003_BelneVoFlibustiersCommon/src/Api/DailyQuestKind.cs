/*
 * The kinds of daily quests; each has its own boosted amount.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum DailyQuestKind
    {
        UserQuest = 0,
        Adventure = 1,
        AllianceQuest = 2,
        AllianceSeas = 3,
        BandList = 4,
        Lucky = 5,
        PremiumQuest = 6,
        VipStatus = 7,
    }
}
