/*
 * A compensation that was withdrawn.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CancelCompensationNotification : IExtensible
    {
        /// <summary>
        /// The string id of the withdrawn compensation, the same form of id that
        /// ClaimCompensationRequest carries in its CompensationId field.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string CompensationId { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
