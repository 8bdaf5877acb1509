/*
 * Holds the full list of loot container descriptors as one repeated field.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LootContainersDescriptorsList : IExtensible
    {
        public LootContainersDescriptorsList()
        {
            // An empty repeated field puts nothing on the wire, so this keeps Descriptors non-null
            // after reading a message with no entries.
            this.Descriptors = new List<LootContainerDescriptor>();
        }

        [ProtoMember(1)]
        public List<LootContainerDescriptor> Descriptors { get; set; }
        
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
}
