/*
 * Wraps an alliance id with a HasValue flag. Because both fields are always written, the flag is
 * what marks whether Id carries a real alliance.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AllianceIdNullable : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public AllianceId Id { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public bool HasValue { get; set; }
    }
}
