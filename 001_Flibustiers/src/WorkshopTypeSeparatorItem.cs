/*
 * Header row for a group in a list, showing a name and a sprite for a boost type, an equipment
 * kind or an equipment slot. Each Init overload fills the two bindable properties from its enum's
 * extension methods and then rebinds, so the view updates at once.
 */
using Binding;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class WorkshopTypeSeparatorItem : APropertyBindableBehaviour
{
    [Bindable]
    private AsyncSprite Image
    {
        get;
        set;
    }

    [Bindable]
    private string Text
    {
        get;
        set;
    }

    public void Init(BoostType boostType)
    {
        Text = boostType.GetBoostName();
        Image = boostType.GetBoostSprite();
        MakeBindReadyAndRebindAll();
    }

    public void Init(EquipmentKind equipKind)
    {
        Text = equipKind.GetLocalizedName();
        Image = equipKind.GetEquipmentTypeSprite();
        MakeBindReadyAndRebindAll();
    }

    public void Init(EquipmentSlot slot)
    {
        Text = slot.GetLocalizedName();
        Image = slot.GetEquipmentTypeSprite();
        MakeBindReadyAndRebindAll();
    }
}
