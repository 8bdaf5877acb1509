/*
 * Identifies the source of a boost as a protobuf message: a ProviderKind number plus at most one
 * detail field, which the constructor or factory used fills in (building and cell, research,
 * talent, equipment item, kingdom boost id, hall or satellite). Each constructor and static
 * factory pairs one fixed kind with its detail. Equality and hashing compare the kind together
 * with every detail field, so instances can act as dictionary keys, as BoostWithProvider does when
 * it nests one. The two string details keep a null backing field so protobuf-net can tell an unset
 * value from an empty one.
 */
using System.ComponentModel;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BoostProviderId : IExtensible
    {
        /// <summary>
        /// Holds protobuf fields unknown to this contract so they survive a re-serialize; it takes
        /// no part in Equals or GetHashCode.
        /// </summary>
        private IExtension _extensionData;
        /// <summary>
        /// Null means unset: the TalentId property reads it as "", but ShouldSerializeTalentId
        /// writes the field only when it is non-null.
        /// </summary>
        private string _talentId;
        private string _kingdomBoostId;

        public BoostProviderId()
        {
        }

        /// <summary>
        /// The building type and cell id go into one nested message, and both must match for two
        /// such providers to be equal.
        /// </summary>
        public BoostProviderId(BuildingType buildingType, int cellId)
        {
            ProviderKind = 4;
            BuildingTypeWithCellId = new BuildingTypeWithCellId
            {
                BuildingType = buildingType,
                CellId = cellId
            };
        }
        
        /// <summary>
        /// Only the research id is passed on; the level held by researchWithLevel is not stored
        /// here.
        /// </summary>
        public BoostProviderId(ResearchWithLevel researchWithLevel)
        {
            ProviderKind = 2;
            ResearchId = new ResearchId(researchWithLevel.ResearchId);
        }
        
        public BoostProviderId(HeroTalentWithLevel talentWithLevel)
        {
            // Only the talent id is kept; the level in talentWithLevel is not stored.
            ProviderKind = 3;
            TalentId = talentWithLevel.TalentId;
        }
        
        public BoostProviderId(EquipmentItemUid equipmentItemUid)
        {
            ProviderKind = 6;
            EquipmentItemUID = equipmentItemUid;
        }
        
        public BoostProviderId(AllianceHallId hallId)
        {
            HallId = hallId;
            ProviderKind = 13;
        }
        
        public BoostProviderId(SatelliteId satelliteId)
        {
            SatelliteId = satelliteId;
            ProviderKind = 14;
        }
        
        /// <summary>
        /// Providers from these detail-free factories differ only by ProviderKind, so every VIP
        /// provider equals every other VIP provider.
        /// </summary>
        public static BoostProviderId GetVipProviderId()
        {
            return new BoostProviderId {ProviderKind = 8};
        }
        
        /// <summary>
        /// A null kingdomEventBoostId leaves the field unset; it then reads and compares like ""
        /// but is not serialized.
        /// </summary>
        public static BoostProviderId GetKingdomEventProviderId(string kingdomEventBoostId)
        {
            return new BoostProviderId
            {
                ProviderKind = 5,
                KingdomBoostId = kingdomEventBoostId
            };
        }
        
        public static BoostProviderId GetArmyProviderId()
        {
            return new BoostProviderId {ProviderKind = 10};
        }
        
        public static BoostProviderId GetOverallCityProviderId()
        {
            return new BoostProviderId {ProviderKind = 9};
        }
        
        public static BoostProviderId GetBoostCardProviderId()
        {
            return new BoostProviderId {ProviderKind = 7};
        }
        
        public static BoostProviderId GetDefaultBoostProviderId()
        {
            return new BoostProviderId {ProviderKind = 11};
        }
        
        public static BoostProviderId GetActiveSetBoostProviderId()
        {
            return new BoostProviderId {ProviderKind = 12};
        }

        /// <summary>
        /// The string properties read null as "", so a talent id set to "" equals one never set;
        /// detail fields that are null on both sides count as equal.
        /// </summary>
        protected bool Equals(BoostProviderId other)
        {
            return ProviderKind == other.ProviderKind && Equals(BuildingTypeWithCellId, other.BuildingTypeWithCellId) &&
                   Equals(ResearchId, other.ResearchId) && string.Equals(TalentId, other.TalentId) &&
                   Equals(EquipmentItemUID, other.EquipmentItemUID) && string.Equals(KingdomBoostId, other.KingdomBoostId)
                   && Equals(HallId, other.HallId) && Equals(SatelliteId, other.SatelliteId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so a subclass instance never equals a base instance,
            // even with identical fields.
            if (obj.GetType() != GetType()) return false;
            return Equals((BoostProviderId) obj);
        }

        /// <summary>
        /// Hashes the same fields that Equals compares, so equal providers land in the same bucket;
        /// unchecked lets the multiplications wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = ProviderKind;
                hashCode = (hashCode * 397) ^ (BuildingTypeWithCellId != null ? BuildingTypeWithCellId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ResearchId != null ? ResearchId.GetHashCode() : 0);
                // TalentId reads "" when unset and is never null here, so this always hashes a
                // string.
                hashCode = (hashCode * 397) ^ (TalentId != null ? TalentId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (EquipmentItemUID != null ? EquipmentItemUID.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (KingdomBoostId != null ? KingdomBoostId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (HallId != null ? HallId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SatelliteId != null ? SatelliteId.GetHashCode() : 0);
                return hashCode;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }

        /// <summary>
        /// Required, so it is always written, including the 0 left by the parameterless
        /// constructor.
        /// </summary>
        [ProtoMember(1, IsRequired = true)] public int ProviderKind {get; set;}
        [ProtoMember(2, IsRequired = false)] public BuildingTypeWithCellId BuildingTypeWithCellId {get; set;}
        [ProtoMember(3, IsRequired = false)] public ResearchId ResearchId {get; set;}

        [ProtoMember(4, IsRequired = false)] [DefaultValue("")] public string TalentId
        {
            get { return _talentId ?? ""; }
            set { _talentId = value; }
        }

        /// <summary>
        /// protobuf-net finds ShouldSerialize and Reset methods by name; a null backing field
        /// leaves the field out of the output.
        /// </summary>
        public bool ShouldSerializeTalentId()
        {
            return _talentId != null;
        }

        public void ResetTalentId()
        {
            _talentId = null;
        }

        [ProtoMember(5, IsRequired = false)] public EquipmentItemUid EquipmentItemUID {get; set;}

        [ProtoMember(6, IsRequired = false)] [DefaultValue("")] public string KingdomBoostId
        {
            get { return _kingdomBoostId ?? ""; }
            set { _kingdomBoostId = value; }
        }

        public bool ShouldSerializeKingdomBoostId()
        {
            return _kingdomBoostId != null;
        }

        public void ResetKingdomBoostId()
        {
            _kingdomBoostId = null;
        }

        [ProtoMember(7, IsRequired = false)] public AllianceHallId HallId { get; set; }
        [ProtoMember(8, IsRequired = false)] public SatelliteId SatelliteId { get; set; }
        /// <summary>
        /// Prints only the kind, so providers that differ only in their detail look the same in
        /// logs.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: {1}", nameof(ProviderKind), ProviderKind);
        }
    }
}
