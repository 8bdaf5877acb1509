/*
 * Claims one compensation.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ClaimCompensationRequest : IExtensible
    {
        /// <summary>
        /// Matches the CompensationId form used by CancelCompensationNotification.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string CompensationId { get; set; }

        /// <summary>
        /// Required, so false is written too rather than dropped as a default value.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public bool IsPersonal { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
