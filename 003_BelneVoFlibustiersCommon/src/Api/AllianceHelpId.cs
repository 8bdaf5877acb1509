using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Identifies a single help request by the user who made it and a random ProtoGuid. Equality
    /// and the hash cover both parts, so two requests from the same user are told apart by the
    /// guid.
    /// </summary>
    [ProtoContract]
    public class AllianceHelpId : IExtensible
    {
        private IExtension extensionData;

        /// <summary>
        /// Each call draws a new ProtoGuid, so two calls for the same user give ids that are not
        /// equal.
        /// </summary>
        public static AllianceHelpId ForUser(UserId userId)
        {
            return new AllianceHelpId()
            {
                Id = ProtoGuid.NewGuid(),
                UserId = userId
            };
        }

        [ProtoMember(1, IsRequired = true)]
        public UserId UserId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ProtoGuid Id { get; set; }

        protected bool Equals(AllianceHelpId other)
        {
            // The static object.Equals treats two nulls as equal and one null as not equal.
            // Otherwise it defers to UserId's and ProtoGuid's own Equals.
            return Equals(UserId, other.UserId) && Equals(Id, other.Id);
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AllianceHelpId)obj);
        }

        public override int GetHashCode()
        {
            // A null part adds 0 to the hash, which matches the way Equals treats nulls.
            return ((UserId != null ? UserId.GetHashCode() : 0) * 397) ^ (Id != null ? Id.GetHashCode() : 0);
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
