/*
 * Game data of one VIP level: the points it takes and the boosts it gives.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class VipLevelDescriptor : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public uint Level { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong Points { get; set; }

        [ProtoMember(3)]
        public List<SimpleBoostValue> Boosts { get; set; } = new List<SimpleBoostValue>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
