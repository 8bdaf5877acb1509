/*
 * Reports the use of a booster on a timed process for client analytics: the timer config, the
 * process type string and the time left after use. The player context fields follow, starting at
 * tag 5, because tag 4 is not declared.
 */
using System.Diagnostics.CodeAnalysis;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [ProtoContract]
    public class ClientBoosterUsedAnalyticEvent : IClientAnalyticEvent, IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public int TimerConfig { get; set; } 
        [ProtoMember(2, IsRequired = true)]
        public string ProcessType { get; set; } 
        [ProtoMember(3, IsRequired = true)]
        public int LeftTimeAfterUse { get; set; } 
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
        /// <summary>
        /// Unlike the sibling events, this member is named Kingdom rather than KingdomId. Only tag
        /// 10 goes on the wire, so the property name has no effect on the binary form.
        /// </summary>
        [ProtoMember(10, IsRequired = true)]
        public int Kingdom { get; set; }
    }
}
