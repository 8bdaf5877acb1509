/*
 * Represents one selectable icon in a row of ladder events. Init stores the ladder data and the
 * click callback, starts the icon disabled and rebinds. The owner toggles the highlight through
 * SetEnabled, and a click hands this icon back to the callback.
 */
using System;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class Events_TabIcon : Binding.APropertyBindableBehaviour {
    private CalendarItemData _data;
    private bool _isEnabled;
    private Action<Events_TabIcon> _onClickAction;

    [Binding.Bindable]
    private AsyncSprite EventIcon => IconPreloader.LoadEventIcon(_data.LadderId.DescriptorId.GoalKind, _data.LadderId.DescriptorId.ParticipantKind);

    [Binding.Bindable]
    private bool IsEnabled => _isEnabled;

    [Binding.Bindable(ReturnType = typeof(LadderParticipantKind))]
    private System.Enum TaskType => _data.LadderId.DescriptorId.ParticipantKind;

    public void Init(CalendarItemData data, Action<Events_TabIcon> clickAction) {
        _data = data;
        _onClickAction = clickAction;
        SetEnabled(false);
        MakeBindReadyAndRebindAll();
    }

    public void SetEnabled(bool isEnabled) {
        _isEnabled = isEnabled;
        RebindAll();
    }

    public void OnIconClick() {
        // The callback comes from Init, so Init must have run before the icon is clicked.
        _onClickAction.Invoke(this);
    }
}
