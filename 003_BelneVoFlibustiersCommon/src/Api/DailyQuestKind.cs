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
        Adventure = UserQuest,
        AllianceQuest = 2,
        AllianceSeas = AllianceQuest,
        BandList = AllianceQuest,
        Lucky = PremiumQuest,
        PremiumQuest = 6,
        VipStatus = PremiumQuest,
    }
}
