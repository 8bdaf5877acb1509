/*
 * The pairs of a clan-wars tournament stage and its prizes.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCTournamentGrid : IExtensible
    {
        /// <summary>
        /// Pairs in list order; starts empty.
        /// </summary>
        [ProtoMember(1)]
        public List<CvCOpponentsPair> Pairs { get; set; } = new List<CvCOpponentsPair>();

        /// <summary>
        /// Stage-wide prizes, optional; each CvCOpponentsPair may also carry its own Prizes in the
        /// same CvCPrizes form.
        /// </summary>
        [ProtoMember(2)]
        public CvCPrizes Prizes { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
