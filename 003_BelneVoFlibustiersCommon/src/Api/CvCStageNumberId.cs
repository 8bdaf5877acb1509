/*
 * Value type for a stage's number within a CvC tournament, with two ready-made values: First is 1
 * and Unassigned is 0. Equality and hashing depend only on StageNumber, so two separate instances
 * with the same number compare equal and find the same dictionary key.
 */
using System.Diagnostics.CodeAnalysis;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCStageNumberId : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        /// <summary>
        /// Each access builds a new instance, so a caller can change the result without affecting
        /// anyone else. Because a new object is returned, compare with Equals rather than ==.
        /// </summary>
        public static CvCStageNumberId First
        {
            get
            {
                return new CvCStageNumberId {StageNumber = 1};
            }
        }

        public static CvCStageNumberId Unassigned
        {
            get
            {
                return new CvCStageNumberId {StageNumber = 0};
            }
        }


        [ProtoMember(1, IsRequired = true)]
        public int StageNumber { get; set; }

        public bool Equals(CvCStageNumberId other)
        {
            if (other == null)
                return false;

            return StageNumber == other.StageNumber;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact runtime types must match, so an instance of a derived type never equals a
            // base instance with the same number.
            if (obj.GetType() != GetType())
                return false;
            return Equals((CvCStageNumberId) obj);
        }

        [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
        public override int GetHashCode()
        {
            // The hash is the mutable StageNumber itself, so changing the number after the object
            // is stored as a dictionary key makes that entry unreachable.
            return StageNumber;
        }
    }
}
