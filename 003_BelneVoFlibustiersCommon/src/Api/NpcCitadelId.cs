/*
 * Identifies an NPC citadel by kingdom and citadel number, with value equality over both and a
 * string key built from them. GetActorName returns the same string as GetPersistenceId, so the two
 * keys always agree.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class NpcCitadelId : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public NpcCitadelId()
        {
        }

        public NpcCitadelId(int kingdomId, int id)
		{
            KingdomId = kingdomId;
            Id = id;
		}

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((NpcCitadelId)obj);
        }

        protected bool Equals(NpcCitadelId other)
        {
            return KingdomId == other.KingdomId 
                && Id == other.Id;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplication binds before XOR: KingdomId 1 and Id 5 give 397 ^ 5 = 392.
                // unchecked keeps a large kingdom id wrapping even in a checked build.
                return KingdomId * 397 ^ Id;
            }
        }

        /// <summary>
        /// Both parts feed Equals and GetHashCode, so an instance must not be changed while it is a
        /// key in a hashed collection.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int KingdomId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int Id { get; set; }

        public override string ToString()
        {
            return string.Format("KingdomId: {0}, CitadelId: {1}", KingdomId, Id);
        }

        public string GetPersistenceId()
        {
            // For KingdomId 1 and Id 5 this gives "K:1_C:5".
            return string.Format("K:{0}_C:{1}", KingdomId, Id);
        }

        public string GetActorName()
        {
            return GetPersistenceId();
        }
    }
}
