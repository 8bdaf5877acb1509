using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

/// <summary>
/// One page of the task queue window: the builder queue or the research queue. Each slot widget
/// shows a running timer of that kind or, when there are fewer timers than slots, a free slot.
/// The data it is opened with may name the city cell the player came from.
/// </summary>
public class TaskQueueTab : ATab
{
    public enum TabKind
    {
        Building,
        Research
    }

    [SerializeField]
    private TabKind _tabKind;

    [SerializeField]
    private QueueTaskWidget[] _widgets = new QueueTaskWidget[0];

    public TabKind CurrentTabKind => _tabKind;

    public CityCellId RelativeCellId { get; private set; }

    protected override void ActivateCore(object data)
    {
        RelativeCellId = data as CityCellId;
        Game.Timers.ListenTimerChange(Lifetime, (timerId, action) => FillWidgets());
        FillWidgets();
    }

    private void FillWidgets()
    {
        var timerKind = _tabKind == TabKind.Building ? TimerKind.BuildTimer : TimerKind.ResearchTimer;
        var boostKind = _tabKind == TabKind.Building ? BoostKind.SecondBuild : BoostKind.SecondResearch;
        var timers = Game.Timers.GetAllTimers().Where(info => info.TimerKind == timerKind).ToList();
        for (var i = 0; i < _widgets.Length; i++)
        {
            _widgets[i].Init(boostKind, i < timers.Count ? timers[i] : null);
        }
    }
}
