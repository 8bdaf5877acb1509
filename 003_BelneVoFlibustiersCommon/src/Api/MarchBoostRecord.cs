/*
 * Records one boost: when it occurred, as a long, and a speed-up as an integer percent. Both are
 * always written, even when zero.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class MarchBoostRecord : ProtoBuf.IExtensible
    {

        [ProtoMember(1, IsRequired = true)]
        public long OccuredAt { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int SpeedUpPercent { get; set; }


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
}
