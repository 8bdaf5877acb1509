/*
 * Fills one tier row of the menagerie. It keeps the combat unit types whose tier matches, sorted
 * by Kind. For each type it sets up a TroopItem with the amount the user's army holds.
 */
using System.Collections.Generic;
using System.Linq;
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;

public class BeastTierItem : APropertyBindableBehaviour
{
    private List<CombatUnitType> _itemList;
    private int _tier;

    [Bindable]
    private string TierTitle
    {
        // The localized "UnitsTier" text takes the tier number as its {0} argument.
        get { return string.Format(I2.Loc.ScriptLocalization.Get("UnitsTier"), _tier); }
    }

    [Bindable]
    private Binding.Collection TroppTypeItemCollection
    {
        // A new Collection is built from the list on every read; Init must run first.
        get { return new Collection(_itemList); }
    }

    public void Init(int tier)
    {
        _tier = tier;
        _itemList = Data.GetMenagerieCombatUtits().Where(u => u.GetTier() == tier).OrderBy(u => u.Kind).ToList();
    }

    public void SetupCollection(GameObject obj, object data, bool isNew)
    {
        // The binding passes each collection entry as data, and obj must carry a TroopItem
        // component.
        var troopType = (CombatUnitType)data;
        var item = obj.GetComponent<TroopItem>();
        item.Initialize(troopType, Game.State.UserArmy.GetTotalAmount(troopType), true);
    }
}
