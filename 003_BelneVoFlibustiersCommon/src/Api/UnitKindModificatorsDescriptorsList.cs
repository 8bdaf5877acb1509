/*
 * The unit-against-unit modifiers table of the game data.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class UnitKindModificatorsDescriptorsList : IExtensible
    {
        /// <summary>
        /// Empty by default, not null; nothing here keeps two descriptors from naming the same
        /// UnitKind, so a reader looking one up must decide which wins.
        /// </summary>
        [ProtoMember(1)]
        public List<UnitKindModificatorsDescriptor> Descriptors { get; set; } = new List<UnitKindModificatorsDescriptor>();

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
