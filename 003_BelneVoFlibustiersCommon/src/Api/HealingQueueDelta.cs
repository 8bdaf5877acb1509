/*
 * A change of one healing queue.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class HealingQueueDelta : IExtensible
    {
        /// <summary>
        /// Optional, like InProgress: it stays null after decoding when the sender leaves it out.
        /// </summary>
        [ProtoMember(1)]
        public TimerId AssociatedTimerId { get; set; }

        /// <summary>
        /// Required, so it is written even when it holds the enum's zero value.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public HealingQueueChangeKind ChangeKind { get; set; }

        [ProtoMember(3)]
        public ArmyState InProgress { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
