/*
 * Turns a resource card into an inventory item for the resource that the card's kind maps to.
 */
using BelneVo.Flibustiers.Common.Annotations;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
	public static class CardValueExtractor
	{

		public static bool TryGetItemFromCard(ItemId cardId, [CanBeNull] out InventoryItem resultingItem)
		{
			ItemId resId = default;
			switch (cardId.Kind)
			{
				case ItemKind.CardFood:
					resId = ItemIds.Food;
					break;
				case ItemKind.CardStone:
					resId = ItemIds.Stone;
					break;
				case ItemKind.CardIron:
					resId = ItemIds.Iron;
					break;
				case ItemKind.CardWood:
					resId = ItemIds.Wood;
					break;
				case ItemKind.CardSilver:
					resId = ItemIds.Silver;
					break;
				case ItemKind.CardGold:
					resId = ItemIds.Gold;
					break;
				case ItemKind.CardHeroEnergy:
					resId = ItemIds.Energy;
					break;
				case ItemKind.CardXP:
					resId = ItemIds.XP;
					break;
				// Any kind that is not a resource card gives false and a null item.
				default:
					resultingItem = null;
					return false;
			}

			// The item takes the resource id's Str and the card's Number.
			resultingItem = new InventoryItem(resId.Str, cardId.Number);
			return true;
		}


	}

}
