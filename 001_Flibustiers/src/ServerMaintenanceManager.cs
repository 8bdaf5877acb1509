/*
 * Holds the latest server maintenance notice and opens the maintenance popup while its start time
 * is still ahead. Initialize and ListenStateChanged run that check, while SetState only stores the
 * notice.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Settings;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections;

public class ServerMaintenanceManager : AClientManager
{
    MaintenanceNotification _state = null;

    public ServerMaintenanceManager(Lifetime lifetime)
    {
        _lifetime = lifetime;
    }

    public MaintenanceNotification GetState => _state;
    /// <summary>
    /// Ticks are read as UTC, then turned into an offset-carrying local value, so subtracting
    /// UtcNow gives the true remaining time. Reading it with no state set throws.
    /// </summary>
    public TimeSpan TimeLeft => (DateTimeOffset)new DateTime(_state.MaintenanceStartTimeTicks, DateTimeKind.Utc).ToLocalTime() - DateTimeOffset.UtcNow;
    public override IEnumerator Initialize()
    {
        CheckAndShowPopup();
        yield return null;
    }

    public void SetState(MaintenanceNotification state)
    {
        _state = state;
    }

    public void ListenStateChanged(MaintenanceNotification notif)
    {
        _state = notif;
        CheckAndShowPopup();
    }

    private void CheckAndShowPopup()
    {
        if (_state != null)
        {
            if (TimeLeft.TotalSeconds > 0d)
                Game.UI.OpenPopup(PopupId.ServerMaintenancePopup, null);
        }
    }
}
