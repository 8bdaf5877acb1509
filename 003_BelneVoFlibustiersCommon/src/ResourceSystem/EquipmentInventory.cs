/*
 * Holds equipment items keyed by their UID. SetState replaces the whole contents, and GetSnapshot
 * and GetAllItems hand back new lists, so changing a returned list leaves the store untouched.
 * FireChanged does nothing here and is not called in this class.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;

namespace BelneVo.Flibustiers.Common.ResourceSystem
{
	public class EquipmentInventory
	{
		protected readonly IGameDataStorage _gameDataStorage;

		public EquipmentInventory(IGameDataStorage gd)
		{
			_gameDataStorage = gd;
		}


		public int Count => _items.Count;
		protected Dictionary<EquipmentItemUid, EquipmentItem> Items => _items;

		protected Dictionary<EquipmentItemUid, EquipmentItem> _items = new Dictionary<EquipmentItemUid, EquipmentItem>();

		public EquipmentItem GetEx(EquipmentItemUid uid)
		{
			// An unknown uid gives the type's default value instead of throwing.
			_items.TryGetValue(uid, out var equipmentItem);
			return equipmentItem;
		}

		public List<EquipmentItem> GetSnapshot()
		{
			return new List<EquipmentItem>(_items.Values);
		}

		public void SetState(List<EquipmentItem> items)
		{
			_items.Clear();
			foreach (var item in items)
			{
				// When two items share a UID, the later one in the list overwrites the earlier
				// one.
				_items[item.UID] = item;
			}
		}


		public List<EquipmentItem> GetAllItems()
		{
			return _items.Values.ToList();
		}
		

		protected virtual void FireChanged(EquipmentInventoryDelta delta)
		{
		}
	}
}
