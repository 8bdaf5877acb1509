/*
 * One alliance's state within a CvC stage: its id, accumulated influence and a progress stamp
 * string, from which a tournament score is derived.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCStageAllianceInfo : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public AllianceId Id { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public ulong Influence { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public string ProgressStamp { get; set; }

        /// <summary>
        /// Counts the '1' characters in ProgressStamp, so "1011" gives 3 and every other character
        /// adds nothing. A null stamp makes the LINQ Count call throw.
        /// </summary>
        public int TournamentScore { get { return ProgressStamp.Count(x => x == '1'); } }

    }
}
