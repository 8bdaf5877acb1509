/*
 * Records a single unit recruitment for client analytics, and protobuf-net serializes it by tag
 * number. Besides the recruit details, it carries the player context fields (captain and main
 * building levels, depositor flag, balance version, alliance and kingdom ids). The sibling
 * analytic event classes repeat the same context fields under their own tag numbers.
 */
using System.Diagnostics.CodeAnalysis;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [ProtoContract]
    public class ClientRecruitingAnalyticEvent : IClientAnalyticEvent, IExtensible
    {
        private IExtension __pbn__extensionData;

        /// <summary>
        /// Tags that this class does not declare are kept in the extension field while reading, so
        /// they are written back when the event is serialized again. The store is only created when
        /// createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string UnitId { get; set; } 
        [ProtoMember(2, IsRequired = true)]
        public long UnitCount { get; set; } 
        [ProtoMember(3, IsRequired = true)]
        public int IsHardCurrency { get; set; } 
        [ProtoMember(5, IsRequired = true)]
        public int CaptainLevel { get; set; }
        [ProtoMember(6, IsRequired = true)]
        public int MainBuildingLevel { get; set; }
        [ProtoMember(7, IsRequired = true)]
        public int IsDepositorClient { get; set; }
        [ProtoMember(8, IsRequired = true)]
        public string BalanceVersion { get; set; }
        [ProtoMember(9, IsRequired = true)]
        public int AllianceId { get; set; }
        [ProtoMember(10, IsRequired = true)]
        public int KingdomId { get; set; }
    }
}
