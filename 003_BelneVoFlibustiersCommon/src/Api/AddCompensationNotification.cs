/*
 * A compensation the player may claim until the given time.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AddCompensationNotification : IExtensible
    {
        /// <summary>
        /// Only this and the next two fields are required on the wire; the loot bag (field 4) is
        /// optional and stays null when the message omits it.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public string CompensationId { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public bool IsPersonal { get; set; }

        /// <summary>
        /// An absolute UTC time in ticks, after which the compensation can no longer be claimed.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public long CompensationEndsAtUtcTicks { get; set; }

        [ProtoMember(4)]
        public LootBag CompensationLootBag { get; set; }

        /// <summary>
        /// Holds fields protobuf-net read but this contract doesn't know, so they survive being
        /// written back.
        /// </summary>
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
