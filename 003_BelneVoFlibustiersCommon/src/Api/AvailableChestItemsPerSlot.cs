/*
 * Groups the per-slot chest item lists under one chest rarity; several of these groups travel
 * together inside AvailableChestItemsPerSlotList.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class AvailableChestItemsPerSlot : IExtensible
    {
        /// <summary>
        /// Keeps fields received under tags this class doesn't declare, so a
        /// deserialize-then-serialize round trip preserves them.
        /// </summary>
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        public AvailableChestItemsPerSlot() {
            this.Items = new List<ChestSlotItems>();
        }

        [ProtoMember(1, IsRequired = true)]
        public int ChestRarity { get; set; }

        [ProtoMember(2)]
        public List<ChestSlotItems> Items { get; set; }
    }
}
