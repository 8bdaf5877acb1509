/*
 * Holds the list of per-entry CvC points and totals them. The constructor creates the list, so a
 * new instance can be summed or appended to at once.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [SuppressMessage("ReSharper", "RedundantUsingDirective")]
    [ProtoContract]
    public class CvCPointsList : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1)]
        public List<CvCPointsEntry> List { get; set; }

        public CvCPointsList()
        {
            List = new List<CvCPointsEntry>();
        }

        /// <summary>
        /// Folds TotalPointsEarned from every entry into a ulong that starts at 0. An empty list
        /// gives 0, and entries of 10 and 25 give 35.
        /// </summary>
        public ulong Sum()
        {
            return List.Aggregate(0UL, (sum, entry) => sum + entry.TotalPointsEarned);
        }
    }
}
