/*
 * Describes one slot entry: a required inventory item id and three optional numbers, Weight,
 * Chance and Count. Each number is backed by a nullable field, so whether it appears on the wire
 * follows whether it was ever set.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract()]
    public class SlotItem : IExtensible
    {
        [ProtoMember(1, IsRequired = true)]
        public string InventoryItemId { get; set; }

        [ProtoMember(2, IsRequired = false)]
        public uint Weight
        {
            get => __pbn__Weight.GetValueOrDefault();
            set => __pbn__Weight = value;
        }
        /// <summary>
        /// Checks null, not zero. Weight = 0 is written as tag 2 with value 0, while a never-set
        /// Weight is left out and still reads as 0.
        /// </summary>
        public bool ShouldSerializeWeight() => __pbn__Weight != null;
        public void ResetWeight() => __pbn__Weight = null;

        [ProtoMember(3, IsRequired = false)]
        public uint Chance
        {
            get => __pbn__Chance.GetValueOrDefault();
            set => __pbn__Chance = value;
        }
        public bool ShouldSerializeChance() => __pbn__Chance != null;
        public void ResetChance() => __pbn__Chance = null;

        [ProtoMember(5, IsRequired = false)]
        public double Count
        {
            get => __pbn__Count.GetValueOrDefault();
            set => __pbn__Count = value;
        }
        public bool ShouldSerializeCount() => __pbn__Count != null;
        /// <summary>
        /// Clears Count, so tag 5 is omitted and the getter returns 0.0 again.
        /// </summary>
        public void ResetCount() => __pbn__Count = null;

        
        private ProtoBuf.IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
          => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    
        private uint? __pbn__Weight;
        private uint? __pbn__Chance;
        private double? __pbn__Count;
    }
}
