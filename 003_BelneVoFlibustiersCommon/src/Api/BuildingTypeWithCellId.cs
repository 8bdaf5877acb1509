/*
 * A value key for a building placed on a given cell, with equality and hashing over both the
 * building type and the cell number; BoostProviderId nests it for boosts that come from buildings.
 */

namespace BelneVo.Flibustiers.Common.Api
{
    using ProtoBuf;
    
    [ProtoContract]
    public class BuildingTypeWithCellId : IExtensible
    {
        private IExtension _extensionData;

        [ProtoMember(1, IsRequired = true)] public BuildingType BuildingType {get; set;}
        [ProtoMember(2, IsRequired = true)] public int CellId {get; set;}

        protected bool Equals(BuildingTypeWithCellId other)
        {
            return BuildingType == other.BuildingType && CellId == other.CellId;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((BuildingTypeWithCellId) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: type value 2 and cell 5 give (2*397)^5 = 794^5 = 799.
                return ((int) BuildingType * 397) ^ CellId;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
    }
}
