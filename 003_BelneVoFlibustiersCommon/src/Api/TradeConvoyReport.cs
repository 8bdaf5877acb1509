/*
 * Receipt for resources delivered by a trade convoy, with sender and receiver info. Each party's
 * info exists both as an Obsolete* member and as a container. The read-only UserInfo property
 * resolves only the sender: it prefers ObsoleteSenderInfo and otherwise reads the container.
 * Unknown tags are preserved through the extension field.
 */
using System;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class TradeConvoyReport : IExtensible
    {
        private IExtension __pbn__extensionData;

        [Obsolete]
        public UserReportInfo UserInfo { get { return ObsoleteSenderInfo ?? SenderInfo?.UserReportInfo; } }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public TradeConvoyReport()
        {
        }

        [ProtoMember(1, IsRequired = true)]
        public LootBag ReceivedResources { get; set; }
        
        [ProtoMember(2, IsRequired = false)]
        public UserReportInfo ObsoleteSenderInfo { get; set; }
        [ProtoMember(101, IsRequired = false)]
        public ReportInfoContainer SenderInfo { get; set; }
        
        [ProtoMember(3, IsRequired = false)]
        public UserReportInfo ObsoleteReceiverInfo { get; set; }
        [ProtoMember(102, IsRequired = false)]
        public ReportInfoContainer ReceiverInfo { get; set; }
    }
}
