/*
 * Identifies an NPC by a ProtoGuid together with its owning UserId, and gives it value equality so
 * that two separately deserialized instances compare and hash as the same key. Equals and
 * GetHashCode both read only Id and UserId, so any change to one must be matched in the other. The
 * extension field is where protobuf-net keeps tags this contract does not declare.
 */
using ProtoBuf;

using BelneVo.Shared.Utils;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class NpcId : IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// Uses the static object.Equals on each part, so two null Ids count as equal, and non-null
        /// parts compare through their own Equals overrides (ProtoGuid compares both of its
        /// halves).
        /// </summary>
        protected bool Equals(NpcId other)
        {
            return Equals(Id, other.Id) && Equals(UserId, other.UserId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires an exact type match, so a subclass instance never equals a base NpcId even
            // when both fields agree.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((NpcId)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null part contributes 0. The multiplier makes the order of the parts matter,
                // so Id and UserId hashes that happen to be equal do not simply cancel out.
                return ((Id != null ? Id.GetHashCode() : 0) * 397) ^ (UserId != null ? UserId.GetHashCode() : 0);
            }
        }

        [ProtoMember(1, IsRequired = true)]
        public ProtoGuid Id { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public UserId UserId { get; set; }

        public NpcId(ProtoGuid id, UserId userId)
        {
            Id = id;
            UserId = userId;
        }

        public NpcId()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
