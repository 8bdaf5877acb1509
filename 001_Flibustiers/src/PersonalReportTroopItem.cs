/*
 * One troop row in a report, with a hint text, an icon, a bindable tier, a "lost/total" count and
 * a loss slider. Init handles loss rows, and when totals are hidden and the troop lost nothing it
 * shows an unknown unit: the UnknownID text, the default sprite and the normal tier.
 * InitReinforcement shows only a count, sets no tier and does not rebind. ShowHint creates a hint
 * instance showing the text stored by the last Init call.
 */
using Binding;
using Flibustiers.Client.Assets.Scripts.Enums;
using Flibustiers.Client.Assets.System.Core.Extensions;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PersonalReportTroopItem : APropertyBindableBehaviour
{
    [SerializeField] private Color _colorNormal;
    [SerializeField] private Color _colorDefault;
    [SerializeField] private Color _colorLoss;
    [SerializeField] private Text _textCount;
    [SerializeField] private Slider _sliderCount;
    [SerializeField] private Image _imageTroop;
    [SerializeField] private Sprite _defaultSprite;
    [SerializeField] private GenericItemHint _itemHint;

    private string _hintText;
    private CombatUnitTier _tier;

    /// <summary>
    /// The tier is bound as an enum so bound views can react to it.
    /// </summary>
    [Bindable(ReturnType = typeof(CombatUnitTier))]
    public Enum UnitTier { get { return _tier; } }

    public void Init(CombatUnitType unitType, ulong survive, ulong loss, bool showTotal = true)
    {
        // The same condition picks the unknown text here, the default sprite and Tier_Normal on
        // the next lines.
        _hintText = (!showTotal && loss == 0) ? ScriptLocalization.UnknownID : unitType.GetLocalizedName();
        _imageTroop.Set((!showTotal && loss == 0) ? ResourceProvider.GetSprite(_defaultSprite) : IconPreloader.LoadIcon(unitType));
        _tier = (!showTotal && loss == 0) ? CombatUnitTier.Tier_Normal : (CombatUnitTier)unitType.GetTier();

        // For example, 80 survived and 20 lost gives a total of 100, the text "20/100" and a
        // slider value of 0.2.
        ulong total = survive + loss;
        _textCount.text = string.Format("<color={0}>{1}/</color><color={2}>{3}</color>",
            loss == 0 ? _colorDefault.ToRGBHex() : _colorLoss.ToRGBHex(),
            loss.ToResourceString(true),
            showTotal ? _colorNormal.ToRGBHex() : _colorDefault.ToRGBHex(),
            showTotal ? total.ToResourceString(true) : "?");

        float fillValue = showTotal ? ((float)loss / (total)) : 0f;
        // If both survive and loss are zero, 0/0 gives NaN, which is reset to an empty slider.
        if (float.IsNaN(fillValue))
        {
            fillValue = 0f;
        }
        _sliderCount.value = fillValue;

        // Rebinding makes bound views pick up the new UnitTier.
        MakeBindReadyAndRebindAll();
    }

    public void InitReinforcement(CombatUnitType unitType, ulong count)
    {
        _hintText = unitType.GetLocalizedName();
        _imageTroop.Set(IconPreloader.LoadIcon(unitType));
        // Only the count is shown, in the normal color, with no loss part.
        _textCount.text = string.Format("<color={0}>{1}</color>",
            _colorNormal.ToRGBHex(), count.ToCommaString());

        _sliderCount.value = 0;
    }

    public void ShowHint()
    {
        var itemHint = Instantiate(_itemHint);
        itemHint.Show(_hintText, transform);
    }
}
