/*
 * Wraps a numeric player id with value equality. Two instances of the same exact runtime type are
 * equal when their Id matches, and their hash codes agree.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UserId : IExtensible
    {
        private IExtension __pbn__extensionData;

        [ProtoMember(1, IsRequired = true)]
        public long Id { get; set; }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        protected bool Equals(UserId other) => Id == other.Id;

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check means a subclass instance never equals a plain UserId with the
            // same Id.
            return obj.GetType() == GetType() && Equals((UserId)obj);
        }

        public override int GetHashCode() => Id.GetHashCode();

        public override string ToString() => $"{nameof(Id)}: {Id}";
    }
}
