/*
 * An analytics event the server asks the client to log: its type and number.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class DorbeRoAnalyticsMsg : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public DorbeRoAnalyticsType Type { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public long Value { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
