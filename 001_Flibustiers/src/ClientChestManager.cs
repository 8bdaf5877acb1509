/*
 * Tracks chest and bonus state on the client: the scout chest, daily check-in bonuses, custom
 * prize chests, and a maintenance prize that is available until a UTC tick deadline. Server data
 * comes in through the Set and Changed methods, and listeners registered with
 * ListenScoutChestChange and ListenDailyBonusChange are called when the matching data changes.
 * Initialize subscribes to game state changes under a one-time lifetime. The first successful
 * daily-bonus fetch from that subscription terminates the lifetime, which ends both state-change
 * hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using Void = BelneVo.Flibustiers.Common.Api.Void;

public class ClientChestManager : AClientManager
{
    private LokiChestState _scoutChestState;
    private DailyBonusesData _dailyBonusesData;
    private UserCustomPrizesList _customPrizesData;
    private long _maintenancePrizeUtcEnd;

    private readonly List<Action<LokiChestState>> _scoutChestListeners = new List<Action<LokiChestState>>();
    private readonly List<Action> _dailyBonusListeners = new List<Action>();

    /// <summary>
    /// Owns the two state-change subscriptions made in Initialize; UpdateDailyBonusData(true)
    /// terminates it after the first successful fetch.
    /// </summary>
    private LifetimeDefinition _onceActionLifetime;
    
    public ClientChestManager(Lifetime lifeime)
    {
        Lifetime = lifeime;
        // Defined under Game.Lifetime, not the manager's own lifetime, so it can be terminated on
        // its own without ending the manager.
        _onceActionLifetime = Lifetimes.Define(Game.Lifetime);
    }
    
    public LokiChestState ChestState => _scoutChestState;

    public bool CanCheckInToday => _dailyBonusesData != null && _dailyBonusesData.CanCheckInToday;

    public DailyBonusesData DailyBonusesData => _dailyBonusesData;

    public bool ChestTimerIsVisible => _scoutChestState != null && !_scoutChestState.CanClaim;

    /// <summary>
    /// Yields an empty string when there is no chest state or no open timer, so the UI can bind to
    /// it before any data arrives.
    /// </summary>
    public string ChestTimer => _scoutChestState == null || _scoutChestState.OpenTimer == null ? String.Empty : DataFormatEx.ToTimerStr(_scoutChestState.OpenTimer);

    public override IEnumerator Initialize()
    {
        // Passing true makes this fetch terminate _onceActionLifetime, so both this handler and
        // OpenCustomPrizePopup stop reacting to later state changes.
        Game.Manager.ListenStateChanged(_onceActionLifetime.Lifetime, () =>
        {
            UpdateDailyBonusData(true);
        });
        Game.Manager.ListenStateChanged(_onceActionLifetime.Lifetime, OpenCustomPrizePopup);
        yield return true;
    }

    public void ListenScoutChestChange(Lifetime lifetime, Action<LokiChestState> action)
    {
        // Bounding the listener by the intersection ends the registration when either the
        // manager's lifetime or the caller's lifetime ends, whichever comes first.
        var lt = Lifetimes.CreateIntersection(Lifetime, lifetime).Lifetime;
        _scoutChestListeners.Add(lt, action);
    }

    public void ListenDailyBonusChange(Lifetime lifetime, Action action)
    {
        var lt = Lifetimes.CreateIntersection(Lifetime, lifetime).Lifetime;
        _dailyBonusListeners.Add(lt, action);
    }
    
    public void SetCustomPrize(CustomPrizeChestStateChangedNotification notif)
    {
        // A notification without a new state leaves any earlier prize list in place and opens no
        // popup.
        if(notif.NewState == null)
            return;
        
        // Replaces the whole prize list with a list of just this one chest before showing the
        // popup.
        _customPrizesData = new UserCustomPrizesList()
        {
            Prizes = new List<CustomPrizeChest>()
            {
                notif.NewState
            },
        };
         
        OpenCustomPrizePopup();
    }

    public void ListenMeintenanceChest(Action action)
    {
        // Turns the remaining ticks into seconds for the timeline; for example, a deadline
        // 900,000,000 ticks ahead gives 90 seconds.
        var timeLeft = TimeSpan.FromTicks(_maintenancePrizeUtcEnd - DateTime.UtcNow.Ticks).TotalSeconds;
        Game.Timeline.AddAction(action, (float)timeLeft);
    }

    public void SetScoutChestState(LokiChestState state)
    {
        _scoutChestState = state;
    }

    public void SetMaintenanceState(long utcEnd)
    {
        _maintenancePrizeUtcEnd = utcEnd;
    }
    
    public void SetCustomPrize(UserCustomPrizesList prizes)
    {
        _customPrizesData = prizes;
    }

    public void ScoutChestChanged(LokiChestState evt)
    {
        _scoutChestState = evt;
        foreach (var action in _scoutChestListeners)
        {
            action(evt);
        }
    }

    public void DailyBonusesChanged(Void @void)
    {
        UpdateDailyBonusData();
    }

    public bool IsMaintenanceChestAvailable()
    {
        // Once OpenMaintenanceChest sets the deadline to 0, this returns false, because current
        // UTC ticks are always positive.
        return DateTime.UtcNow.Ticks < _maintenancePrizeUtcEnd;
    }

    public void OpenMaintenanceChest()
    {
        Game.UI.Manager.OpenPopup(PopupId.MaintenanceChestPopUp, null);
        _maintenancePrizeUtcEnd = 0;
    }
    
    public void OpenCustomPrizePopup()
    {
        // Opens nothing when there is no data, the prize list is null, or the list is empty.
        if (_customPrizesData != null && _customPrizesData.Prizes != null && _customPrizesData.Prizes.Count > 0)
        {
            Game.UI.OpenPopup(PopupId.CustomPrizePopup, _customPrizesData);
        }
    }

    public void CheckIn()
    {
    }

    private void UpdateDailyBonusData(bool showDailyBonusWindow = false)
    {
        Game.Rpc.GetDailyBonuses(Void.Instance).Then((dailyBonusesData) =>
        {
            if (dailyBonusesData != null)
            {
                _dailyBonusesData = dailyBonusesData;
                // Loops over a copy of the listener list, so if a listener's lifetime ends and it
                // is removed during the loop, the enumeration is not disturbed.
                foreach (var action in _dailyBonusListeners.ToArray())
                {
                    action();
                }
                
                // Listeners are notified on every successful fetch; only the fetch started from
                // Initialize goes on to end the one-time subscriptions.
                if(!showDailyBonusWindow)
                    return;
                
                // The termination is queued through the dispatcher rather than run inside this
                // callback.
                UnityTools.Threading.UnityDispatcher.Instance.DispatchLater(_onceActionLifetime.Terminate);
            }
        });
    }
}
