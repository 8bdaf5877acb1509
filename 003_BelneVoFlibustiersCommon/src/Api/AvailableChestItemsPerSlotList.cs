/*
 * Wraps a bare list of per-rarity chest item groups so it can be sent as a single protobuf
 * message.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AvailableChestItemsPerSlotList : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public AvailableChestItemsPerSlotList() {
            List = new List<AvailableChestItemsPerSlot>();
        }

        /// <summary>
        /// An empty list writes nothing under tag 1, and because the constructor creates the list,
        /// a receiver then sees an empty list rather than null.
        /// </summary>
        [ProtoMember(1)]
        public List<AvailableChestItemsPerSlot> List { get; set; }
    }
}
