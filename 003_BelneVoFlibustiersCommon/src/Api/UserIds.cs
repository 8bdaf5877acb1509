/*
 * Carries a batch of user ids as raw longs.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UserIds : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public UserIds() {
            // An empty array rather than null, so callers can iterate Ids without a null check.
            // Because IsPacked is not set, each element is written with its own tag.
            Ids = new long[0];
        }

        [ProtoMember(1)]
        public long[] Ids { get; set; }
    }
}
