/*
 * The progress of a daily quest.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public enum DailyQuestState
    {
        QuestAvailableState = 0,
        Active = 1,
        /// <summary>
        /// Alias of Rewarded, so both names are 7 on the wire.
        /// </summary>
        ClaimReward = Rewarded,
        Completed = 3,
        /// <summary>
        /// Alias of QuestAvailableState, which is 0 and the default of an unset field.
        /// </summary>
        Enough = QuestAvailableState,
        Expired = 5,
        InProgress = 6,
        Rewarded = 7,
        None = 8,
    }
}
