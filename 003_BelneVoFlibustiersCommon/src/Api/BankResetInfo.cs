/*
 * Carries one required tick count for a bank reset as a protobuf-net message; the count is always
 * written, even when zero, and unknown fields are kept for round trips.
 */
namespace BelneVo.Flibustiers.Common.Api {
    using ProtoBuf;

    [global::ProtoBuf.ProtoContractAttribute()]
    public class BankResetInfo : global::ProtoBuf.IExtensible {
        public BankResetInfo() {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public long Ticks { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }
}
