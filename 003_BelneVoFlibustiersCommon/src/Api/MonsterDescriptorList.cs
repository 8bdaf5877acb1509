/*
 * Carries all MonsterDescriptor entries in one repeated field, each of them with its own nested
 * fields and extension store.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class MonsterDescriptorList : ProtoBuf.IExtensible
    {
        public MonsterDescriptorList()
        {
            // Starting with an empty list keeps Descriptors non-null when the message holds no
            // descriptors at all.
            this.Descriptors = new List<MonsterDescriptor>();
        }

        [ProtoMember(1)]
        public List<MonsterDescriptor> Descriptors { get; set; }
        

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    }
}
