/*
 * Wraps a list of gem descriptors so the whole set can be sent as one protobuf message.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class GemDescriptorsList : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public GemDescriptorsList() {
            // protobuf-net runs this constructor and then appends the received items, so the list
            // starts empty rather than null.
            this.Descriptors = new List<GemDescriptor>();
        }

        [ProtoMember(1)]
        public List<GemDescriptor> Descriptors { get; set; }
    }
}
