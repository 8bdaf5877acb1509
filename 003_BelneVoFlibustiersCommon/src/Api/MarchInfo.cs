/*
 * Describes one march: its id, its kind and state as plain ints, its timer, and its source and
 * destination locations. It also has optional fields for the target id and info, a MarchId in
 * InJointAttack, and a LootBag.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MarchInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public MarchId MarchId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int MarchKind { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public int MarchState { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public TimerInfo TimerInfo { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public KingdomLocation SourceLocation { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public KingdomLocation DestinationLocation { get; set; }

        /// <summary>
        /// Tags 7 to 10 are optional. When a message arrives without them, those properties stay
        /// null, so readers must check before use.
        /// </summary>
        [ProtoMember(7)]
        public MarchTargetId DestinationId { get; set; }

        [ProtoMember(8)]
        public MarchTargetInfo DestinationInfo { get; set; }


        [ProtoMember(9)]
        public MarchId InJointAttack { get; set; }


        [ProtoMember(10)]
        public LootBag Loot { get; set; }

            
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
        
}
