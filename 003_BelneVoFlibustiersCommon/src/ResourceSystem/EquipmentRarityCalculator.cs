/*
 * Gives each rarity among the crafting ingredients a chance in proportion to its count times its
 * weight.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{

	public static class EquipmentRarityCalculator
	{
		public static Dictionary<ItemRarityKind, double>  GetCraftProbabilities(List<ItemRarityKind> ingredients)
		{
			var probabilityByRarity = new Dictionary<ItemRarityKind, double>();
			var totalWeight = ingredients.Sum(x => _rarityWeightMap[x]);
			foreach (var kv in ingredients.GroupBy(x => x))
			{
				// With two Simple and one Rare, totalWeight = 32 + 32 + 4 = 68, so Simple gets 64/68 ≈ 0.94
				// and Rare gets 4/68 ≈ 0.06. An empty list yields an empty dictionary.
				probabilityByRarity.Add(kv.Key,  1.0 * kv.Count() * _rarityWeightMap[kv.Key] / totalWeight);
			}

			return probabilityByRarity;
		}

		/// <summary>
		/// Each step up in rarity halves the weight.
		/// </summary>
		private static readonly Dictionary<ItemRarityKind, int> _rarityWeightMap = new Dictionary<ItemRarityKind, int>
		{
			{ItemRarityKind.Simple, 32},
			{ItemRarityKind.Usual, 16},
			{ItemRarityKind.Unusual, 8},
			{ItemRarityKind.Rare, 4},
			{ItemRarityKind.Epic, 2},
			{ItemRarityKind.Legendary, 1},
		};

	}

}
