/*
 * Snapshots the five main resources for client analytics, followed by the shared player context
 * fields. Food carries four figures, consumption, balance, production and bonus, while Wood, Iron,
 * Stone and Gold carry three each. The regions only group members for reading; the serialized form
 * is decided by the tag numbers alone.
 */
using System.Diagnostics.CodeAnalysis;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [ProtoContract]
    public class ClientMainResourcesBalanceAnalyticEvent : IClientAnalyticEvent, IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        #region Food

        /// <summary>
        /// Only Food has a consumption field, at tag 1, so each later group starts one tag further
        /// on: Wood at 5, Iron at 8, Stone at 11, Gold at 14. Each group runs in the order balance,
        /// production, bonus.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int FoodConsumption { get; set; } 
        [ProtoMember(2, IsRequired = true)]
        public int FoodBalance { get; set; } 
        [ProtoMember(3, IsRequired = true)]
        public int FoodProduction { get; set; } 
        /// <summary>
        /// The bonus values are floats while balances and production are ints, so protobuf-net
        /// encodes bonuses as fixed 32-bit fields and the others as varints.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public float FoodBonus { get; set; } 

        #endregion

        #region Wood

        [ProtoMember(5, IsRequired = true)]
        public int WoodBalance { get; set; }
        [ProtoMember(6, IsRequired = true)]
        public int WoodProduction { get; set; }
        [ProtoMember(7, IsRequired = true)]
        public float WoodBonus { get; set; }

        #endregion
        
        #region Iron
        
        [ProtoMember(8, IsRequired = true)]
        public int IronBalance { get; set; }
        [ProtoMember(9, IsRequired = true)]
        public int IronProduction { get; set; }
        [ProtoMember(10, IsRequired = true)]
        public float IronBonus { get; set; }

        #endregion

        #region Stone
        
        [ProtoMember(11, IsRequired = true)]
        public int StoneBalance { get; set; }
        [ProtoMember(12, IsRequired = true)]
        public int StoneProduction { get; set; }
        [ProtoMember(13, IsRequired = true)]
        public float StoneBonus { get; set; }

        #endregion

        #region Gold
        
        [ProtoMember(14, IsRequired = true)]
        public int GoldBalance { get; set; }
        [ProtoMember(15, IsRequired = true)]
        public int GoldProduction { get; set; }
        [ProtoMember(16, IsRequired = true)]
        public float GoldBonus { get; set; }

        #endregion
        
        /// <summary>
        /// Tag 17 is not declared, and the context block starts at 18. A payload that carries tag
        /// 17 therefore ends up in the extension data rather than in any property.
        /// </summary>
        [ProtoMember(18, IsRequired = true)]
        public int CaptainLevel { get; set; }
        [ProtoMember(19, IsRequired = true)]
        public int MainBuildingLevel { get; set; }
        [ProtoMember(20, IsRequired = true)]
        public int IsDepositorClient { get; set; }
        [ProtoMember(21, IsRequired = true)]
        public string BalanceVersion { get; set; }
        [ProtoMember(22, IsRequired = true)]
        public int AllianceId { get; set; }
        [ProtoMember(23, IsRequired = true)]
        public int KingdomId { get; set; }
    }
}
