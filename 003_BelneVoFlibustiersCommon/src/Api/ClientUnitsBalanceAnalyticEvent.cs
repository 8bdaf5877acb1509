/*
 * Snapshots the player's troop counts for client analytics, as six unit groups with four tiers
 * each. These are followed by the shared player context fields. Every count is a required int, so
 * all twenty-four counts are written even when they are zero. Field order on the wire follows the
 * tag numbers, not the regions.
 */
using System.Diagnostics.CodeAnalysis;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [ProtoContract]
    public class ClientUnitsBalanceAnalyticEvent : IClientAnalyticEvent, IExtensible
    {
        private IExtension __pbn__extensionData;

        /// <summary>
        /// Keeps tags that this class does not declare, such as the undeclared tag 25, so they
        /// survive a read and re-serialize cycle.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        #region Cutthroats

        /// <summary>
        /// Tags follow the formula group index times four plus tier, with groups counted from zero
        /// in the order Cutthroats, Grenadiers, Marksmen, Demolition, Scouts, Outcast. For example,
        /// Tier3Marksmen is 2 × 4 + 3 = 11, and Tier4Outcast is 5 × 4 + 4 = 24. Adding a tier or a
        /// group would collide with this scheme, so new numbers must come after the highest tag in
        /// use.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int Tier1Cutthroats { get; set; } 
        [ProtoMember(2, IsRequired = true)]
        public int Tier2Cutthroats { get; set; } 
        [ProtoMember(3, IsRequired = true)]
        public int Tier3Cutthroats { get; set; } 
        [ProtoMember(4, IsRequired = true)]
        public int Tier4Cutthroats { get; set; } 

        #endregion

        #region Grenadiers

        [ProtoMember(5, IsRequired = true)]
        public int Tier1Grenadiers { get; set; } 
        [ProtoMember(6, IsRequired = true)]
        public int Tier2Grenadiers { get; set; } 
        [ProtoMember(7, IsRequired = true)]
        public int Tier3Grenadiers { get; set; } 
        [ProtoMember(8, IsRequired = true)]
        public int Tier4Grenadiers { get; set; } 

        #endregion

        #region Marksmen

        [ProtoMember(9, IsRequired = true)]
        public int Tier1Marksmen { get; set; } 
        [ProtoMember(10, IsRequired = true)]
        public int Tier2Marksmen { get; set; } 
        [ProtoMember(11, IsRequired = true)]
        public int Tier3Marksmen { get; set; } 
        [ProtoMember(12, IsRequired = true)]
        public int Tier4Marksmen { get; set; } 

        #endregion

        #region Demolition

        [ProtoMember(13, IsRequired = true)]
        public int Tier1Demolition { get; set; } 
        [ProtoMember(14, IsRequired = true)]
        public int Tier2Demolition { get; set; } 
        [ProtoMember(15, IsRequired = true)]
        public int Tier3Demolition { get; set; } 
        [ProtoMember(16, IsRequired = true)]
        public int Tier4Demolition { get; set; } 

        #endregion

        #region Scouts
        
        [ProtoMember(17, IsRequired = true)]
        public int Tier1Scouts { get; set; } 
        [ProtoMember(18, IsRequired = true)]
        public int Tier2Scouts { get; set; } 
        [ProtoMember(19, IsRequired = true)]
        public int Tier3Scouts { get; set; } 
        [ProtoMember(20, IsRequired = true)]
        public int Tier4Scouts { get; set; } 
        
        #endregion

        #region Outcast

        [ProtoMember(21, IsRequired = true)]
        public int Tier1Outcast { get; set; } 
        [ProtoMember(22, IsRequired = true)]
        public int Tier2Outcast { get; set; } 
        [ProtoMember(23, IsRequired = true)]
        public int Tier3Outcast { get; set; } 
        [ProtoMember(24, IsRequired = true)]
        public int Tier4Outcast { get; set; } 

        #endregion

        /// <summary>
        /// Tag 25 is skipped between the last troop field and the context block, which starts at
        /// 26. Existing numbers must stay fixed so that older payloads still decode into the same
        /// properties.
        /// </summary>
        [ProtoMember(26, IsRequired = true)]
        public int CaptainLevel { get; set; }
        [ProtoMember(27, IsRequired = true)]
        public int MainBuildingLevel { get; set; }
        [ProtoMember(28, IsRequired = true)]
        public int IsDepositorClient { get; set; }
        [ProtoMember(29, IsRequired = true)]
        public string BalanceVersion { get; set; }
        [ProtoMember(30, IsRequired = true)]
        public int AllianceId { get; set; }
        [ProtoMember(31, IsRequired = true)]
        public int KingdomId { get; set; }
    }
}
