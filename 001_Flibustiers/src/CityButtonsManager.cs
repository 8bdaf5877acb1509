/*
 * Keeps an Active or Inactive state per ButtonKind and applies it to every registered CityButton
 * of that kind. Initialize subscribes to campaign act changes and applies the current act at once;
 * each act's UnlockButtons kinds become Inactive, and every kind not listed reverts to Active.
 * Buttons registered later pick up any stored state for their kind. Listeners are notified after a
 * whole-map replacement through SetState, but not after SetButtonState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;

public class CityButtonsManager : AClientManager
{
    public enum CityButtonState
    {
        Active = 0,
        Inactive = 1
    }

    /// <summary>
    /// Several buttons may share one kind, and each receives the same state.
    /// </summary>
    private Dictionary<ButtonKind, List<CityButton>> _registeredButtons;
    /// <summary>
    /// A kind missing from this map is treated as Active by both GetButtonState and OnStateChanged.
    /// </summary>
    private Dictionary<ButtonKind, CityButtonState> _currentState;
    private List<Action> _listenersOnCityButtonsManagerStateChanged;

    public CityButtonsManager(Lifetime lifetime)
    {
        Lifetime = lifetime;
        _registeredButtons = new Dictionary<ButtonKind, List<CityButton>>();
        _currentState = new Dictionary<ButtonKind, CityButtonState>();
        _listenersOnCityButtonsManagerStateChanged = new List<Action>();
    }

    public void SubscribeOnStateCaptured(Lifetime lifetime, Action action)
    {
        var intersection = Lifetimes.CreateIntersection(Lifetime, lifetime).Lifetime;
        _listenersOnCityButtonsManagerStateChanged.Add(intersection, action);
    }

    public override IEnumerator Initialize()
    {
        Game.State.CampaignManager.SubscribeOnActChanged(Lifetime, OnCampaignActChanged);
        OnCampaignActChanged(Game.State.CampaignManager.CurrentAct);
        yield break;
    }

    public void Register(CityButton button)
    {
        List<CityButton> buttons;
        if (_registeredButtons.ContainsKey(button.Kind))
        {
            buttons = _registeredButtons[button.Kind];
            buttons.Add(button);
            _registeredButtons[button.Kind] = buttons;
        }
        else
        {
            buttons = new List<CityButton> {button};
            _registeredButtons.Add(button.Kind, buttons);
        }

        // When no state is stored for the kind, the new button is left as it is rather than forced
        // to Active.
        if (_currentState.ContainsKey(button.Kind))
        {
            button.SetState(_currentState[button.Kind]);
        }
    }

    public void SetState(Dictionary<ButtonKind, CityButtonState> state)
    {
        // Stores the caller's dictionary by reference, so later SetButtonState calls mutate that
        // same dictionary.
        _currentState = state;
        OnStateChanged();
    }

    private void OnStateChanged()
    {
        foreach (var buttons in _registeredButtons)
        {
            if (_currentState.ContainsKey(buttons.Key))
            {
                buttons.Value.ForEach(b => b.SetState(_currentState[buttons.Key]));

            }
            else
            {
                // Resets kinds that are not in the new map to Active, which undoes Inactive states
                // left by a previous act.
                buttons.Value.ForEach(b => b.SetState(CityButtonState.Active));
            }
        }
        
        foreach (var listener in _listenersOnCityButtonsManagerStateChanged.ToList())
        {
            if (listener == null)
                continue;

            Catch.Error(() => listener(),
                "Exception while firing event CityButtonsManager->OnStateChanged: {0}");
        }
    }

    private void OnCampaignActChanged(CampaignActState actState)
    {
        // A null act or descriptor leaves every current state unchanged.
        if (actState == null || actState.Descriptor == null)
            return;

        var newState = new Dictionary<ButtonKind, CityButtonState>();
        foreach (var kind in actState.Descriptor.UnlockButtons)
        {
            if (string.IsNullOrEmpty(kind))
                continue;

            // Empty names are skipped; two entries that map to the same ButtonKind make
            // Dictionary.Add throw.
            newState.Add(kind.ToEnum<ButtonKind>(), CityButtonState.Inactive);
        }

        SetState(newState);
    }

    public void SetButtonState(ButtonKind kind, CityButtonState state)
    {
        // Updates the buttons and the map but fires no listeners. A kind with no buttons yet is
        // still stored and is applied when a button registers.
        if (_registeredButtons.TryGetValue(kind, out var button))
        {
            button.ForEach(b => b.SetState(state));
        }

        if (_currentState.ContainsKey(kind))
        {
            _currentState[kind] = state;
        }
        else
        {
            _currentState.Add(kind, state);
        }
    }

    public CityButtonState GetButtonState(ButtonKind kind)
    {
        if (_currentState.ContainsKey(kind))
        {
            return _currentState[kind];
        }

        return CityButtonState.Active;
    }

    public CityButtonState GetButtonState(BuildingType type)
    {
        return GetButtonState(BuildingTypeToButtonKind(type));
    }

    /// <summary>
    /// The three shard collectors share KingdomWatchTower, and Campaign, ExpeditionRewards and
    /// Marches share MenuMarches. Unmapped types return Empty, which reads as Active unless a state
    /// for Empty was stored.
    /// </summary>
    public ButtonKind BuildingTypeToButtonKind(BuildingType type)
    {
        switch (type)
        {
            case BuildingType.ProfileHouse:
                return ButtonKind.MenuProfile;
            case BuildingType.HudHero:
                return ButtonKind.HudHero;
            case BuildingType.Academy:
                return ButtonKind.MenuAcademy;
            case BuildingType.ShardCollector1:
            case BuildingType.ShardCollector2:
            case BuildingType.ShardCollector3:
                return ButtonKind.KingdomWatchTower;
            case BuildingType.Campaign:
            case BuildingType.ExpeditionRewards:
            case BuildingType.Marches:
                return ButtonKind.MenuMarches;
            case BuildingType.Farm:
                return ButtonKind.CityFarm;
            case BuildingType.Sawmill:
                return ButtonKind.CitySawmill;
            case BuildingType.Quarry:
                return ButtonKind.CityQuarry;
            case BuildingType.Mine:
                return ButtonKind.CityMine;
            case BuildingType.Villa:
                return ButtonKind.CityVilla;
            default:
                return ButtonKind.Empty;
        }
    }
}
