/*
 * One event of the events calendar.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CalendarItemData : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public CalendarEventKind Kind { get; set; }

        /// <summary>
        /// Start is an absolute UTC time in ticks, and the durations are lengths in ticks, so start
        /// plus duration gives the end.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public long StartTimeUtcTicks { get; set; }

        [ProtoMember(3)]
        public long DurationTicks { get; set; }

        [ProtoMember(4)]
        public long ArchiveDurationTicks { get; set; }

        /// <summary>
        /// Fields 5 to 10 are optional; unset ones stay null or 0.
        /// </summary>
        [ProtoMember(5)]
        public LadderId LadderId { get; set; }

        [ProtoMember(6)]
        public int MonsterKindId { get; set; }

        [ProtoMember(7)]
        public int CurrentAllianceHallState { get; set; }

        [ProtoMember(8)]
        public KingdomEventDescriptor KingdomEventDerscriptor { get; set; }

        [ProtoMember(9)]
        public CvCTournamentCalendarData CvCTournamentData { get; set; }

        [ProtoMember(10)]
        public CvCStageCalendarData CvCStageData { get; set; }

        /// <summary>
        /// The end of the active period: a start of 1,000 and a duration of 500 give 1,500. The
        /// archive duration is not added, and a missing duration (0) makes the end equal the start.
        /// </summary>
        public long FinishTime() => StartTimeUtcTicks + DurationTicks;

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
