/*
 * Wraps an int satellite id as a protobuf message with value equality. Two instances are equal
 * when they are of exactly the same runtime type and have the same Id, and the hash is the Id
 * itself, so equal ids hash alike in dictionaries and sets.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class SatelliteId : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1, IsRequired = true)]
        public int Id { get; set; }

        protected bool Equals(SatelliteId other)
        {
            return Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact-type check makes a subclass instance never equal a base instance, even
            // with the same Id.
            if (obj.GetType() != GetType()) return false;
            return Equals((SatelliteId) obj);
        }

        public override int GetHashCode()
        {
            return Id;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
