/*
 * A clan-wars prize for reaching a number of points.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCWeightedPrize : IExtensible
    {
        /// <summary>
        /// IsRequired makes protobuf-net write this even when it is 0, so a zero threshold is still
        /// sent.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public ulong ReachPoints { get; set; }

        /// <summary>
        /// Optional, and left null when the message carries no prize.
        /// </summary>
        [ProtoMember(2)]
        public LootBag Prize { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
