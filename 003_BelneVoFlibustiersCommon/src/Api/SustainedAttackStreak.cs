/*
 * Holds an attack streak: an unsigned expiration time and the current amount. Both are always
 * written, so a zero amount still appears on the wire.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class SustainedAttackStreak : ProtoBuf.IExtensible
    {


        [ProtoMember(1, IsRequired = true)]
        public ulong AttackExpirationTime { get; set; }


        [ProtoMember(2, IsRequired = true)]
        public int CurrentAmount { get; set; }


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
}
