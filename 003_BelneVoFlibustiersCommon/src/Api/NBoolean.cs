/*
 * A yes/no that may be left unset.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    /// <summary>
    /// Wraps the bool in a message so that a null NBoolean field can mean unset, while Value itself
    /// is always written.
    /// </summary>
    [ProtoContract]
    public class NBoolean : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public bool Value { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
