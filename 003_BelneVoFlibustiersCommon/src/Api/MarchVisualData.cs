/*
 * What the map shows of a march.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MarchVisualData : IExtensible
    {
        /// <summary>
        /// Identifies the march; MarchId compares only its guid and user, not the citadel level.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public MarchId MarchId { get; set; }

        /// <summary>
        /// From and To are KingdomLocation objects, so From.DistanceTo(To) gives the straight-line
        /// length of the march in cells.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public KingdomLocation From { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public KingdomLocation To { get; set; }

        /// <summary>
        /// A plain int rather than an enum, so any value decodes without a range check.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public int MarchKind { get; set; }

        [ProtoMember(5)]
        public AllianceId MarchAllianceId { get; set; }

        [ProtoMember(6)]
        public SharedTimerInfo TimerInfo { get; set; }

        /// <summary>
        /// Starts empty, and protobuf-net appends decoded boosts to it.
        /// </summary>
        [ProtoMember(7)]
        public List<MarchBoostRecord> AppliedBoosts { get; set; } = new List<MarchBoostRecord>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
