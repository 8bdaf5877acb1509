/*
 * Identifies a CvC tournament by a single long. It compares by value and exposes a persistence id
 * that is also used as its actor name. Stage ids embed this name, so changing its format changes
 * every stage name as well.
 */
using System.Diagnostics.CodeAnalysis;
using ProtoBuf;
using BelneVo.Shared.Utils;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCTournamentId : IScopeLevel, IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public long Id { get; set; }

        public CvCTournamentId()
        {
        }

        public CvCTournamentId(long id)
        {
            Id = id;
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", "Id", Id);
        }

        public string GetPersistenceId()
        {
            // Formats as "CvC_T_" followed by the Id, so Id 42 gives "CvC_T_42".
            return string.Format("CvC_T_{0}", Id);
        }
        public string GetActorName()
        {
            return GetPersistenceId();
        }

        /// <summary>
        /// This overload is reached only after Equals(object) has checked for null and for an exact
        /// type match, so it compares the Ids directly.
        /// </summary>
        protected bool Equals(CvCTournamentId other)

        {
            return Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((CvCTournamentId) obj);
        }

        public override int GetHashCode()
        {
            // Uses the long's own hash, so this matches the value equality above. Mutating Id
            // after the object is stored as a dictionary key makes that entry unreachable.
            return Id.GetHashCode();
        }
    }
}
