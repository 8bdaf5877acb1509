/*
 * Alliance actions that earn loyalty and prestige points, by quest rarity.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum AllianceActionType
    {
        AllianceQuestCommon = 0,
        AllianceQuestEpic = 1,
        AllianceQuestLegendary = 2,
        AllianceQuestRare = 3,
        AllianceQuestSimple = 4,
        AllianceQuestUncommon = 5,
    }
}
