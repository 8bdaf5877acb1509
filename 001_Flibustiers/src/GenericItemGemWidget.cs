/*
 * Displays a gem: its icon, name, owned count, rarity flags and one row per boost bonus. Both Init
 * overloads set the item id, the inventory entry and the gem level descriptor, then call
 * FillBoosts. FillBoosts rebuilds the child widgets in the inherited container from the
 * descriptor's boost list. The bindable getters only read these three fields.
 */
using System;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;


public class GenericItemGemWidget : AnItemsPanel, ITutorialValueObject
{
	[SerializeField] private GenericBindableWidget _bonusItemPrefab;
	[SerializeField] private bool _preferSmallIcon = false;

	private ItemId _itemId;
	private InventoryItem _inventoryItem;
	private GemLevelDescriptor _gemDescriptor;

	public void Init(GemLevelDescriptor item)
	{
		var gems = Game.State.Inventory.GetGems();
		// Collects every owned gem entry whose id matches this gem, so the count can reflect what
		// the player holds.
		var gemInventory = gems.Where(gem => gem.Itemid == item.GemId).ToList();

		// When the player owns none, a new entry with count 0 is used so HaveCount still has a
		// count to show. When several entries match, the first one is taken.
		_inventoryItem = gemInventory.Count == 0
			? new InventoryItem(item.GemId, 0)
			: gemInventory.First();

		_itemId = new ItemId(item.GemId);
		_gemDescriptor = item;

		FillBoosts();
	}

	public void Init(InventoryItem item)
	{
		_inventoryItem = item;
		_itemId = new ItemId(item.Itemid);
        // This overload takes the count from the given inventory entry and fetches the descriptor
        // by its id, the reverse of the other overload.
        _gemDescriptor = Game.Data.GetGemLevelDescriptor(item.Itemid);

        FillBoosts();
	}

	private void FillBoosts()
	{
        ResetItems(_itemsContainer, _bonusItemPrefab, _gemDescriptor.Boosts,
            (widget, item) =>
            {
                widget.SetValue("Name", item.GetLocalizedName());
                
                // Boost kinds whose enum name ends in Percent store tenths of a percent. A value
                // of 125 is shown as 12.5%, while other kinds show the raw value, so 125 stays
                // 125.
                var isPercent = item.Kind.ToString().EndsWith("Percent");
                var value = (float) item.Value;

                widget.SetValue("Value", isPercent ? $"{value / 10}%" : $"{value}");
            });
    }

	[Bindable]
	private bool HaveCountVisible
	{
		get { return true; }
	}

	[Bindable]
	private AsyncSprite ItemIcon
	{
		get { return IconPreloader.LoadIcon(_itemId, _preferSmallIcon); }
	}

	[Bindable]
	private AsyncSprite ItemCategoryIcon
	{
		get { return IconPreloader.LoadCategoryIcon(_itemId); }
	}

	[Bindable]
	private string ItemValue
	{
		get
		{ 			
			return _itemId.GetLocalizedNumber();
		}
	}

	[Bindable]
	private string HaveCount
	{
		get
		{ 
			return _inventoryItem.Count.ToCommaString();
		}	
	}

	[Bindable]
	private string Name
	{
		get
		{
			return _itemId.GetLocalizedName();
		}
	}

	[Bindable]
	private ItemRarityKind Rarity
	{
		get => _itemId.Rarity;
	}

	[Bindable(ReturnType = typeof(ItemKind))]
	private Enum CurrentItemKind
	{
		get => _itemId.Kind;
	}
	
	[Bindable(ReturnType = typeof(ItemRarityKind))]
	[BindableDesc("Deprecated", true)]
	private Enum ItemRarity
	{
		// Gems always report Common here, whatever rarity their id carries. Other kinds report the
		// id's rarity.
		get => _inventoryItem.Kind == ItemKind.Gem ? ItemRarityKind.Common : Rarity;
	}

	[Bindable(ReturnType = typeof(ItemRarityKind))]
	[BindableDesc("Deprecated", true)]
	private Enum GemRarity
	{
		get => _itemId.Rarity;
	}
	
	[Bindable]
	private bool IsGem
	{
		get => _inventoryItem.Kind == ItemKind.Gem;
	}

	private string BoostName
	{
		get => _gemDescriptor.Boosts[0].GetBoostName();
	}

	public object GetTutorialValue()
	{
		return null;
	}
}
