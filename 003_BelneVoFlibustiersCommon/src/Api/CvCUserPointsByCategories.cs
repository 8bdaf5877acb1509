/*
 * A member's clan-wars points per category and in total.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCUserPointsByCategories : IExtensible
    {
        [ProtoMember(1)]
        public UserId UserId { get; set; }

        /// <summary>
        /// Starts empty rather than null, and protobuf-net adds decoded entries to this list.
        /// </summary>
        [ProtoMember(2)]
        public List<CvCPointsEntry> Points { get; set; } = new List<CvCPointsEntry>();

        /// <summary>
        /// Sent as its own value; nothing here recomputes it from Points.
        /// </summary>
        [ProtoMember(3)]
        public long TotalSum { get; set; }

        /// <summary>
        /// Keeps unrecognised fields so that decoding and re-encoding preserves them.
        /// </summary>
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
