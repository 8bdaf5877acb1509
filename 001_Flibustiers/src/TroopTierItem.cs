/*
 * Lists the barracks combat unit types of one tier, sorted by kind, under a localized tier title,
 * and initializes each item with the player's total amount of that unit.
 */
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class TroopTierItem : APropertyBindableBehaviour
{
    List<CombatUnitType> _itemList;
    int _tier;

    [Bindable]
    private string TierTitle => string.Format(ScriptLocalization.Get("UnitsTier"), _tier);

    /// <summary>
    /// Builds a new Collection on every read; Init must run first or _itemList is null.
    /// </summary>
    [Bindable]
	private Collection TroppTypeItemCollection => new Collection(_itemList);

    public void Init(int tier)
    {
        _tier = tier;
        _itemList = Game.Data.GetBarracksCombatUtits()
                .Where(u => u.GetTier() == tier)
                .OrderBy(u => u.Kind)
                .ToList();
	}

	public void SetupCollection(GameObject obj, object data, bool isNew)
    {
        var unitType = (CombatUnitType)data;
        obj.GetComponent<Flibustiers.Client.Assets.System.Scripts.Components.GUI.TroopItem>().Initialize(unitType, Game.State.UserArmy.GetTotalAmount(unitType));
	}
}
