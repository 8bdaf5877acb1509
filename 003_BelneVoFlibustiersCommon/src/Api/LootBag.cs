/*
 * Holds a list of item stacks and merges other loot into it or subtracts it. Merging regroups by
 * the exact Itemid string and replaces Items with fresh InventoryItem objects. As a result,
 * references to earlier entries no longer belong to the bag, and optional fields such as MaxValue
 * are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class LootBag : IExtensible
    {
        private IExtension _extensionData;

        public LootBag()
        {
            Items = new List<InventoryItem>();
        }

        [ProtoMember(1)]
        public List<InventoryItem> Items { get; set; }

        public static LootBag CreateEmptyBag()
        {
            return new LootBag();
        }

        public static LootBag CreateFromItem(InventoryItem item)
        {
            return new LootBag
            {
                Items = new List<InventoryItem>
                {
                    item
                }
            };
        }

        public ulong TotalItemsCount
        {
            // Seeded with 0, so an empty bag totals 0.
            get { return Items.Aggregate((ulong) 0, (res, item) => res += item.Count); }
        }

        public void Append(LootBag other)
        {
            // Appending an empty bag adds nothing and skips regrouping, so duplicates already in
            // Items stay as they are.
            if (other.Items.Count != 0)
            {
                Items.AddRange(other.Items);
                // Groups keep the order in which each id first appears: [Wood 5, Iron 2] plus
                // [Wood 3] becomes [Wood 8, Iron 2].
                Items = Items.GroupBy(x => x.Itemid, ii => ii.Count)
                    .Select(x => new InventoryItem
                    {
                        Itemid = x.Key,
                        Count = x.Aggregate((count1, count2) => count1 + count2)
                    }).ToList();
            }
        }

        public void Append(InventoryItem other)
        {
            Items.Add(other);
            Items = Items.GroupBy(x => x.Itemid, ii => ii.Count)
                .Select(x => new InventoryItem
                {
                    Itemid = x.Key,
                    Count = x.Aggregate((count1, count2) => count1 + count2)
                }).ToList();
        }

        public void Sub(LootBag other)
        {
            foreach (var otherItem in other.Items)
            {
                // Only the first stack with the same Itemid is reduced; ids missing here are
                // ignored, and stacks that reach zero stay in the list.
                var thisItem = Items.FirstOrDefault(x => x.Itemid.Equals(otherItem.Itemid));
                if (thisItem != null)
                    thisItem.Count -= otherItem.Count > thisItem.Count ? thisItem.Count : otherItem.Count;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref _extensionData, createIfMissing);
        }
    }
}
