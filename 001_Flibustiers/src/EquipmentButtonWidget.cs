/*
 * Exposes one equipped item set to data binding. Init stores the set and its position, and the
 * bindable members compare an index against the set's component count or equipped-item count, pick
 * a slot colour from the position, and report whether every component is worn.
 */
using Binding;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class EquipmentButtonWidget : APropertyBindableBehaviour
{
	private EquippedSet _itemSet;
	private int _colorIndex;

	[Bindable]
	private bool IsIndexInTier(int index)
	{
		return _itemSet != null && _itemSet.EquipmentComponentsCroppedIds.Count > index;
	}

	[Bindable]
	public float StartCirclePerсent => 0.035f * _itemSet.EquipmentComponentsCroppedIds.Count;

	[Bindable]
	private bool IsIndexInItemCount(int index)
	{
		return _itemSet != null && _itemSet.equippedItems.Count > index;
	}

	[Bindable(typeof(SlotColor))]
	private System.Enum ColorIndex => (SlotColor) _colorIndex;

	[Bindable]
	private bool IsFullSetEquipped =>
		_itemSet != null && _itemSet.EquipmentComponentsCroppedIds.Count == _itemSet.equippedItems.Count;

	public void Init(EquippedSet set, int setIndex)
	{
		_itemSet = set;
		_colorIndex = setIndex;
	}

	private enum SlotColor
	{
		FirstSetColor,
		SecondSetColor,
		ThirdSetColor,
		ForthSetColor,
		FifthSetColor,
		SixthSetColor,
	}
}
