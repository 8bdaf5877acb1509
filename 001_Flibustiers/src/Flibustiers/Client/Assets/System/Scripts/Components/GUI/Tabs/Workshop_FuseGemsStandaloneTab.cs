/*
 * Builds a flat list of the player's equipment grouped by kind and feeds it to an infinite scroll
 * through three callbacks. Each kind that has equipment contributes an EquipmentKind marker, shown
 * as a separator row, followed by its items. GetEquipmentItemType maps each entry to a row type: 0
 * for equipment and 1 for a separator. GetListEquipmentItem uses that row type to create or reuse
 * a row. ActivateCore registers the callbacks, rebuilds the list, and only then flags the scroll
 * for refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class Workshop_FuseGemsStandaloneTab : Workshop_FuseGemsTab
	{
		[SerializeField] 
		private WorkshopTypeSeparatorItem _workshopTypeSeparatorPrefab;
		[SerializeField] 
		private WorkshopEquipmentItemWidget _equipmentInfoPrefab;
		[SerializeField] 
		private InfiniteScrollFiller _infiniteScrollFiller;
		
		/// <summary>
		/// Separators are added only together with their items, so a non-zero count always means at
		/// least one piece of equipment.
		/// </summary>
		[Bindable]
		private bool HaveItems => _items.Count > 0;
		
		private List<object> _items = new List<object>();
				
		private List<EquipmentItem> _equipmentitems = new List<EquipmentItem>();

		protected override void ActivateCore(object data)
		{
			// The callbacks read _items when the scroll asks for rows, so the list must be rebuilt
			// before the refresh flag is set below.
			_infiniteScrollFiller.Init(GetListEquipmentItem, GetEquipmentItemCount, GetEquipmentItemType);
			UpdateItems();
			base.ActivateCore(data);
			_infiniteScrollFiller.InfiniteScroll.MarkForRefresh = true;
		}
		
		private void UpdateItems()
		{
			_items.Clear();

			Array enums = Enum.GetValues(typeof(EquipmentKind));

			foreach (EquipmentKind kind in enums) 
			{
				_equipmentitems = Game.State.Inventory.GetEquipmentItems(kind);
				if (_equipmentitems.Count == 0) continue; 

				// Within a kind, items are ordered by the number parsed from their cropped id,
				// highest first.
				_equipmentitems = _equipmentitems
								  .OrderByDescending(e => new ItemId(e.EquipmentDescriptorWithLevelCroppedId).Number)
								  .ToList();
				
				_items.Add(kind);
				_items.AddRange(_equipmentitems.ToArray());
			}
		}

		public GameObject GetListEquipmentItem(int index, int itemType, GameObject obj)
		{
			// When no recycled object is passed, a new row is created from the prefab for its
			// type; a recycled obj is reused as is and must already carry the component for
			// itemType.
			if (obj == null)
			{
				if (itemType == 0)
					obj = Instantiate(_equipmentInfoPrefab.gameObject);

				if (itemType == 1)
					obj = Instantiate(_workshopTypeSeparatorPrefab.gameObject);
			}

			if (itemType == 0)
			{
				var equipmentInfoObj = obj.GetComponent<WorkshopEquipmentItemWidget>();
				equipmentInfoObj.Init((EquipmentItem) _items[index]);
			}

			if (itemType == 1)
			{
				var equipmentTypeSeparator = obj.GetComponent<WorkshopTypeSeparatorItem>();
				equipmentTypeSeparator.Init((EquipmentKind) _items[index]);
			}

			return obj;
		}

		public int GetEquipmentItemCount()
		{
			return _items.Count;
		}

		public int GetEquipmentItemType(int index)
		{
			// Any entry that is not an EquipmentItem is an EquipmentKind marker, so it becomes a
			// separator row.
			return _items[index] is EquipmentItem ? 0 : 1;
		}
	}
}
