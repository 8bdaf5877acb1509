/*
 * Checks four resource rules: how PlunderedLootCalculator splits a carrying capacity over a city's
 * unprotected stock, how ResourceConverter maps generators, resource types, item kinds, buildings
 * and spots to one another, the craft chances EquipmentRarityCalculator gives for a list of
 * rarities, and how CardValueExtractor reads an item from a resource card id.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using Xunit;

namespace Flibustiers.Tests
{
    public class ResourceRulesTests
    {
        [Fact]
        public void PlunderKeepsTheProtectedPartAndSpreadsCapacity()
        {
            var boosts = new TestBoosts();
            boosts.Values[BoostKind.ResourcesProtectionValue] = 100;
            boosts.Values[BoostKind.SilverProtectionValue] = 500;
            var stock = new List<InventoryItem>
            {
                new InventoryItem(ItemIds.Food.Str, 1100),
                new InventoryItem(ItemIds.Wood.Str, 150),
                new InventoryItem(ItemIds.Silver.Str, 400),
            };

            // Silver's 400 is under its 500 protection and yields 0; wood leaves 150 - 100 = 50
            // and food 1100 - 100 = 1000. The capacity of 900 takes all 50 wood and the remaining
            // 850 of food.
            var loot = PlunderedLootCalculator.CalculatePlunderedLootHelper(stock, 900, boosts).Items;

            // The loot is ordered silver, wood, food, which is the order of the amounts left after
            // protection: 0, 50 and 1000.
            Assert.Equal(new[] { ItemIds.Silver.Str, ItemIds.Wood.Str, ItemIds.Food.Str }, loot.Select(x => x.Itemid));
            Assert.Equal(new ulong[] { 0, 50, 850 }, loot.Select(x => x.Count));
        }

        [Fact]
        public void ConverterMapsGeneratorsResourcesItemsBuildingsAndSpots()
        {
            Assert.Equal(ResourceType.Wood, KingdomCellGeneratorType.WoodGenerator.ToGeneratedResourceType());
            Assert.Equal(KingdomCellGeneratorType.StoneGenerator, ResourceType.Stone.ToGeneratorType());
            Assert.Equal(ItemKind.Wood, ResourceConverter.GetResourceKindFromGeneratorType((int)KingdomCellGeneratorType.WoodGenerator));
            // Villa maps to silver's item id, while Academy has no item and comes back as
            // ItemIds.Unknown instead of failing.
            Assert.Equal(ItemIds.Silver.Str, BuildingType.Villa.ToItemIdFromBuildingType().Str);
            Assert.Equal(ItemIds.Unknown.Str, BuildingType.Academy.ToItemIdFromBuildingType().Str);
            Assert.Equal(ResourceSpotKind.GoldSpot, ResourceConverter.ResourceSpotKindFromItemKind(ItemKind.Gold));
            Assert.Equal(ResourceSpotKind.InvalidSpot, ResourceConverter.ResourceSpotKindFromItemKind(ItemKind.Gem));
        }

        [Fact]
        public void CraftChancesFollowCountTimesWeight()
        {
            // One Simple and two Usual inputs come out even at 0.5 each, checked to six decimals.
            var chances = EquipmentRarityCalculator.GetCraftProbabilities(new List<ItemRarityKind> { ItemRarityKind.Simple, ItemRarityKind.Usual, ItemRarityKind.Usual });

            Assert.Equal(0.5, chances[ItemRarityKind.Simple], 6);
            Assert.Equal(0.5, chances[ItemRarityKind.Usual], 6);
        }

        [Fact]
        public void ResourceCardGivesItsResource()
        {
            // "CardWood_5K" names wood and the amount 5K, which is read as 5000.
            Assert.True(CardValueExtractor.TryGetItemFromCard(new ItemId("CardWood_5K"), out var wood));
            Assert.Equal(ItemIds.Wood.Str, wood.Itemid);
            Assert.Equal(5000UL, wood.Count);

            // An id that is not a resource card returns false and a null item.
            Assert.False(CardValueExtractor.TryGetItemFromCard(new ItemId("CardTeleport_1"), out var none));
            Assert.Null(none);
        }
    }
}
