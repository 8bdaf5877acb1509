/*
 * The combat units table of the game data.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CombatUnitDescriptorsList : IExtensible
    {
        /// <summary>
        /// The whole table comes in one list; starts empty, so a message with no descriptors reads
        /// back as an empty list, not null.
        /// </summary>
        [ProtoMember(1)]
        public List<CombatUnitDescriptor> Descriptors { get; set; } = new List<CombatUnitDescriptor>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
