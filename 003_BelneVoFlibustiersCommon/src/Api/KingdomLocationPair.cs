/*
 * Holds two kingdom locations, FirstPoint and SecondPoint, as required nested messages. Nothing
 * here relates or orders the two points.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class KingdomLocationPair : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public KingdomLocation FirstPoint { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public KingdomLocation SecondPoint { get; set; }
    }
}
