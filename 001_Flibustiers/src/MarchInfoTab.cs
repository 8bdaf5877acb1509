/*
 * Shows one march's details through a MarchItem and keeps them current. When history moves
 * forward, ActivateCore takes the march from the data; when it moves back, it fetches the march
 * again by the stored id, and it navigates back if none is found. It subscribes to user march
 * changes and alliance hall convoy updates for the Lifetime. Each update replaces that march's
 * timer; updates for this march rebuild the item in active states, and a Destroyed state navigates
 * back.
 */
using UnityEngine;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Core;

public class MarchInfoTab : ATab
{
    [SerializeField]
    MarchItem _marchItem;

    BelneVo.Flibustiers.Common.Api.MarchInfo _marchInfo;

    public void Open(MarchInfo marchInfo)
    {
        _marchItem.ClearTroopsContainer();
        OpenWindow(marchInfo);
    }

    protected override void ActivateCore(object data)
    {
        if (HistoryMovingForward)
        {
            _marchInfo = (MarchInfo)data;
        }
        else
        {
            // On going back the data is not used; the lookup needs _marchInfo from an earlier
            // forward activation.
            _marchInfo = Game.State.MapManager.Context.UserMarches.GetMarchInfo(_marchInfo.MarchId);
        }

        if (_marchInfo == null)
        {
            UI.Manager.Back(true);
            return;
        }

        _marchItem.Init(_marchInfo);

        Game.State.MapManager.Context.UserMarches.SubscribeOnChanged(Lifetime, OnMarchStateChanged);
        Game.State.AllianceHallManager.SubscribeOnAHConvoyUpdated(Lifetime, OnMarchStateChanged);

        MakeBindReadyAndRebindAll();
    }

    private void OnMarchStateChanged(MarchInfo marchInfo)
    {
        if (marchInfo.TimerInfo != null)
        {
            // Removing before adding replaces the timer instead of duplicating it, for any march,
            // before the id filter.
            Timers.RemoveTimer(marchInfo.TimerInfo.Id);
            Timers.AddTimer(marchInfo.TimerInfo);
        }

        // Updates of other marches leave the view as it is.
        if (_marchInfo == null || !object.Equals(marchInfo.MarchId, _marchInfo.MarchId))
        {
            return;
        }

        // States not listed leave the view unchanged.
        switch ((BelneVo.Flibustiers.Common.Api.MarchState)marchInfo.MarchState)
        {
            case BelneVo.Flibustiers.Common.Api.MarchState.Preparing:
            case BelneVo.Flibustiers.Common.Api.MarchState.Approaching:
            case BelneVo.Flibustiers.Common.Api.MarchState.Waiting:
            case BelneVo.Flibustiers.Common.Api.MarchState.Createwaiting:
                _marchItem.Init(marchInfo);
                break;
            case BelneVo.Flibustiers.Common.Api.MarchState.Destroyed:
                UI.Manager.Back(true);
                break;
        }
    }
}
