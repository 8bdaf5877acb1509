/*
 * Short summary of one ladder, giving its id, time kind and UTC start and end ticks; every field
 * is always written.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LadderInfoCropped : IExtensible
    {
        private IExtension extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }

        public LadderInfoCropped()
        {
            // EndedLadder is what a new instance sends if TimeKind is never set, and what a reader
            // keeps if field 3 is missing.
            TimeKind = LadderTimeKind.EndedLadder;
        }

        [ProtoMember(1, IsRequired = true)]
        public LadderId LadderId { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public LadderTimeKind TimeKind { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public long UTCStartTicks { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public long UTCEndTicks { get; set; }
    }
}
