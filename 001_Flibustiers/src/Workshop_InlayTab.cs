/*
 * Workshop tab that hosts the shared equipment items tab inside _tabContainer and filters it by
 * one equipment kind. Filter and IsEquipmentKindActive expose that kind to bindings, and the
 * serialized category list maps kinds to their button transforms.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class Workshop_InlayTab : ATab {
	[SerializeField] Transform _tabContainer;

	Equipment_ItemsTab _equipmentItemsTab;

	[SerializeField] List<CategoryButton> caterories = new List<CategoryButton>();

	[FormerlySerializedAs("_equipmentKind")]
	EquipmentKind _currentEquipmentKind = EquipmentKind.Helmets;


	[Serializable]
	public class CategoryButton {
		public Transform button;
		public EquipmentKind kind;
	}

	public Transform GetCategoryButton(EquipmentKind kind) {
		// Returns the first button with a matching kind, or null when the kind has no entry.
		var btn = caterories.Find(button => button.kind == kind);
		if (btn != null) {
			return btn.button;
		}
		return null;
	}

	[Binding.Bindable]
	public int Filter {
		get {
			return (int)_currentEquipmentKind;
		}
	}

	[Binding.Bindable]
	public bool IsEquipmentKindActive(int kind) {
		return _currentEquipmentKind == (EquipmentKind)kind;
	}

	public override void Open() {
		// Opens this tab's window on the city cell that holds the workshop building.
		var cellId = Game.State.City.GetCellId(BuildingType.Workshop);

		OpenWindow(cellId);
	}

	protected override void ActivateCore(object data) {

		_equipmentItemsTab = Game.UI.GetTab<Equipment_ItemsTab>(WindowId.EquipmentItems);
		// The items tab has to be fetched before SetEquipmentTab, which does nothing while
		// _equipmentItemsTab is null.
		_equipmentItemsTab.Activate(ParentWindow, _tabContainer);

        SetEquipmentTab((int)_currentEquipmentKind);

		MakeBindReadyAndRebindAll();
	}

	public void SetEquipmentTab(int equipmentKind) {
		if (_equipmentItemsTab == null) {
			return;
		}

		_currentEquipmentKind = (EquipmentKind)equipmentKind;
		// Raising Filter updates the bound category buttons before the items tab is refreshed for
		// the new kind.
		RaisePropertyChanged(nameof(Filter));
		_equipmentItemsTab.RefreshTab(_currentEquipmentKind);
	}
}
