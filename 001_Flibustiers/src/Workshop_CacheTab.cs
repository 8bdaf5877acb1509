/*
 * Lists the inventory's gems in one of two modes, chosen by whether the activation data is a Data
 * instance. Info mode shows all gems, and clicking one opens a plain info popup. Insert mode drops
 * gems above the allowed rarity and any gem sharing a cropped id with a gem already in the target
 * item; clicking one opens the popup with the insert action. The list is rebuilt on activation and
 * again whenever an inventory change involves a gem, for as long as the tab's Lifetime lasts.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using BelneVo;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;

public class Workshop_CacheTab : AnItemsTab 
{
	[SerializeField] 
	protected GenericItemWidget _itemPrefab;

    protected CacheTabState _state;

    protected Data _tabData;
		
	[Binding.Bindable]
	protected bool ShowMaxGemWarning => _state == CacheTabState.InsertingGem;

	[Binding.Bindable]
	protected bool ShowDuplicatesWarning => _state == CacheTabState.InsertingGem;
	
	[Binding.Bindable]
	protected bool HaveItems { get; set; }

	public void OpenForInsert(Data openData)
	{
		OpenWindow(openData);
	}

	protected override void ActivateCore(object data)
	{
		_tabData = data as Data;
        // A null or non-Data argument falls back to Info mode.
        _state = _tabData == null ? CacheTabState.Info : CacheTabState.InsertingGem;
        
		Game.State.Inventory.OnListenInventoryChanged(Lifetime, OnEquipmentChanged);
		Renew();
    }

	protected virtual void Renew()
	{
		ClearContainer(_itemsContainer);

		var allItems = Game.State.Inventory.GetGems();
		
		// This is set before the insert-mode filtering, so it can be true even when the filter
		// leaves no gems to show.
		HaveItems = allItems.Count != 0;
		
		switch (_state)
		{
			case CacheTabState.Info:
				// Gems are sorted by rarity, then by stack count, highest first, with cropped id
				// breaking ties.
				allItems = allItems.OrderByDescending(g => g.Rarity).ThenByDescending(g => g.Count).ThenBy(g => g.CroppedId).ToList();
				break;
			case CacheTabState.InsertingGem:
				allItems = allItems
						   .Where(g => g.Rarity <= _tabData.MaxGemRarity)
						   .OrderByDescending(g => g.Rarity).ThenBy(g => g.CroppedId).ToList();

				// Each gem already in the target item removes every listed gem with the same
				// cropped id, so duplicates cannot be offered.
				for (int j = 0; j < _tabData.InsertionTargetItem.InsertedGems.Count; j++)
				{
					for (int i = 0; i < allItems.Count; i++)
					{
						if (new ItemId(_tabData.InsertionTargetItem.InsertedGems[j].GemId.Id).CroppedId ==
						    allItems[i].CroppedId)
						{
							// Removing at i moves the next gem into slot i, so i steps back
							// to check that gem as well.
							allItems.Remove(allItems[i]);
							i--;
						}
					}
				}
				
				break;
		}
		
		FillItems(_itemsContainer, _itemPrefab, allItems, SetupItem);

		ResetScrollPosition(true);
		MakeBindReadyAndRebindAll();
    }

	protected void OnEquipmentChanged(InventoryItems items)
	{
		// Only changes involving a gem trigger a rebuild.
		if (items.Items.Any(x => x.Kind == ItemKind.Gem)) Renew();
	}

	protected virtual void SetupItem(GenericItemWidget widget, InventoryItem item)
	{
		widget.Init(item, false, false);
		switch (_state)
		{
			case CacheTabState.Info:
				widget.Click += () => ShowGemInfo(item);
				break;
			case CacheTabState.InsertingGem:
				// _tabData is non-null in this state, so the insert action is always taken from
				// the opening data.
				widget.Click += () => Game.UI.OpenPopup(PopupId.GemInfoPopUp, new GemInfoContent.GemInfoData
				{
					Gem = item,
					InsertAction = _tabData.InsertAction,
				});
				break;
		}
	}
	
	protected void ShowGemInfo(InventoryItem item)
	{
		Game.UI.Manager.OpenPopup(PopupId.GemInfoPopUp, new GemInfoContent.GemInfoData
		{
			Gem = item,
		});
	}
	
	protected override void OnClose()
	{
		ClearContainer(_itemsContainer);
    }

	/// <summary>
	/// Activation payload for insert mode: the callback that receives the chosen gem, the highest
	/// rarity allowed, and the item whose inserted gems are excluded.
	/// </summary>
	public class Data
	{
		public UnityAction<GemId> InsertAction;
		public ItemRarityKind MaxGemRarity;
		public EquipmentItem InsertionTargetItem;
	}
}
