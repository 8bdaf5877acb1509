/*
 * The buildings table of the game data.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BuildingDescriptorList : IExtensible
    {
        /// <summary>
        /// Starts as an empty list, so a table with no rows gives an empty list, not null; each
        /// entry describes one BuildingType.
        /// </summary>
        [ProtoMember(1)]
        public List<BuildingDescriptor> Descriptors { get; set; } = new List<BuildingDescriptor>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
