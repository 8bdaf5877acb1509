/*
 * Pairs a city cell id with that cell's contents as one protobuf message and compares two such
 * pairs by both parts.
 */

namespace BelneVo.Flibustiers.Common.Api
{
    using ProtoBuf;
    using System;

    [ProtoContract]
    public class BuildingWithCell : IExtensible
    {
        private IExtension _extensionData;

        /// <summary>
        /// Needs a non-null argument and a non-null Cell on this instance; it calls CityCell's
        /// Equals, then CityCellId's comparison by Id.
        /// </summary>
        public bool Equals(BuildingWithCell buildingWithCell)
        {
            return Cell.Equals(buildingWithCell.Cell) && CellId.Equals(buildingWithCell.CellId);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is BuildingWithCell && Equals((BuildingWithCell)obj);
        }

        public override int GetHashCode()
        {
            object cellId = CellId;
            return cellId == null ? 0 : cellId.GetHashCode();
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
        
        [ProtoMember(1, IsRequired = true)] public CityCellId CellId {get; set;}
        [ProtoMember(2, IsRequired = true)] public CityCell Cell {get; set;}
    }
}
