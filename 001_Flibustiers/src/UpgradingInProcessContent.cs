/*
 * Shows the city's current build timer with boost options, and closes itself once that timer is
 * gone or finished. The bound getters re-find the build timer on each read and update
 * _processState as a side effect. They switch to BoostForFree when the remaining time drops below
 * the free-boost value. Open picks the timer first, Show rebinds and listens for timer events, and
 * the click handlers act on the stored timer id.
 */
using System;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Game = Flibustiers.Client.Assets.System.Core.Game;

public class UpgradingInProcessContent : PopupContent
{
    /// <summary>
    /// Last header built. It is kept when no cell matches the timer, so the title doesn't blank
    /// out.
    /// </summary>
    private string _headerText = string.Empty;

    private ProcessState _processState;

    private TimerInfo _currentTimer;

    #region Bind

    [Binding.Bindable(ReturnType = typeof(ProcessState))]
    private Enum CurrentState
    {
        get { return _processState; }
    }

    [Binding.Bindable]
    private string TimerValue
    {
        get
        {
            // The first timer of build kind is the one shown. When none exists, the state becomes
            // Finished and the popup closes.
            _currentTimer = Game.Timers.GetAllTimers().Find(t => t.TimerKind == TimerKind.BuildTimer);

            if (_currentTimer == null)
            {
                _processState = ProcessState.Finished;
                CloseSelf();
                return string.Empty;
            }

            // E.g. with a free-boost value of 300 seconds, 120 seconds left selects BoostForFree.
            // The state check means RebindAll runs only on the switch, not on every read.
            if (_currentTimer.SecondsToFinish(Game.TimeSource.Now) < Game.State.BoostsBag.GetCurrentValue(BoostKind.FreeTimerValue))
            {
                if (_processState != ProcessState.BoostForFree)
                {
                    _processState = ProcessState.BoostForFree;
                    RebindAll();
                }

                // The popup also closes here once no time is left.
                if (_currentTimer.SecondsToFinish(Game.TimeSource.Now) <= 0)
                    CloseSelf();
            }
            else
                _processState = ProcessState.Boost;

            return _currentTimer == null ? string.Empty : _currentTimer.SecondsToFinish(Game.TimeSource.Now).ToTimerStr();
        }
    }

    [Binding.Bindable]
    private float SliderValue()
    {
        _currentTimer = Game.Timers.GetAllTimers().Find(t => t.TimerKind == TimerKind.BuildTimer);

        if (_currentTimer == null)
        {
            _processState = ProcessState.Finished;
            CloseSelf();
            // Without a timer, the bar reports full.
            return 1f;
        }

        return (float)_currentTimer.Progress();
    }

    [Binding.BindableDesc("Locale like :  {0} BuildingUpgraded to {1} level")]
    [Binding.Bindable]
    private string TitleText(string localeId)
    {
        var cell = _currentTimer == null ? null : Game.State.City.GetCellWithTimer(_currentTimer.Id);

        // Deconstruction uses a fixed text. Otherwise the locale gets the building name and the
        // next level, e.g. level 4 shows 5.
        if (cell != null)
            _headerText = cell.State == BuildingCellState.BuildingCellStateDeconstructing ? I2.Loc.ScriptLocalization.BuildingDeconstruction : string.Format(I2.Loc.ScriptLocalization.Get(localeId), cell.Building.BuildingType.GetLocalizedName(), cell.Building.Level + 1);

        return _headerText;
    }
    #endregion

    #region content

    public override void Open(object data = null)
    {
        _currentTimer = Game.Timers.GetAllTimers().Find(t => t.TimerKind == TimerKind.BuildTimer);

        // Without a build timer, the state keeps its previous value.
        if (_currentTimer != null)
            _processState = ProcessState.Boost;

        base.Open(data);
    }

    protected override void Show(object data)
    {
        MakeBindReadyAndRebindAll();
        Game.Timers.ListenTimerChange(LifetimeDefinition.Lifetime, ListenTimerChange);
        base.Show(data);
    }

    private void ListenTimerChange(TimerId id, Flibustiers.Client.Assets.System.Core.Timers.TimerManager.TimerAction action)
    {
        // Only the Finished action for the shown timer closes the popup; other timers and actions
        // are ignored.
        if (_currentTimer != null && _currentTimer.Id.Equals(id) && action == Flibustiers.Client.Assets.System.Core.Timers.TimerManager.TimerAction.Finished)
        {
            CloseSelf();
        }
    }
    #endregion

    public void OnBoostClick_ShowTimeBoostShop()
    {
        var tab = Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems);
        tab.Open(_currentTimer.Id);
    }

    public void OnBoostFreeClick()
    {
        Game.Rpc.FreeBoostTimer(_currentTimer.Id)
            .Then(res =>
            {
                if (res.Result)
                    CloseSelf();
            });
    }
}
