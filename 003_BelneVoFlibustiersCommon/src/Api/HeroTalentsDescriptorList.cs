/*
 * Wraps a list of hero talent descriptors so the full set can be sent as one protobuf message.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HeroTalentsDescriptorList : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public HeroTalentsDescriptorList() {
            // Created here so a message with no descriptors still reads back as an empty list.
            this.Descriptors = new List<HeroTalentDescriptor>();
        }

        [ProtoMember(1)]
        public List<HeroTalentDescriptor> Descriptors { get; set; }
    }
}
