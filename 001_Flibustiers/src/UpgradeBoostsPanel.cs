/*
 * Adds two rows for experience and influence gains to a boosts panel, after the boosts themselves.
 * Both Initialize overloads let the base panel lay out the boost list first, then append the two
 * rows to the same items container, each behind an optional separator.
 */
using System.Collections.Generic;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Binding;

public class UpgradeBoostsPanel : BoostsPanel
{
    [SerializeField]
    private GenericBindableWidget _influenceAndXPPrefab;

    public void Initialize(IEnumerable<SimpleBoostValue> boosts, ulong experience, ulong influence)
    {
        Initialize(boosts);
        InitializeExpAndInfluence(experience, influence);
    }

    public void Initialize(IEnumerable<UpgradeBoostValue> boosts, ulong experience, ulong influence)
    {
        Initialize(boosts);
        InitializeExpAndInfluence(experience, influence);
    }

    /// <summary>
    /// Each row shows an icon, a localized name and its amount with a leading plus sign, so
    /// experience 1500 becomes "+" followed by the ToCommaString text of 1500.
    /// </summary>
    private void InitializeExpAndInfluence(ulong experience, ulong influence)
    {
        InstantiateLayoutSeparator();
        var widget = SpawnWidget<GenericBindableWidget>(_itemsContainer, _influenceAndXPPrefab, true);
        widget.SetValue("Icon",
                        IconPreloader.LoadExternalSprite("xp_bonus_percent_pic"));
        widget.SetValue("Name", I2.Loc.ScriptLocalization.Experience);
        widget.SetValue("Value", string.Format("+{0}", experience.ToCommaString()));

        InstantiateLayoutSeparator();
        var widgetInfluence = SpawnWidget<GenericBindableWidget>(_itemsContainer, _influenceAndXPPrefab, true);
        widgetInfluence.SetValue("Icon",
             IconPreloader.LoadExternalSprite("15_power"));
        widgetInfluence.SetValue("Name", I2.Loc.ScriptLocalization.Influence);
        widgetInfluence.SetValue("Value", string.Format("+{0}", influence.ToCommaString()));

        // The widgets are bound only after all their values have been set.
        widget.MakeBindReadyAndRebindAll();
        widgetInfluence.MakeBindReadyAndRebindAll();
    }

    private void InstantiateLayoutSeparator()
    {
        // Without a separator prefab, the rows are added with no divider.
        if (_layoutSeparator == null)
            return;

        var go = GameObject.Instantiate(_layoutSeparator, _itemsContainer);
        // The scale is reset to one after the separator is parented under the container.
        go.transform.localScale = Vector3.one;
    }

}
