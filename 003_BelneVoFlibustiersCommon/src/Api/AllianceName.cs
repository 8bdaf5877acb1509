/*
 * An alliance's name and tag as a pair. Equality and the hash cover both strings, so two alliances
 * clash only when both name and tag match.
 */
using System;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceName : IExtensible
    {
        private IExtension extensionData;

        [ProtoMember(1, IsRequired = true)]
        public string Name { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string Tag { get; set; }

        protected bool Equals(AllianceName other)
        {
            // The static string.Equals compares by ordinal value and is case-sensitive, and it
            // treats two nulls as equal.
            return string.Equals(Name, other.Name) && string.Equals(Tag, other.Tag);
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

            return Equals((AllianceName)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null string adds 0, so a name and tag that are both null hash to 0. The
                // unchecked block allows overflow to wrap around.
                return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ (Tag != null ? Tag.GetHashCode() : 0);
            }
        }

        public AllianceName()
        {
        }

        public AllianceName(string allianceName, string allianceTag)
        {
            Name = allianceName;
            Tag = allianceTag;
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
