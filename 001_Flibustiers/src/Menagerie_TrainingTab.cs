/*
 * Menagerie tab that shows the current beast training: a count label, a big unit icon and a
 * countdown timer. Its bindable properties read the user army's beast training queue each time
 * they are bound. On activation it sets up the timer, subscribes for the tab's Lifetime to timer
 * and army changes, and binds once. Each relevant change re-initializes the timer and rebinds
 * everything.
 */
using System.Linq;
using Binding;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Timers;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using DG.Tweening;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components;
using Flibustiers.Client.System.Scripts.Components.GUI;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class Menagerie_TrainingTab : ATab
{
    [SerializeField]
    private TimerWidget _timer;

    [Bindable]
    public bool HasTrainings
    {
        // True while the beast training queue is not empty; Count, Skin and SetupTimer all depend
        // on it.
        get { return !Game.State.UserArmy.IsBeastsTrainQueueEmpty(); }
    }

    [Bindable]
    public string Count
    {
        get
        {
            // Formats the localized in-training text with the Amount of the first queue entry
            // whose Amount is not zero, or "0" when nothing is training.
            return string.Format(ScriptLocalization.in_training, HasTrainings
                        ? Game.State.UserArmy.BeastTraining.First(troop => troop.Amount != 0).Amount
                            .ToResourceString(false)
                        : "0");
        }
    }
    
    [Bindable]
    public AsyncSprite Skin
    {
        get
        {
            // Null when nothing is training, so no icon is shown.
            if (!HasTrainings)
                return null;
            
            return IconPreloader.LoadBigIcon(Game.State.UserArmy.BeastTraining
                .First(t => t.Amount != 0).CombatUnitType);        }
    }

    /// <summary>
    /// Opens the window on the highest-level Menagerie cell; if the city has none, nothing opens.
    /// </summary>
    public override void Open()
    {
        CityCellId cellId = Game.State.City.GetCellIdOfMaxLevelBuilding(BuildingType.Menagerie);
        if (cellId == null)
            return;
        
        OpenWindow(cellId);
    }

    protected override void ActivateCore(object data)
    {
        SetupTimer();
        
        // Both subscriptions are tied to Lifetime and end with it.
        Game.Timers.ListenTimerChange(Lifetime, onTimerChanged_RebindAll);
        Game.State.UserArmy.ListenArmyChange(Lifetime, OnArmyStateChanged_RebindAll);
        
        MakeBindReadyAndRebindAll();
    }

    private void onTimerChanged_RebindAll(TimerId timerId, TimerManager.TimerAction action)
    {
        // Only Added and Finished actions matter, and only for timers whose kind is
        // BeastsTrainTimer. Other actions, unknown timer ids and other timer kinds are ignored.
        if (action == TimerManager.TimerAction.Added || action == TimerManager.TimerAction.Finished)
        {
            TimerInfo wrapper = Game.Timers.GetTimerInfo(timerId);
            
            if (wrapper == null)
                return;
            
            if (wrapper.TimerKind == TimerKind.BeastsTrainTimer)
            {
                SetupTimer();
                RebindAll();
            }
        }
    }

    private void OnArmyStateChanged_RebindAll(CityArmyChangedNotification notification)
    {
        SetupTimer();
        RebindAll();
    }

    /// <summary>
    /// The timer is initialized only while training exists; otherwise it is left unchanged.
    /// </summary>
    private void SetupTimer()
    {
        if (HasTrainings)
        {
            _timer.Initialize(TimerKind.BeastsTrainTimer);
        }
    }
}
