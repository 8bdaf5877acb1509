/*
 * Maps equipment items and slots onto equipment kinds, localized names and icons. An item's slot
 * is found by building an ItemId from its EquipmentDescriptorWithLevelCroppedId and looking up the
 * cropped id in Game.Data. The slot maps to a kind through matching tables in IsInCategory and
 * ToEquipmentKind, so the two switches must stay in step. KindToSlotsAmount counts by item rarity,
 * and for Perfect items it also reads the city state. The slot-based name and icon helpers go
 * through ToEquipmentKind, so they throw for any slot missing from its switch.
 */
using System;
using BelneVo.Flibustiers.Common.Api;
using I2.Loc;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.System.Core.Extensions
{
	public static class EquipmentExt
	{
		public static string CroppedId(this EquipmentItem @this)
		{
		    return new ItemId(@this.EquipmentDescriptorWithLevelCroppedId).CroppedId;
		}

        public static bool IsInCategory(this EquipmentItem item, EquipmentKind kind)
        {
            // The descriptor lookup runs through Game.Data on every call; the descriptor for the
            // item's cropped id supplies the slot.
            var slot = Game.Data.GetEquipmentItemDescriptor(new ItemId(item.EquipmentDescriptorWithLevelCroppedId).CroppedId).EquipmentSlot;
            return slot.IsInCategory(kind);
        }

        public static bool IsInCategory(this EquipmentItem item, EquipmentSlot slot)
        {
            var itemSlot = Game.Data.GetEquipmentItemDescriptor(new ItemId(item.EquipmentDescriptorWithLevelCroppedId).CroppedId).EquipmentSlot;
            // The slot must match exactly: LeftHand does not match RightHand, even though both are
            // weapons.
            return itemSlot.Equals(slot);
        }

        public static bool IsInCategory(this EquipmentSlot slot, EquipmentKind categoryKind)
        {
            switch (slot)
            {
                // All three hand slots count as weapons; any slot not listed throws
                // ArgumentOutOfRangeException.
                case EquipmentSlot.RightHand:
                    return categoryKind == EquipmentKind.Weapon;
                case EquipmentSlot.LeftHand:
                    return categoryKind == EquipmentKind.Weapon;
                case EquipmentSlot.UniversalHand:
                    return categoryKind == EquipmentKind.Weapon;
                case EquipmentSlot.Foot:
                    return categoryKind == EquipmentKind.Boots;
                case EquipmentSlot.Neck:
                    return categoryKind == EquipmentKind.Amulets;
                case EquipmentSlot.Helmet:
                    return categoryKind == EquipmentKind.Helmets;
                case EquipmentSlot.Arm:
                    return categoryKind == EquipmentKind.Armor;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

	    public static int KindToSlotsAmount(this ItemId item)
	    {
	        // Common and Rare give 1, Epic and Unique give 2, Legendary gives 3, and any rarity
	        // not listed gives 0.
	        switch (item.Rarity)
	        {
				case ItemRarityKind.Rare:
	            case ItemRarityKind.Common:
	                return 1;
				case ItemRarityKind.Epic:
	            case ItemRarityKind.Unique:
	                return 2;
				case ItemRarityKind.Legendary:
	                return 3;
	            case ItemRarityKind.Perfect:
		            // Perfect items get 4 only once a level 21 Dragon_Pit is constructed in
		            // Game.State.City; otherwise they get 3, like Legendary.
		            var kind = new BuildingWithLevel() { BuildingType = BuildingType.Dragon_Pit, Level = 21 };
		            return Game.State.City.BuildingOfLevelConstructed(kind) ? 4 : 3;
				default:
		            return 0;
	        }
	    }

	    public static ItemRarityKind GetMaxGemRarity(this ItemId item)
	    {
	        // Returns the item's own rarity unchanged.
	        return item.Rarity;
	    }

        public static EquipmentKind ToEquipmentKind(this EquipmentSlot slot)
        {
            switch (slot)
            {
                case EquipmentSlot.RightHand:
                case EquipmentSlot.LeftHand:
                case EquipmentSlot.UniversalHand:
                    return EquipmentKind.Weapon;
                case EquipmentSlot.Foot:
                    return EquipmentKind.Boots;
                case EquipmentSlot.Neck:
                    return EquipmentKind.Amulets;
                case EquipmentSlot.Helmet:
                    return EquipmentKind.Helmets;
                case EquipmentSlot.Arm:
                    return EquipmentKind.Armor;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

	    public static string GetLocalizedName(this EquipmentKind @this, bool shieldSlot = false)
		{
			// The key is the enum name plus "_Name", for example "Weapon_Name"; shieldSlot swaps
			// in "Shield_Name" whatever the kind.
			return ScriptLocalization.Get((shieldSlot ? "Shield" : @this.ToString()) + "_Name");
		}

		public static AsyncSprite GetEquipmentTypeSprite(this EquipmentKind @this)
		{
            // The sprite name is the enum member name, for example "Boots".
            return Scripts.IconPreloader.LoadExternalSprite(@this.ToString());
		}

		public static AsyncSprite GetEquipmentTypeSprite(this EquipmentSlot @this)
		{
			return GetEquipmentTypeSprite(@this.ToEquipmentKind());
		}

		public static string GetLocalizedName(this EquipmentSlot @this)
		{
			// Slots reach their name through their kind, so LeftHand reads "Weapon_Name" and never
			// the shield key.
			return GetLocalizedName(@this.ToEquipmentKind());
		}
	}
}
