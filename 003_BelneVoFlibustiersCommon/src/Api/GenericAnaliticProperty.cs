/*
 * One named, typed value of an analytics event.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class GenericAnaliticProperty : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public string PropertyName { get; set; }

        /// <summary>
        /// Free-form type name as a string; nothing here checks that Value parses as that type.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public string PropertyType { get; set; }

        /// <summary>
        /// The value is always text, so numbers and flags are sent in their string form.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public string Value { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
