/*
 * A clan-wars tournament stage as the events calendar shows it.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCStageCalendarData : IExtensible
    {
        /// <summary>
        /// All three members are required; StageState is written even when Upcoming, its zero
        /// value, so the receiver gets it explicitly.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public CvCTournamentId ParentTournamentId { get; set; }

        /// <summary>
        /// This tournament and stage pair matches the one CvCStageFullInfo and
        /// CvCAllianceAndStageInfo carry.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public CvCStageNumberId StageNumberId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public CvCCurrentStageState StageState { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
