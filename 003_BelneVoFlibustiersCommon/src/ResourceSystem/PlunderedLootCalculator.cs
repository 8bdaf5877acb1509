/*
 * Works out what a raid takes. The first overload removes the protected amount from each resource,
 * clamping at zero; Silver uses SilverProtectionValue and the rest use ResourcesProtectionValue.
 * It then sorts the piles smallest first. The second overload splits the attacker's capacity
 * evenly across the remaining piles, each taking at most its pile, so capacity a small pile leaves
 * unused flows to the later, larger ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
    public static class PlunderedLootCalculator
    {
        public static LootBag CalculatePlunderedLootHelper(List<InventoryItem> allAvailableResources,
            ulong attackerResourceCapacity, ISimpleBoostsBag boostBag)
        {
            return CalculatePlunderedLootHelper(
                allAvailableResources.Select(x =>
                {
                    var resLimitBoost =
                        x.Itemid.Equals(ItemIds.Silver.Str)
                        ? boostBag.GetCurrentValue(BoostKind.SilverProtectionValue)
                        : boostBag.GetCurrentValue(BoostKind.ResourcesProtectionValue);
                    var itemCountWithResBoostApplied = x.Count < resLimitBoost ? 0 : x.Count - resLimitBoost;
                    return new InventoryItem(x.Itemid, itemCountWithResBoostApplied);
                }).ToList().OrderBy(x => x.Count).ToList(), attackerResourceCapacity);
        }

        public static LootBag CalculatePlunderedLootHelper(List<InventoryItem> overallLoot,
            ulong attackerResourceCapacity)
        {
            var resourcesTypesCount = overallLoot.Count;
            var loot = new List<InventoryItem>();
            foreach (var invItem in overallLoot)
            {
                // For example, capacity 90 and piles 10, 50, 100 give shares 30, 40, 40, which
                // take 10, 40, 40. An empty list skips the loop, so this division never sees zero.
                var share = attackerResourceCapacity / (ulong)resourcesTypesCount;
                var plunderedValue = Math.Min(invItem.Count, share);
                loot.Add(new InventoryItem { Count = plunderedValue, Itemid = invItem.Itemid });
                attackerResourceCapacity -= plunderedValue;
                resourcesTypesCount--;
            }

            return new LootBag { Items = loot };
        }
    }
}
