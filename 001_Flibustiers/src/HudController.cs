/*
 * Scene entry point for the HUD. Awake defines a lifetime nested in Game.Lifetime, initializes the
 * configured HudBase with the UI camera, and registers itself as Game.Internal.Hud. It then
 * forwards each game state change to the HUD while raising GameState for bindings.
 * Hide/ShowBottomPanel delegate to whatever the HUD variant does in HideHud and ShowHud.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using JetBrains.Annotations;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Hud;
using System;
using UnityEngine;

public class HudController : APropertyBindableBehaviour
{
    [SerializeField] private HudBase _hud;
    public Camera TempCamera;

    protected LifetimeDefinition LifetimeDefinition { get; set; }

    /// <summary>
    /// Valid only after Init has set LifetimeDefinition.
    /// </summary>
    protected Lifetime Lifetime => LifetimeDefinition.Lifetime;

    [Bindable]
    public bool IsPCVersion => Game.IsPCVersion;

    [Bindable(ReturnType = typeof(GameState))]
    public Enum GameState => Game.Manager.CurrentState;

    [UsedImplicitly] public HudBase Hud => _hud;

    private void Awake()
    {
        Init();
        // TempCamera is switched off after the HUD has been initialized with Game.UI.Camera.
        TempCamera.enabled = false;
    }

    private void Init()
    {
        LifetimeDefinition = Lifetimes.Define(Game.Lifetime);

        _hud.Init(Game.UI.Camera);
        Game.Internal.Hud = this;
        Game.Manager.ListenStateChanged(Lifetime, OnGameGameStateChanged);
    }

    private void OnGameGameStateChanged()
    {
        _hud.SwitchState(Game.Manager.CurrentState);
        RaisePropertyChanged(nameof(GameState));
    }

    public void HideBottomPanel()
    {
        _hud.HideHud();
    }

    public void ShowBottomPanel()
    {
        _hud.ShowHud();
    }
}
