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
	}
}
