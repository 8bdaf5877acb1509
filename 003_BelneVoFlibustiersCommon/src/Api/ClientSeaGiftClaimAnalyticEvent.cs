/*
 * Sea gift claim analytics event that carries only the shared player context: captain and main
 * building levels, depositor flag, balance version, alliance id and kingdom id.
 */
using System.Diagnostics.CodeAnalysis;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [ProtoContract]
    public class ClientSeaGiftClaimAnalyticEvent : IClientAnalyticEvent, IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        /// <summary>
        /// Numbering starts at 2 and tag 1 is not declared, so a payload that carries tag 1 lands
        /// in the extension data rather than in a property.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public int CaptainLevel { get; set; }
        [ProtoMember(3, IsRequired = true)]
        public int MainBuildingLevel { get; set; }
        [ProtoMember(4, IsRequired = true)]
        public int IsDepositorClient { get; set; }
        [ProtoMember(5, IsRequired = true)]
        public string BalanceVersion { get; set; }
        [ProtoMember(6, IsRequired = true)]
        public int AllianceId { get; set; }
        [ProtoMember(7, IsRequired = true)]
        public int KingdomId { get; set; }

    }
}
