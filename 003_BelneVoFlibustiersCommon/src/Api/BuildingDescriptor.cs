/*
 * Game data of one building type: its city slot, its top level and one row per level.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BuildingDescriptor : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public BuildingType BuildingType { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public int MaxLevel { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public BuildingSlotKind Slot { get; set; }

        [ProtoMember(4)]
        public List<BuildingLevelDescriptor> Levels { get; set; } = new List<BuildingLevelDescriptor>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
