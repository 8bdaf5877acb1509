/*
 * Asks for the clan-wars points of the player's alliance members in a stage.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class GetMyAllianceCvCMemberPointsRequest : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public CvCTournamentId TournamentId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public CvCStageNumberId StageNumber { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
