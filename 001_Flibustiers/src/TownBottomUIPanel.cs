/*
 * Town bottom panel that exposes alliance help, incoming attack and free shield state as bindable
 * values, and opens the matching tab or popup on click. Init creates a lifetime nested in
 * Game.Lifetime and subscribes five state events to RebindAll, so every bound value is recomputed
 * on any change. It then binds once, and OnDestroy terminates that lifetime.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

public class TownBottomUIPanel : UIController
{
    /// <summary>
    /// The help button shows only while at least one help is available.
    /// </summary>
    [Binding.Bindable]
    bool ShowAllianceHelpButton => Game.State.AlliancesManager.CurrentNumberOfAllinaceHelp > 0;

    [Binding.Bindable]
    string NumberOfAllianceHelp => Game.State.AlliancesManager.CurrentNumberOfAllinaceHelp.ToString();

    [Binding.Bindable]
    bool ShowIncomingAttacksButton => Game.State.MapManager.Context.IncomingAttack.Any();

    [Binding.Bindable]
    string NumberIncomingAttacks => Game.State.MapManager.Context.IncomingAttack.Count.ToString();

    /// <summary>
    /// The shield timer shows while a free shield cannot be applied.
    /// </summary>
    [Binding.Bindable]
    bool ShowFreeShieldTimer => !Game.State.FreeShieldManager.CanApplyFreeShield;

    [Binding.Bindable]
    string FreeShieldTimer => Game.State.FreeShieldManager.Timer;

    private void Start()
    {
        Init();
    }

    private void OnDestroy()
    {
        // Terminating the lifetime defined in Init ends the subscriptions made with it.
        LifetimeDefinition.Terminate();
    }

    private void Init()
    {
        LifetimeDefinition = Lifetimes.Define(Game.Lifetime);
        // Each handler ignores its arguments and recomputes every bound value.
        Game.State.AlliancesManager.SubscribeNumberOfHelpChanged(LifetimeDefinition.Lifetime, (NumberOfAllianceHelpChangedNotification notif) => RebindAll());
        Game.State.AlliancesManager.SubscribeOnExpelFromAlliance(LifetimeDefinition.Lifetime, () => RebindAll());
        Game.State.MapManager.Context.IncomingAttack.SubscribeOnChanged(LifetimeDefinition.Lifetime, (id, action) => RebindAll());
        Game.State.CityButtonsManager.SubscribeOnStateCaptured(LifetimeDefinition.Lifetime, () => RebindAll());
        Game.State.FreeShieldManager.SubscribeOnFreeChestStateChanged(LifetimeDefinition.Lifetime, () => RebindAll());

        // Binds after subscribing, so the first values reflect the current state.
        MakeBindReadyAndRebindAll();
    }

    public void OnAllianceHelpClick()
    {
        Game.UI.GetTab<Alliance_HelpUpgradeTab>(WindowId.AllianceHelpUpgrade).Open();
    }

    public void OnIncomingAttacksClick()
    {
        Game.UI.GetTab<IncomingAttackListTab>(WindowId.IncomingAttacks).Open();
    }

    public void OnFreeShieldClick()
    {
        Game.UI.OpenPopup(PopupId.FreeShieldPopup);
    }
}
