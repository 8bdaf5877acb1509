/*
 * Describes one level of a gem identified by GemId: the time and the silver or gold price needed
 * to fuse it, and the boosts that level grants.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class GemLevelDescriptor : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public GemLevelDescriptor() {
            this.Boosts = new List<SimpleBoostValue>();
        }

        /// <summary>
        /// Declared first but tagged 4: on the wire only the tag numbers identify fields, and
        /// protobuf-net writes them in tag order. Declaration order can therefore change freely,
        /// but renumbering a member would break existing peers.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public string GemId { get; set; }

        [ProtoMember(1, IsRequired = true)]
        public int Level { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong FuseTime { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public ulong FusePriceInSilver { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public ulong FusePriceInGold { get; set; }

        [ProtoMember(3)]
        public List<SimpleBoostValue> Boosts { get; set; }
    }
}
