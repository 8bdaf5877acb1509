/*
 * A key string and a value string, both required. StringPairList carries these as a list, and
 * nothing here stops either string from being empty.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class StringPair : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public string Key { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string Value { get; set; }
    }
}
