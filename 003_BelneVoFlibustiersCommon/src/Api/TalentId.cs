/*
 * Wraps a talent identifier, a string rather than a number, in a required one-field message at tag
 * 1.
 */
using ProtoBuf;
using BelneVo.Shared;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class TalentId : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public string Id { get; set; }
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
