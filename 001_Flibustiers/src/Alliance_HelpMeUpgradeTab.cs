/*
 * Lists alliance help rows: one per running build or upgrade timer that may still ask for help,
 * then one per existing help entry whose timer is still known. The list is rebuilt from scratch on
 * activation and on every help change for as long as Lifetime lasts.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using System.Linq;
using UnityEngine;

public class Alliance_HelpMeUpgradeTab : AnItemsTab
{
    [SerializeField] private Alliance_HelpUpgradeItem _itemPrefab;

    [Bindable]
    private bool HaveRequests { get; set; }

    public override void Open()
    {
        OpenWindow();
    }

    protected override void ActivateCore(object data)
    {
        // FillHelpList ignores its argument, so null just forces the first fill.
        FillHelpList(null);

        Game.State.AlliancesManager.SubscribeOnMyHelpChanged(Lifetime, FillHelpList);

        MakeBindReadyAndRebindAll();
    }

    private void FillHelpList(MyAllianceHelpEntry myAllianceHelpEntry)
    {
        // Rows from the previous fill are cleared first, so repeated change notices do not stack
        // duplicates.
        ClearContainer(_itemsContainer);

        var timers = Game.Timers.GetAllTimers().Where(t => t.SecondsToFinish() > 0 && (t.TimerKind == TimerKind.BuildTimer || t.TimerKind == TimerKind.ResearchTimer)).ToArray();
        // This is true whenever such a timer exists, even if CanAskForHelp rejects them all. Help
        // entries do not affect it.
        HaveRequests = timers.Any();

        if (timers.Any())
        {
            foreach (var timer in timers)
            {
                if (Game.State.AlliancesManager.CanAskForHelp(timer.Id))
                {
                    var helpItem = this.SpawnWidget(_itemsContainer, _itemPrefab, true);
                    helpItem.Init(timer);
                }
            }
        }

        foreach(var myHelp in Game.State.AlliancesManager.MyHelpsList.AllianceHelps)
        {            
            // Entries with no timer id, or whose timer is no longer known, get no row.
            if (myHelp.TimerId == null)
                continue;            

            if (Game.Timers.GetTimerInfo(myHelp.TimerId) == null)
                continue;

            var helpItem = this.SpawnWidget(_itemsContainer, _itemPrefab, true);
            helpItem.Init(myHelp.AllianceHelpEntry, myHelp.TimerId);
        }

        RebindAll();
    }

}
