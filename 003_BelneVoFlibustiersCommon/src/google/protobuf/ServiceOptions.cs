/*
 * Stands in for ServiceOptions of Google's protobuf descriptor.proto (package google.protobuf):
 * an extensible options message, read here only through the notify_service_option extension.
 */
using ProtoBuf;

namespace google.protobuf
{
    [ProtoContract]
    public class ServiceOptions : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
