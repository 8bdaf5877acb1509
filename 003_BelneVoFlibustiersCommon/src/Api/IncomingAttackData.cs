/*
 * Describes one incoming attack: the incoming march id, its shared timer, a cropped view of the
 * attacker, and the march kind as an int. All four fields are always written.
 */
using ProtoBuf;


namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class IncomingAttackData : ProtoBuf.IExtensible
    {


        [ProtoMember(1, IsRequired = true)]
        public MarchId IncomingMarchId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public SharedTimerInfo IncomingMarchTiming { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public UserInfoCropped AttackerInfo { get; set; }


        [ProtoMember(4, IsRequired = true)]
        public int MarchKind { get; set; }


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
}
