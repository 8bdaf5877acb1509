/*
 * Standalone workshop list that shows inventory equipment of one kind, or of all kinds, in an
 * infinite scroll, with a separator before each kind's items. It rebuilds the page on activation,
 * on a kind change and on inventory deltas. The scroll position is remembered per kind, so
 * returning to a kind restores where the list was.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Binding;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core;
using BelneVo.Flibustiers.Common.Api;

public class Workshop_InlayStandaloneTab : Workshop_InlayTab, IContentFiller  {
	[SerializeField]
	InfiniteScroll _infiniteScroll;

	[SerializeField]
	Flibustiers.Client.Assets.System.Scripts.Components.GUI.WorkshopEquipmentItemWidget _itemPrefab;

	[SerializeField]
	WorkshopTypeSeparatorItem _separatorPrefab;

    /// <summary>
    /// Scroll positions keyed by equipment kind, with -1 meaning all kinds.
    /// </summary>
    readonly Dictionary<int, InfiniteScroll.ScrollPosition> _infiniteScrollPositions = new Dictionary<int, InfiniteScroll.ScrollPosition>();

    /// <summary>
    /// -1 is not a defined EquipmentKind, so RenewPage lists every kind until OpenEquipmentList
    /// picks one.
    /// </summary>
    int _equipmentKind = -1;
	List<object> _items = new List<object>();

	[Bindable]
	public int Filter {
		get {
			return _equipmentKind;
		}
	}

	[Bindable]
	public bool IsEquipmentKindActive(int kind) {
		return _equipmentKind == kind;
	}

	[Bindable]
	bool AnyEquipmentAvailable => _items.Count != 0;

    protected override void ActivateCore(object data) {
        // The subscription is tied to Lifetime, and only deltas with a non-null Delta trigger a
        // rebuild.
        Game.State.Equipment.ListenForChange(
            Lifetime,
            RenewOnEquipmentChange);

        base.ActivateCore(data);
        RenewPage();
	}

	public void OpenEquipmentList(int equipmentKind) {
        // The position is saved under the old kind before the switch, so it can be restored later.
        SaveInfiniteScrollPosition();
		_equipmentKind = equipmentKind;
		RenewPage();
	}

	private void SaveInfiniteScrollPosition() {
        if (!_infiniteScroll.Initialized) {
            return;
        }

        // An existing entry is removed first because Add throws on a duplicate key.
        if (_infiniteScrollPositions.ContainsKey(_equipmentKind))
        {
            _infiniteScrollPositions.Remove(_equipmentKind);
        }

        var scrollPosintion = _infiniteScroll.SaveScrollPosition();
        _infiniteScrollPositions.Add(_equipmentKind, scrollPosintion);
    }

    void RenewOnEquipmentChange(EquipmentInventoryDelta equipmentInventoryDelta) {
        if (equipmentInventoryDelta.Delta == null)
        {
            return;
        }

        RenewPage();
    }

    void RenewPage() {
		_items.Clear();
		// The kind counts as valid only if its cast name is one of the enum names. For -1 the name
		// is "-1", so the else branch runs.
		var canBind = Enum.GetNames(typeof(EquipmentKind)).Contains(((EquipmentKind)_equipmentKind).ToString());
		if (canBind) {
			// The Sets kind lists set items rather than plain items of that kind.
			var equipmentItems = _equipmentKind == (int)EquipmentKind.Sets ? Game.State.Inventory.GetEquipmentSetItems() : Game.State.Inventory.GetEquipmentItems((EquipmentKind)_equipmentKind);
			if (equipmentItems.Count != 0)
			{
				// Items are ordered by descending item number, so numbers 1, 3, 2 come out as 3,
				// 2, 1.
				equipmentItems = equipmentItems.OrderByDescending(e => new ItemId(e.EquipmentDescriptorWithLevelCroppedId).Number).ToList();
				_items.Add((EquipmentKind)_equipmentKind);
				_items.AddRange(equipmentItems.ToArray());
			}
		} else {
			var allKinds = Enum.GetValues(typeof(EquipmentKind));
			foreach (var kind in allKinds) {
				var equipmentItems = Game.State.Inventory.GetEquipmentItems((EquipmentKind)kind);
				if (equipmentItems.Count != 0)
				{
					equipmentItems = equipmentItems.OrderByDescending(e => new ItemId(e.EquipmentDescriptorWithLevelCroppedId).Number).ToList();
					_items.Add(kind);
					_items.AddRange(equipmentItems.ToArray());
                }
			}
		}

        // A kind that was shown before restores its saved position, while any other kind rebuilds
        // from scratch.
        if (_infiniteScrollPositions.Keys.Contains(_equipmentKind))
        {
            _infiniteScroll.RefreshContent(_infiniteScrollPositions[_equipmentKind]);
        }
        else
        {
            _infiniteScroll.RebuildContent();
        }

        _infiniteScroll.MarkForRefresh = true;

        // Rebinding picks up the new item count for AnyEquipmentAvailable, and Filter.
        MakeBindReadyAndRebindAll();
	}

	/// <summary>
	/// Item type 0 is an equipment widget and type 1 a kind separator. A reused obj must already
	/// hold the matching component.
	/// </summary>
	public GameObject GetListItem(int index, int itemType, GameObject obj) {
		if (obj == null) {
			if (itemType == 0) {
				obj = Instantiate(_itemPrefab.gameObject);
			}

			if (itemType == 1) {
				obj = Instantiate(_separatorPrefab.gameObject);
			}
		}

		if (itemType == 0) {
			var item = obj.GetComponent<Flibustiers.Client.Assets.System.Scripts.Components.GUI.WorkshopEquipmentItemWidget>();
			item.Init((EquipmentItem)_items[index]);
		}

		if (itemType == 1) {
			var item = obj.GetComponent<WorkshopTypeSeparatorItem>();
			item.Init((EquipmentKind)_items[index]);
		}

		return obj;
	}

	public int GetItemCount() {
		return _items.Count;
	}

	public int GetItemType(int index) {
		return _items[index] is EquipmentItem ? 0 : 1;
	}

	protected override void DeactivateCore() {
        // Saving here lets the next activation return the current kind to the same scroll
        // position.
        SaveInfiniteScrollPosition();

        base.DeactivateCore();
	}
}
