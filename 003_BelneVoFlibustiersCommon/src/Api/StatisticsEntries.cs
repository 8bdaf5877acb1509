/*
 * Defines protobuf-net statistics messages: an amount tied to a resource change type, sent and
 * received totals for one inventory item, and per-unit-kind troop counters for training, losses,
 * healing, dismissal and kills. Every counter is a required unsigned 64-bit value, so it is always
 * written, even when zero, and cannot hold a negative number. Each class keeps unknown fields so
 * they survive a round trip.
 */
namespace BelneVo.Flibustiers.Common.Api {
    using ProtoBuf;

    [global::ProtoBuf.ProtoContractAttribute()]
    public class ResourceChangeStatistics : global::ProtoBuf.IExtensible {
        /// <summary>
        /// ChangeType is required and always written, so a caller that never sets it reports
        /// ProducedInTown.
        /// </summary>
        public ResourceChangeStatistics() {
            this.ChangeType = ResourceChangeType.ProducedInTown;
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public ResourceChangeType ChangeType { get; set; }

        /// <summary>
        /// ulong is varint-encoded, so small amounts take few bytes on the wire while values up to
        /// 2^64−1 still fit.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public ulong Amount { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }

    /// <summary>
    /// One row per item. Sent and Received are kept as separate totals, not as a net balance.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class ResourceExchangeByKindStatistics : global::ProtoBuf.IExtensible {
        public ResourceExchangeByKindStatistics() {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public InventoryItemId ItemId { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public ulong Sent { get; set; }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public ulong Received { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }

    [global::ProtoBuf.ProtoContractAttribute()]
    public class TroopByKindStatistics : global::ProtoBuf.IExtensible {
        public TroopByKindStatistics() {
            // UnitKind is required, so Beasts is written when no kind is assigned.
            this.UnitKind = CombatUnitKind.Beasts;
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public CombatUnitKind UnitKind { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public ulong Trained { get; set; }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public ulong Lost { get; set; }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true)]
        public ulong Healed { get; set; }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true)]
        public ulong Dismissed { get; set; }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true)]
        public ulong KilledOfThisType { get; set; }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }
    }
}
