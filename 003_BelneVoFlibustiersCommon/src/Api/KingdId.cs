/*
 * Protobuf contract wrapping a single int Id, with value equality, so two instances holding the
 * same Id match as dictionary keys.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class KingdId : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int Id { get; set; }

        protected bool Equals(KingdId other)
        {
            return Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime types must match, so a derived instance never equals a base one.
            if (obj.GetType() != GetType()) return false;
            return Equals((KingdId) obj);
        }

        public override int GetHashCode()
        {
            // The hash is the Id itself, so mutating Id after the object is used as a key makes
            // that entry unreachable.
            return Id;
        }

        public override string ToString()
        {
            // Produces text of the form "Id: 7".
            return string.Format("{0}: {1}", "Id", Id);
        }
    }
}
