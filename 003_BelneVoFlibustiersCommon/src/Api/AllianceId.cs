/*
 * Identifies an alliance by its kingdom and its number. It provides value equality and a hash for
 * use as a key, and one interned key string that serves as the persistence id, the actor name and
 * the pub/sub id.
 */
using System;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceId : IExtensible
    {
        private IExtension extensionData;

        [ProtoMember(1, IsRequired = true)]
        public int KingdomId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int Id { get; set; }

        /// <summary>
        /// Public and null-safe. It returns false for null and compares both ints.
        /// </summary>
        public bool Equals(AllianceId other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            return KingdomId == other.KingdomId && Id.Equals(other.Id);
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

            return Equals((AllianceId)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // For example, KingdomId 1 and Id 7 give 397 ^ 7 = 394. The unchecked block lets
                // large kingdom ids wrap around instead of throwing.
                return (KingdomId * 397) ^ Id.GetHashCode();
            }
        }

        public override string ToString()
        {
            // Interned strings stay in the intern pool for the life of the process. Every call
            // adds or reuses a pool entry.
            return string.Intern(string.Format("KingdomId: {0}, Id: {1}", KingdomId, Id));
        }

        public string GetActorName()
        {
            return GetPersistenceId();
        }

        public string GetPersistenceId()
        {
            // For example, kingdom 1 and alliance 7 give "K:1_A:7". GetActorName and GetPubSubId
            // return this same string.
            return string.Intern(string.Format("K:{0}_A:{1}", KingdomId, Id));
        }

        public string GetPubSubId()
        {
            return GetPersistenceId();
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
