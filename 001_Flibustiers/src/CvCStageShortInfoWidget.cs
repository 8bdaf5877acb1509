/*
 * Shows the current clan-war stage: its state, a timer caption picked by that state, the timer
 * text, and the league name and icon. Every value is read live from the clan wars manager on each
 * rebind. While the widget is enabled, a lifetime defined under the game lifetime keeps a
 * data-changed subscription that calls RebindAll. Disabling terminates that lifetime.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using JetBrains.Annotations;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;

public class CvCStageShortInfoWidget : APropertyBindableBehaviour
{
    [Bindable(ReturnType = typeof(EStageState))]
    System.Enum StageState => Game.State.ClanWarsManager.CurrentStageState;

    [Bindable]
    string TimerDescription
    {
        get
        {
            // Any state other than Upcoming, Active or Finished falls back to the event-ended
            // text.
            switch (Game.State.ClanWarsManager.CurrentStageState)
            {
                case EStageState.Upcoming:
                    return I2.Loc.ScriptLocalization.CvCEvent_StageTimerUpcoming;
                case EStageState.Active:
                    return I2.Loc.ScriptLocalization.CvCEvent_StageTimerActive;
                case EStageState.Finished:
                    return I2.Loc.ScriptLocalization.CvCStageFinished_Desc;
                default:
                    return I2.Loc.ScriptLocalization.CvCEnded;
            }
        }
    }

    [Bindable]
    string TimerText => Game.State.ClanWarsManager.CurrentStageTimer;

    [Bindable]
    string LeagueName => Game.State.ClanWarsManager.League.GetLocalizedName();

    [Bindable]
    AsyncSprite LeagueIcon => IconPreloader.LoadIcon(Game.State.ClanWarsManager.League);

    LifetimeDefinition _lifetimeDefinition;

    void OnEnable()
    {
        // A new definition is made on each enable, so every enable and disable pair owns its own
        // subscription.
        _lifetimeDefinition = Lifetimes.Define(Game.Lifetime);
        Game.State.ClanWarsManager.SubscribeOnClanWarsDataChanged(_lifetimeDefinition.Lifetime, RebindAll);
    }

    void OnDisable()
    {
        // It is terminated only once. The null check covers a disable that comes before any
        // enable.
        if (_lifetimeDefinition != null && !_lifetimeDefinition.IsTerminated)
        {
            _lifetimeDefinition.Terminate();
        }
    }
}
