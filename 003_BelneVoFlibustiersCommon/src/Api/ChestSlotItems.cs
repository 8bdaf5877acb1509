/*
 * Describes which chest items can drop for one slot, identified by SlotId;
 * AvailableChestItemsPerSlot nests a list of these under each chest rarity.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class ChestSlotItems : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public ChestSlotItems() {
            // Created here so AvailableItems is never null, even when a received message holds no
            // items.
            this.AvailableItems = new List<ChestAvailableItem>();
        }

        [ProtoMember(1, IsRequired = true)]
        public int SlotId { get; set; }

        [ProtoMember(2)]
        public List<ChestAvailableItem> AvailableItems { get; set; }
    }
}
