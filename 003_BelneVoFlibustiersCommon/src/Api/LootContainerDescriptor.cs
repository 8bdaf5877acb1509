/*
 * Describes one loot container: its id, a list of slot items, a required uint
 * NumberOfWeightedDrops and an optional LockedChest flag.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LootContainerDescriptor : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public string Id { get; set; }

        [ProtoMember(4)]
        public List<SlotItem> Slots { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public uint NumberOfWeightedDrops { get; set; }


        [ProtoMember(6, IsRequired = false)]
        public bool LockedChest
        {
            get => __pbn__LockedChest.GetValueOrDefault();
            set => __pbn__LockedChest = value;
        }
        /// <summary>
        /// LockedChest is written only once set. An explicit false still reaches the reader, while
        /// an unset flag is omitted and reads back as false.
        /// </summary>
        public bool ShouldSerializeLockedChest() => __pbn__LockedChest != null;
        public void ResetLockedChest() => __pbn__LockedChest = null;

        public LootContainerDescriptor()
        {
            // Slots starts empty, so readers see an empty list rather than null when tag 4 is
            // absent.
            Slots = new List<SlotItem>();
        }

        private ProtoBuf.IExtension __pbn__extensionData;
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    
        private bool? __pbn__LockedChest;
    }
}
