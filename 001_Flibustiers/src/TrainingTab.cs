/*
 * Binds the barracks tab's view to the army's train queue: whether anything is in training, the
 * amount of the first non-empty entry and that unit's big icon. On activation it sets up the train
 * timer, listens for timer and army changes for the tab's Lifetime and binds once. A train timer
 * being added or finishing, or any army change, sets the timer up again and rebinds every
 * property.
 */
using System.Linq;
using Binding;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Timers;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

/// <summary>
/// Barracks tab showing the troops currently in training, their amount and the training timer;
/// the troop counterpart of Menagerie_TrainingTab.
/// </summary>
public class TrainingTab : ATab
{
    [SerializeField]
    private TimerWidget _timer;

    [Bindable]
    public bool HasTrainings
    {
        // Count and Skin check this before picking a queue entry.
        get { return !Game.State.UserArmy.IsTrainQueueEmpty(); }
    }

    [Bindable]
    public string Count
    {
        get
        {
            // The first queue entry with a non-zero amount is shown; an empty queue reads "0".
            return string.Format(ScriptLocalization.in_training, HasTrainings
                        ? Game.State.UserArmy.Training.First(troop => troop.Amount != 0).Amount
                            .ToResourceString(false)
                        : "0");
        }
    }

    [Bindable]
    public AsyncSprite Skin
    {
        get
        {
            if (!HasTrainings)
                return null;

            // Null when nothing is in training; otherwise the big icon of the same first non-zero
            // entry that Count shows.
            return IconPreloader.LoadBigIcon(Game.State.UserArmy.Training
                .First(t => t.Amount != 0).CombatUnitType);
        }
    }

    protected override void ActivateCore(object data)
    {
        SetupTimer();

        Game.Timers.ListenTimerChange(Lifetime, OnTimerChanged);
        Game.State.UserArmy.ListenArmyChange(Lifetime, OnArmyStateChanged);

        MakeBindReadyAndRebindAll();
    }

    private void OnTimerChanged(TimerId timerId, TimerManager.TimerAction action)
    {
        // Timer actions other than Added and Finished are ignored, as are timers no longer known
        // or of another kind.
        if (action == TimerManager.TimerAction.Added || action == TimerManager.TimerAction.Finished)
        {
            TimerInfo wrapper = Game.Timers.GetTimerInfo(timerId);
            if (wrapper == null)
                return;

            if (wrapper.TimerKind == TimerKind.TrainTimer)
            {
                SetupTimer();
                RebindAll();
            }
        }
    }

    private void OnArmyStateChanged(CityArmyChangedNotification notification)
    {
        SetupTimer();
        RebindAll();
    }

    private void SetupTimer()
    {
        // With nothing in training the timer is left as it was.
        if (HasTrainings)
        {
            _timer.Initialize(TimerKind.TrainTimer);
        }
    }
}
