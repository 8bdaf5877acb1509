/*
 * Composite key for a CvC stage, made of the owning tournament id and a numeric Id. It compares by
 * value and derives its persistence and actor names from the tournament's own persistence id. The
 * stage name therefore nests the tournament name, and both parts must be set before a name is
 * built.
 */
using ProtoBuf;
using BelneVo.Shared.Utils;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCStageId : IScopeLevel, IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public CvCTournamentId TournamentId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public long Id { get; set; }

        public CvCStageId()
        {
        }

        public CvCStageId(CvCTournamentId tournamentId, long id)
        {
            TournamentId = tournamentId;
            Id = id;
        }

        protected bool Equals(CvCStageId other)
        {
            // The static object.Equals counts two null tournaments as equal and otherwise defers
            // to CvCTournamentId's value equality. This overload is reached only after the type
            // check, so other is never null here.
            return Equals(TournamentId, other.TournamentId) && Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((CvCStageId) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The tournament hash is multiplied by 397 and XORed with the Id hash, and
                // unchecked lets the multiplication wrap. For example, tournament 5 and Id 2 give
                // 5 × 397 = 1985, and 1985 XOR 2 = 1987.
                return ((TournamentId != null ? TournamentId.GetHashCode() : 0) * 397) ^ Id.GetHashCode();
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}: {3}", "TournamentId", TournamentId, "Id", Id);
        }

        public string GetPersistenceId()
        {
            // Nests the tournament's persistence id, so tournament 5 with Id 2 gives
            // "T_CvC_T_5_Id_2". If TournamentId is null, this throws.
            return string.Format("T_{0}_Id_{1}", TournamentId.GetPersistenceId(), Id);
        }

        public string GetActorName()
        {
            return GetPersistenceId();
        }
    }
}
