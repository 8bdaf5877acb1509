/*
 * Holds the two alliances matched against each other in a CvC stage. It offers a membership test
 * and a conversion to an array, which handles a pair whose second slot is empty.
 */
using System.Diagnostics.CodeAnalysis;
using ProtoBuf;
using BelneVo.Shared.Utils;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCPair : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public AllianceId AllianceOne { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public AllianceId AllianceTwo { get; set; }
        

        /// <summary>
        /// Calls Equals on the argument against each side in turn, so the argument must not be
        /// null. A pair whose AllianceTwo is null simply fails to match on that side.
        /// </summary>
        public bool BelongsToAPair([NotNull] AllianceId allianceId)
        {
            return allianceId.Equals(AllianceOne) || allianceId.Equals(AllianceTwo);
        }

        public AllianceId[] ToArray()
        {
            // When there is no second alliance, the result is a one-element array rather than one
            // with a null entry.
            if (AllianceTwo != null)
                return new[] {AllianceOne, AllianceTwo};
            return new[] {AllianceOne};
        }
    }
}
