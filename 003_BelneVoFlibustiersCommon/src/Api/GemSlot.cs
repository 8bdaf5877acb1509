/*
 * One filled socket on an equipment item: the slot number and the gem in it. Two slots are equal
 * only when both the number and the gem id match, and the hash combines the same two values, so
 * slots can be compared or stored in sets.
 */

namespace BelneVo.Flibustiers.Common.Api
{
    using ProtoBuf;
    

    [ProtoContract]
    public class GemSlot : IExtensible
    {
        private IExtension _extensionData;

        protected bool Equals(GemSlot other)
        {
            return SlotNumber == other.SlotNumber && Equals(GemId, other.GemId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((GemSlot) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null gem contributes 0, so an empty slot hashes by its number alone.
                return (SlotNumber.GetHashCode() * 397) ^ (GemId != null ? GemId.GetHashCode() : 0);
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)] public long SlotNumber { get; set; }
        [ProtoMember(2, IsRequired = true)] public GemId GemId { get; set; }
    }
}
