/*
 * The buildings of the player's city by cell.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CityBuildings : IExtensible
    {
        /// <summary>
        /// Each entry pairs a building with its cell; starts empty, so a city with no buildings
        /// reads back with an empty list, not null.
        /// </summary>
        [ProtoMember(1)]
        public List<BuildingWithCell> Buildings { get; set; } = new List<BuildingWithCell>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
