/*
 * A stock cap: when IsLimited, Quantity is how many are left.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LimitedQuantity : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1, IsRequired = true)]
        public bool IsLimited { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong Quantity { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
