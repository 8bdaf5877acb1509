/*
 * Tracks when the free shield was last activated and derives from it whether the shield can be
 * applied again and how long remains, using the configured FreeShieldCooldown. Server
 * notifications update the timestamp and fire a signal for subscribers;
 * SetLastFreeShieldActivation alone updates it silently.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using Utils;

public class ClientFreeShieldManager : AClientManager {
    private Signal _onStateChanged;
    private LocalTicks _lastActivation;

    public ClientFreeShieldManager(Lifetime lifetime) {
        cya = lifetime;
        _onStateChanged = new Signal(cya);
    }

    /// <summary>
    /// Whole seconds of the cooldown; the cast drops any fraction, and callers pass the value to
    /// AddSeconds.
    /// </summary>
    private long CooldownTicks => (long) Game.Data.GetGameConsts().FreeShieldCooldown.TotalSeconds;

    public string Timer {
        get {
            // Now minus the cooldown's end: with a 3600-second cooldown activated 600 seconds ago
            // this is -3000 seconds, shown as a 3000-second countdown; once it is positive the
            // timer is empty.
            var leftTime = Game.TimeSource.Now.Subtract(_lastActivation.AddSeconds(CooldownTicks));
            return leftTime.TotalSeconds > 0 ? string.Empty : (-leftTime.TotalSeconds).ToTimeString(false);
        }
    }

    public bool CanApplyFreeShield =>
        Game.TimeSource.Now.Subtract(_lastActivation.AddSeconds(CooldownTicks)).TotalSeconds > 0;

    public void OnFreeShieldStateChanged(FreeShieldActivationTicksChangedNotification notif) {
        SetLastFreeShieldActivation(notif.LastActivationTicks);
        _onStateChanged.Fire();
    }

    public void SetLastFreeShieldActivation(long lastActivation) {
        _lastActivation = new LocalTicks(lastActivation);
    }

    public void SubscribeOnFreeChestStateChanged(Lifetime lifetime, System.Action action) {
        _onStateChanged.Subscribe(lifetime, action);
    }
}
