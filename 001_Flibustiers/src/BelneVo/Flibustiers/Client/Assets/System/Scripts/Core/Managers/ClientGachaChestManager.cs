/*
 * Holds the client's view of the daily gacha chest: the current spin day, whether today's chest is
 * free, when the next free chest comes, and any loot that was rolled but not yet claimed. Server
 * notifications and setters write these fields, and most of them fire _onChestStateChanged so that
 * subscribers added through ListenGachaChestStateChanged can refresh. SetUnclaimedGachaLoot and
 * SetLastFreeGachaActivationTicks change state without firing. The read-only properties turn the
 * fields into a day, a cost, odds, a timer and a three-way GachaState. Initialize hooks a one-shot
 * check that may open the daily bonus tab, and the buy and claim methods send RPCs and only show
 * errors on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Analytics;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityTools.Threading;
using Utils;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Managers {
public class ClientGachaChestManager : AClientManager {
    private readonly Signal _onChestStateChanged;
    private long _nextDailyBonusTicks;
    private int _currentDay;
    private bool _canCheckin;

    private GachaChestAvailableLootState _currentState;

    /// <summary>
    /// Defined under the game-wide lifetime rather than the constructor's lifetime;
    /// CheckForOpenGachaChest terminates it after its first run.
    /// </summary>
    private readonly LifetimeDefinition _onceActionLifetime;

    public ClientGachaChestManager(BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime lifetime) {
        cya = lifetime;
        _onceActionLifetime = Lifetimes.Define(global::Flibustiers.Client.Assets.System.Core.Game.Lifetime);
        _onChestStateChanged = new Signal(cya);
    }

    /// <summary>
    /// True when no unclaimed loot is pending; a state object whose AcquiredLoot is null counts the
    /// same as no state at all.
    /// </summary>
    private bool _stateIsNull => _currentState == null || _currentState.AcquiredLoot == null;

    public int CurrentDay {
        get {
            // Pending loot reports the day it was rolled on, not the live day. The result is
            // clamped to 1..10, so a day of 0 reads as 1 and 14 reads as 10, and the lookups for
            // cost and chances use the clamped value.
            var day = _stateIsNull ? _currentDay : _currentState.AcquiredAtDay;
            return Mathf.Clamp(day, 1, 10);
        }
    }

    public LootBag CurrentLoot => _stateIsNull ? null : _currentState.AcquiredLoot;

    public ItemRarityKind CurrentLootRarity => _stateIsNull ? ItemRarityKind.Unknown : (ItemRarityKind)_currentState.AcquiredRarity;

    public bool CanClaimChest => _canCheckin || !_stateIsNull;

    public GachaState CurrentGachaState {
        get {
            // Pending loot outranks a free check-in: with both set the state is CanClaim, and only
            // with neither is it CanBuyForGold.
            if (!_stateIsNull)
                return GachaState.CanClaim;
            if (_canCheckin)
                return GachaState.CanBuyForFree;
            return GachaState.CanBuyForGold;
        }
    }

    public ulong CostForOpenGachaChest =>
        Game.Data.GetGachaSpinCharsForSpin(CurrentDay).SpinCost;

    public List<ChestSpinProbability> ChancesForCurrentSpin =>
        Game.Data.GetGachaSpinCharsForSpin(CurrentDay).ProbabilityList;

    public string TimeToNewFreeChest {
        get {
            // Both values are read as tick counts, so the result is the time from now until
            // _nextDailyBonusTicks and turns negative once that moment has passed.
            var untilComplete = new TimeSpan(_nextDailyBonusTicks);
            var leftTime = untilComplete.Subtract(new TimeSpan(DateTime.UtcNow.Ticks));
            return DataFormatEx.ToTimerStr(leftTime);
        }
    }

    public override IEnumerator Initialize() {
        // Bound to _onceActionLifetime, which CheckForOpenGachaChest terminates, so the check is
        // meant to act on the first reported state change.
        global::Flibustiers.Client.Assets.System.Core.Game.Manager.ListenStateChanged(_onceActionLifetime.Lifetime,
            () => { CheckForOpenGachaChest(); });
        yield return true;
    }

    public void ListenGachaChestStateChanged(BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime lifetime,
        Action action) {
        _onChestStateChanged.Subscribe(lifetime, action);
    }
    
    public void SetLastFreeGachaActivationTicks(long tiks) {
        _nextDailyBonusTicks = tiks;
    }

    public void SetCurrentGachaSpin(int spin) {
        _currentDay = spin;
        _onChestStateChanged.Fire();
    }

    public void SetCanCheckinGachaChest(bool canCheckin) {
        _canCheckin = canCheckin;
        _onChestStateChanged.Fire();
    }

    public void SetUnclaimedGachaLoot(GachaChestAvailableLootState state) {
        _currentState = state;
    }

    public void OnDailyBonusesChanged(DailyBonusesData data) {
        _currentDay = data.CurrentDay;
        _canCheckin = data.CanCheckInToday;
        _onChestStateChanged.Fire();
    }

    private void CheckForOpenGachaChest() {
        // The tab opens only when today's chest is free, no tutorial is running and the active
        // mini tutorial is not SpecialOffer.
        bool isActive = _canCheckin;
        isActive &= !global::Flibustiers.Client.Assets.System.Core.Game.TutorialManager.TutorialInProgress;
        isActive &= global::Flibustiers.Client.Assets.System.Core.Game.TutorialManager.ActiveMiniTutorial !=
                    MiniTutorialKind.SpecialOffer;

        if (isActive) {
            DailyBonusTab tab = global::Flibustiers.Client.Assets.System.Core.Game.UI.GetTab<DailyBonusTab>(
                WindowId.DailyBonus,
                0);
            tab.Open();
        }

        // Runs whether or not the tab opened, ending the lifetime the Initialize listener was
        // registered with.
        _onceActionLifetime.Terminate();
    }

    public void OnGachaStateUpdated(GachaChestDataUpdatedNotification notif) {
        _currentDay = notif.CurrentDayNumber;
        _nextDailyBonusTicks = notif.NextDailyBonusTicks;
        _canCheckin = notif.ChestIsFree;
        _onChestStateChanged.Fire();
    }

    public void OnGachaChastAvailableToClaim(GachaChestAvailableLootState state) {
        SetUnclaimedGachaLoot(state);
        // Analytics is logged only when the state carries loot; the signal fires either way.
        if (!_stateIsNull)
            AnalyticsContext.LogGachaChestEvent(CurrentDay, CurrentLootRarity);
        _onChestStateChanged.Fire();
    }

    public IUnityTask<BoolAck> BuyGachaChest(KeyValuePair<string,string> payload) {
        var task = global::Flibustiers.Client.Assets.System.Core.Game.Rpc
            .OpenGachaChest(BelneVo.Flibustiers.Common.Api.Void.Instance);
        
        // The returned task is the chained one, so callers continue after the error check, and on
        // failure the caller's payload is handed to ShowError. No local field is changed here.
        return task.Then(ack => {
            if (!ack.Result) {
                global::Flibustiers.Client.Assets.System.Core.Game.UI.Manager.ShowError(ack.ErrorMessageId, payload);
            }
        });
    }

    public void ClaimGachaChest() {
        global::Flibustiers.Client.Assets.System.Core.Game.Rpc.ClaimGachaChest(BelneVo.Flibustiers.Common.Api.Void.Instance)
            .Then(ack => {
                if (!ack.Result) {
                    global::Flibustiers.Client.Assets.System.Core.Game.UI.Manager.ShowError(ack.ErrorMessageId, null);
                }
            });
    }
}
}
