/*
 * Captures a march at one moment: its descriptor, its state, and the list of MarchBoostRecord
 * entries applied so far.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class MarchSnapshot : ProtoBuf.IExtensible
    {
        public MarchSnapshot()
        {
            // A newly built snapshot starts as MovingForward. Tag 2 is required and always
            // written, so a reader ends up with the sender's state, not this default.
            this.MarchState = MarchState.MovingForward;
            AppliedBoosts = new System.Collections.Generic.List<MarchBoostRecord>();
        }


        [ProtoMember(1, IsRequired = true)]
        public MarchDescriptor MarchDescriptor { get; set; }


        [ProtoMember(2, IsRequired = true)]
        public MarchState MarchState { get; set; }

        [ProtoMember(3)]
        public List<MarchBoostRecord> AppliedBoosts { get; set; }


        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
}
