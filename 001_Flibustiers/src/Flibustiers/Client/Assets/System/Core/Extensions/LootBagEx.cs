/*
 * Reports whether a loot bag holds nothing: a null bag, a null item list or a list with zero items
 * counts as empty, and otherwise the first item that is not empty makes the bag non-empty.
 */
using System.Linq;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Core.Extensions
{
	public static class LootBagEx
	{
		public static bool IsEmpty(this LootBag lootBag)
		{
			if (lootBag?.Items == null || lootBag.Items.Count <= 0)
			{
				return true;
			}

			foreach(var item in lootBag.Items)
			{
				if(!item.IsEmpty())
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Finds the first booster in the bag that gives a second builder or a second researcher.
		/// </summary>
		public static bool GetSecondBuilderOrResearcherID(this LootBag lootBag, out ItemId itemId)
		{
			foreach (var item in lootBag.Items)
			{
				var id = new ItemId(item.Itemid);
				if (id.Kind != ItemKind.Booster)
				{
					continue;
				}

				var boostKind = Game.Data.GetBooster(id.CroppedId).Value.Kind;
				if (boostKind == BoostKind.SecondBuild || boostKind == BoostKind.SecondResearch)
				{
					itemId = id;
					return true;
				}
			}

			itemId = default(ItemId);
			return false;
		}
	}
}
