/*
 * A selectable item row with one slot per rarity. Init counts how many of the item the player owns
 * at each rarity and stores the result in _availableIngredients. OnClick records the chosen
 * rarity, hands the matching item to the callback, raises Click and later activates the row at
 * that rarity. Activation switches _itemId to that rarity and rebinds, so the name, icon and
 * description follow the chosen slot. The HaveCount text is set separately through SetCount.
 */
using System;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;


public class GenericItemListWidget : APropertyBindableBehaviour, ITutorialValueObject
{
	public event Action Click;
	[SerializeField] protected Transform[] _rarityItems = new Transform[0];
	[SerializeField] private bool _preferSmallIcon;
	
	protected string _haveCount;

	private ItemId _itemId;
	private int _choosenRarity;
	private RarityCountData _availableIngredients;
	private Action<InventoryItem> _onClickAction;

	public void Init(ItemId itemId, Action<InventoryItem> onClickAction = null)
	{
		_itemId = itemId;
		_onClickAction = onClickAction;

		var countData = new RarityCountData(0);
		_availableIngredients = countData;

		// One count is recorded for each ItemRarityKind value, keyed by that rarity.
		foreach (var rarity in  Enum.GetValues(typeof(ItemRarityKind)).Cast<ItemRarityKind>())
		{
			// Equipment is counted as the number of owned pieces whose cropped descriptor id
			// equals the rarity-specific id. Other kinds use the inventory quantity for that id,
			// cast through int to uint.
			countData.Add(rarity, (uint) (_itemId.Kind == ItemKind.Equipment
				? Game.State.Equipment.GetAllItems()
					.FindAll(item => item.EquipmentDescriptorWithLevelCroppedId == _itemId.GetWithRarity(rarity).Str).Count
				: (int) Game.State.Inventory.Get(_itemId.GetWithRarity(rarity).Str)));
		}
	}

	public void Init(InventoryItem inventoryItem, Action<InventoryItem> onClickAction = null)
	{
		Init(new ItemId(inventoryItem.Itemid), onClickAction);
		SetCount(inventoryItem.Count);
	}

	public void SetCount(ulong count)
	{
		_haveCount = count.ToCommaString();
	}

	public void OnClick(int rarity)
	{
		_choosenRarity = rarity;
		// The callback receives null when nothing is owned at the clicked rarity, so listeners can
		// tell an empty slot from a real pick.
		_onClickAction?.Invoke(!IsEmpty(rarity) ? GetChoosenItem : null);
		Click?.Invoke();
		// Activation is deferred to a later dispatch, so it runs after the callback and the Click
		// handlers above have finished.
		UnityTools.Threading.UnityDispatcher.Instance.DispatchLater(() => SetActive(true, rarity)); 
	}

	public void ShowInfo()
	{
		// Gems open the info popup from the id alone. Equipment opens the craft tab for the recipe
		// keyed by its cropped id, and nothing opens if no recipe exists. Other kinds do nothing.
		if (_itemId.Kind == ItemKind.Gem)
		{
            Game.UI.Manager.OpenPopup(PopupId.GemInfoPopUp,
                new GemInfoContent.GemInfoData { Gem = new InventoryItem() { Itemid = _itemId.Str }});
		}
		else if (_itemId.Kind == ItemKind.Equipment)
		{
			var recipe = Game.Data.GetCraftRecipeDescriptor(_itemId.CroppedId);

			if (recipe != null)
			{
				Game.UI.GetTab<Forge_CraftItemTab>(WindowId.CraftEquipmentItem).Open(recipe);
			}
			
		}
	}

	public void SetActive(bool value, int rarity = 0)
	{
		IsActive = value;

		// Activating switches the id to the chosen rarity. Deactivating resets it to Common, and
		// ItemChoosen then reports false for every slot because IsActive is false.
		if (IsActive)
			_itemId = _itemId.GetWithRarity((ItemRarityKind) rarity);
		else 
			_itemId = _itemId.GetWithRarity(ItemRarityKind.Common);

		_choosenRarity = rarity;
		RebindAll();
	}

	public void SetChoosenRarity(int rarity)
	{
		_choosenRarity = rarity;
	}

	[Bindable]
	private AsyncSprite ItemIcon
	{
		get { return IconPreloader.LoadIcon(_itemId.GetWithRarity(_itemId.Rarity), _preferSmallIcon); }
	}

	[Bindable]
	private string HaveCount
	{
		get { return _haveCount; }
	}

	[Bindable]
	public string Name
	{
		get
		{
			return _itemId.GetLocalizedName();
		}
	}

	[Bindable]
	private string Description
	{
		get
		{
			return _itemId.GetLocalizedDescription();
		}
	}

	[Bindable]
	private string GetRarityCount(int rarity)
	{
		return _availableIngredients.Get((ItemRarityKind) rarity).ToString();
	}

	[Bindable]
	public bool IsActive { get; set; }

	[Bindable]
	private bool ItemChoosen(int rarity)
	{
		// At most one slot is highlighted, and none while the row is inactive.
		return IsActive && _choosenRarity == rarity;
	}

	[Bindable]
	public InventoryItem GetChoosenItem
	{
		// A new item is built on each read. For example, if rarity 2 is chosen and 3 are owned at
		// that rarity, the item gets Count 3 and the rarity-2 id.
		get { return new InventoryItem { Count = _availableIngredients.Get((ItemRarityKind) _choosenRarity), Itemid = _itemId.GetWithRarity((ItemRarityKind) _choosenRarity).Str }; }
	}

	[Bindable]
	private bool IsEmpty(int rarity)
	{
		return _availableIngredients.Get((ItemRarityKind) rarity) == 0;
	}

	public object GetTutorialValue()
	{
		return _itemId.Str;
	}

	public Transform GetRarityTransformByIndex(int idx)
	{
		// Any index at or beyond the array length yields null instead of throwing.
		if (_rarityItems.Length > idx)
			return _rarityItems[idx];

		return null;
	}
}
