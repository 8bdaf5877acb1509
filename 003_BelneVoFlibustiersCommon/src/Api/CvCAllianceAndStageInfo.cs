/*
 * Names an alliance in a clan-wars tournament stage.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCAllianceAndStageInfo : IExtensible
    {
        /// <summary>
        /// All three members are required and written even at their defaults; together they pick
        /// out one alliance in one stage of one tournament.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public AllianceId Alliance { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public CvCStageNumberId StageNumber { get; set; }

        /// <summary>
        /// The same tournament and stage pair that CvCStageFullInfo carries, here at other field
        /// numbers.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public CvCTournamentId TournamentId { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
