/*
 * Identifies an alliance hall by its kingdom and its number within that kingdom. Equality and the
 * hash both use the two ints, so ids can serve as dictionary keys. The same pair is turned into a
 * key string that is used both as the persistence id and as the actor name.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceHallId : IExtensible
    {
        private IExtension extensionData;

        public AllianceHallId()
        {
        }

        /// <summary>
        /// The parameterless constructor leaves both ids at 0. This one sets them directly.
        /// </summary>
        public AllianceHallId(int kingdomId, int id)
        {
            KingdomId = kingdomId;
            Id = id;
        }

        [ProtoMember(1, IsRequired = true)]
        public int KingdomId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int Id { get; set; }

        /// <summary>
        /// Expects other not to be null. It is only reached from Equals(object), after that method
        /// has checked for null.
        /// </summary>
        protected bool Equals(AllianceHallId other)
        {
            return KingdomId == other.KingdomId && Id == other.Id;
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

            // Requires the exact same run-time type, so an instance of a derived class never
            // equals a base AllianceHallId.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AllianceHallId)obj);
        }

        public override int GetHashCode()
        {
            // For example, KingdomId 2 and Id 5 give (2 * 397) ^ 5, which is 794 ^ 5 = 799.
            return (KingdomId * 397) ^ Id;
        }

        public override string ToString()
        {
            return string.Format("KingdomId: {0}, HallId: {1}", KingdomId, Id);
        }

        /// <summary>
        /// For example, kingdom 2 and hall 5 give "K:2_AH:5". The "AH" marker keeps it apart from
        /// the "K:2_A:5" form that AllianceId produces.
        /// </summary>
        public string GetPersistenceId()
        {
            return $"K:{KingdomId}_AH:{Id}";
        }

        public string GetActorName()
        {
            // Actor names and persistence ids are the same string, so changing the format here
            // changes both.
            return GetPersistenceId();
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionData, createIfMissing);
        }
    }
}
