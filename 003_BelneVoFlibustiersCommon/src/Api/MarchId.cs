/*
 * Names a march by its guid and the user who sent it; equal when both match.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class MarchId : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1, IsRequired = true)]
        public ProtoGuid Id { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public UserId UserId { get; set; }

        /// <summary>
        /// The sender's citadel level, for the map's march look; not part of the id's equality.
        /// </summary>
        [ProtoMember(3)]
        public int MarchOwnerCitadelLevel { get; set; }

        public bool Equals(MarchId other)
        {
            return !ReferenceEquals(null, other) && Equals(Id, other.Id) && Equals(UserId, other.UserId);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MarchId);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((Id != null ? Id.GetHashCode() : 0) * 397) ^ (UserId != null ? UserId.GetHashCode() : 0);
            }
        }

        public override string ToString()
        {
            return string.Format("MarchId: {0}, UserId: {1}", Id, UserId);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
