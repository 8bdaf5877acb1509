/*
 * How much of a resource one map place of a tier holds per area.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class YieldPlaceDescriptor : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public string Resource { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int Tier { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int AmountPerArea { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
