/*
 * Shows one boost as a bindable widget: its icon, localized name, signed value and, for upgrade
 * boosts, a progress bar with text. Initialize stores the boost and rebinds, and the bindable
 * getters then read those fields on demand. An upgrade boost is kept in up to three fields, one
 * per type it matches. A capacity boost replaces the name and icon. For an upgrade kind ending in
 * "LevelValue", the next value is formatted into the name.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class BoostItemWidget : Binding.APropertyBindableBehaviour
{
    SimpleBoostValue _boost;

    UpgradeBoostValue _boostUpgrade;

    CapacityBoostValue _boostCapacity;

    [Binding.Bindable]
    AsyncSprite BoostIcon => this.GetBoostIcon();

    [Binding.Bindable]
    string BoostName => this.GetBoostName();

    [Binding.Bindable]
    string BoostValue => this._boost.GetSignStringValue();

    [Binding.Bindable]
    AsyncSprite BoostValueIcon
    {
        get
        {
            var spriteName = Game.UI.BoostKindImages.GetSpriteName(_boost.Kind);
            return Game.ResourceProvider.GetSprite(spriteName);
        }
    }

    [Binding.Bindable]
    string BoostValuesSum => string.Empty;

    [Binding.Bindable]
    bool BoostValueIsIcon => _boost.Kind.ToString().EndsWith("Flag");

    [Binding.Bindable]
    bool BoostHaveProgress => this._boostUpgrade != null && this._boostUpgrade.HaveProgress;

    [Binding.Bindable]
    float ProgressValueCurrent => this._boostUpgrade == null ? 0.0f : this._boostUpgrade.ProgressCurrent;

    [Binding.Bindable]
    float ProgressValueNext => this._boostUpgrade == null ? 0.0f : this._boostUpgrade.ProgressNext;

    [Binding.Bindable]
    string ProgressStringValue => this._boostUpgrade == null ? string.Empty : this._boostUpgrade.StringValue;

    public void Initialize(SimpleBoostValue boost)
    {
        this._boost = boost;
        // The getters read _boost, so rebinding has to happen after the field is set. A binding
        // read before any Initialize would dereference a null _boost.
        this.MakeBindReadyAndRebindAll();
    }
    
    public void Initialize(UpgradeBoostValue boost)
    {
        this._boost = boost;
        this._boostUpgrade = boost;
        // A capacity boost is also an upgrade boost. Keeping it in a third field lets the name and
        // icon use its Building.
        if (boost is CapacityBoostValue capacityBoostValue)
        {
            this._boostCapacity = capacityBoostValue;
        }
        MakeBindReadyAndRebindAll();
    }

    string GetBoostName()
    {
        if (this._boostCapacity != null)
        {
            // The localization key is built from the building type plus "ResourceCapacity", for
            // example "FarmResourceCapacity".
            return ScriptLocalization.Get($"{this._boostCapacity.Building}ResourceCapacity");
        }
        var boostName = this._boost.GetLocalizedName();
        // For "LevelValue" kinds the localized name is treated as a format string. A name "Level
        // {0}" with ValueNext 4 becomes "Level 4".
        if (_boostUpgrade != null && _boostUpgrade.Kind.ToString().EndsWith("LevelValue"))
        {
            boostName = string.Format(boostName, _boostUpgrade.ValueNext);
        }
        return boostName;
    }

    AsyncSprite GetBoostIcon()
    {
        var spriteName = Game.UI.BoostKindImages.GetSpriteName(_boost.Kind);
        // A capacity boost's per-building icon name replaces the sprite mapped from the boost
        // kind.
        if (_boostCapacity != null)
        {
            spriteName = _boostCapacity.GetBoostIconName();
        }
        return IconPreloader.LoadExternalSprite(spriteName);
    }
}
