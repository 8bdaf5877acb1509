/*
 * Shows a HUD button for triggered bank offers and a countdown to the earliest one still running.
 * The same update runs once at initialization and on every triggered-offers change, and it rereads
 * the manager's list instead of using the passed argument.
 */
using System.Collections.Generic;
using System.Linq;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Binding;

public class HudButtonTriggeredOffers : AHudControl
{
    private long _minTime;
    
    [Bindable]
    private bool IsTimeActive => Time > TimeSource.Now.Ticks;
    
    [Bindable]
    private string TimeText => Time.ToLocalUtcTimeString();
    
    private long Time => _minTime;

    protected override void OnInitialize()
    {
        State.BankOffersManager.ListenTriggeredOffersChanged(_lifetime, UpdateTriggeredOffers);
        UpdateTriggeredOffers();
    }

    private void UpdateTriggeredOffers(List<BankOffer> offers = null)
    {
        var triggeredOffers = State.BankOffersManager.TriggeredOffers;

        // Visibility counts all triggered offers, expired ones included, while _minTime counts
        // only unexpired ones. If all have expired, _minTime is 0, so IsTimeActive is false while
        // the button stays shown.
        gameObject.SetActive(!triggeredOffers.IsEmpty());

        var activeOffers = State.BankOffersManager.TriggeredOffers
            .Where(of => of.EndTimeUtc > TimeSource.Now.Ticks)
            .ToList();

        _minTime = activeOffers.Count > 0
            ? activeOffers.Min(of => of.EndTimeUtc)
            : 0;

        RebindAll();
    }
    
    public void OpenTriggeredOffers()
    {
        UI.Manager.GetTab(WindowId.TriggeredOffers, 0).Open();
    }
}
