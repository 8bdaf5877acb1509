/*
 * One part of a generated name: its index in the name table and its text.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class RandomNamePart : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public int NameIndex { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public string Content { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
