/*
 * Reports a VIP action for client analytics: the action string, VIP level, points, timer and added
 * points. The shared player context fields follow.
 */
using System.Diagnostics.CodeAnalysis;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [ProtoContract]
    public class ClientVipAnalyticEvent : IClientAnalyticEvent, IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string VipAction { get; set; }
        [ProtoMember(2, IsRequired = true)]
        public int VipLevel { get; set; }
        [ProtoMember(3, IsRequired = true)]
        public int VipPoints { get; set; }
        [ProtoMember(4, IsRequired = true)]
        public int VipTimer { get; set; }
        [ProtoMember(5, IsRequired = true)]
        public int AdditionPoints { get; set; }
        /// <summary>
        /// Tag 6 is not declared, so the context block starts at 7. The same context fields sit at
        /// different tag numbers in each event class, so a decoder has to go by this class's own
        /// numbering.
        /// </summary>
        [ProtoMember(7, IsRequired = true)]
        public int CaptainLevel { get; set; }
        [ProtoMember(8, IsRequired = true)]
        public int MainBuildingLevel { get; set; }
        [ProtoMember(9, IsRequired = true)]
        public int IsDepositorClient { get; set; }
        [ProtoMember(10, IsRequired = true)]
        public string BalanceVersion { get; set; }
        [ProtoMember(11, IsRequired = true)]
        public int AllianceId { get; set; }
        [ProtoMember(12, IsRequired = true)]
        public int KingdomId { get; set; }
    }
}
