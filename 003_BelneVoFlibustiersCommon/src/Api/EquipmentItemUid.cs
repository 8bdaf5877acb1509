/*
 * A protobuf wrapper for a 64-bit equipment item number with value equality. Two separately
 * deserialized ids for one item therefore compare equal and hash alike, which BoostProviderId's
 * equality depends on.
 */

namespace BelneVo.Flibustiers.Common.Api
{
    using ProtoBuf;

    [ProtoContract]
    public class EquipmentItemUid : IExtensible
    {
        private IExtension _extensionData;

        protected bool Equals(EquipmentItemUid other)
        {
            // Both sides are long values, so this compares the numbers rather than references.
            return Equals(Uid, other.Uid);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((EquipmentItemUid) obj);
        }

        public override int GetHashCode()
        {
            return Uid.GetHashCode();
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)] public long Uid {get; set;}
    }
}
