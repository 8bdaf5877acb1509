/*
 * The campaign changed; the act that changed comes with it.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CampaignUpdatedNotification : IExtensible
    {
        /// <summary>
        /// Required, so false is written too instead of being dropped as a default value.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool IsChapterUpdated { get; set; }

        /// <summary>
        /// May be null; then field 2 is not written, and the receiver gets no act with the
        /// notification.
        /// </summary>
        [ProtoMember(2)]
        public CampaignActState OptionalCampaignAct { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
