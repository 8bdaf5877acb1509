/*
 * Keeps the client's current HeroInfo and broadcasts hero replacements and level-ups to listeners
 * registered for the shorter of the manager's and the caller's lifetime. A level-up writes the new
 * level into the stored HeroInfo, opens the level-up window, notifies level listeners and logs
 * analytics. It also estimates how long energy regeneration takes to reach a required amount, and
 * exposes the hero through a lazily created IHeroManager proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System;
using Flibustiers.Client.System.Scripts.Analytics;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.HeroSystem;
using BelneVo.Flibustiers.Common.ResourceSystem;
using UnityTools;
using UnityTools.Threading;

public class ClientHeroManager {
    private Proxy _proxy;
    private readonly Lifetime _lifetime;
    private HeroInfo _info;

    public ClientHeroManager(Lifetime lifetime) {
        _lifetime = lifetime;
    }

    /// <summary>
    /// Created on first access and reused; the proxy reads through to this manager, so it reflects
    /// later HeroInfo replacements.
    /// </summary>
    public IHeroManager Provider => _proxy ?? (_proxy = new Proxy(this));

    public HeroInfo HeroInfo {
        get => _info;
        set => _info = value;
    }

    public bool InMarch => _info != null && _info.InMarch != null;

    public void ListenHeroChange(Lifetime lifetime, Action<HeroInfo> action) {
        var newLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
        LifetimeUtls.Add(_heroInfoListeners, newLifetime, action);
    }

    public void ListenHeroLevelChange(Lifetime lifetime, Action action) {
        var newLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
        LifetimeUtls.Add(_heroLevelListeners, newLifetime, action);
    }
    
    readonly List<Action<HeroInfo>> _heroInfoListeners = new List<Action<HeroInfo>>();
    readonly List<Action> _heroLevelListeners = new List<Action>();
    
    public void HeroChange(HeroInfo hero) {
        SetState(hero);

        // Iterates a copy so listeners may subscribe or unsubscribe while being called; each call
        // is wrapped in Catch.Error with its own message.
        foreach (var action in _heroInfoListeners.ToList()) {
            var capturedAction = action;
            Catch.Error(() => capturedAction(hero), "Exception while firing event ClientHeroManager->HeroChange: {0}");
        }
    }

    public void HeroLevelChanged(HeroLevelInfo info) {
        if (info == null) {
            return;
        }

        // The level is stored before the window opens and listeners run, so they and the analytics
        // call read the new value; this relies on a HeroInfo having been set.
        _info.Level = (uint) info.NewLevel;
        Game.UI.GetTopWindow<LevelUpWindow>(WindowId.LevelUp).Open(info.NewLevel);
        foreach (var action in _heroLevelListeners.ToList()) {
            if (action == null) {
                continue;
            }
            var capturedAction = action;
            Catch.Error(() => capturedAction(), "Exception while firing event ClientHeroManager->HeroLevelChange: {0}");
        }
        AnalyticsContext.LogHeroLevelChangedEvent(_info.Level);
    }

    public void SetState(HeroInfo hero) {
        _info = hero;
    }

    public TimeSpan EnergyRecoveryTime(ulong requiredEnergy) {
        
        var maxEnergy = Game.State.BoostsBag.GetCurrentValue(BoostKind.HeroEnergyMaxValue);
        // Energy above the boosted maximum is treated as the maximum. Example: max 100, held 40,
        // required 70 and 2 per minute regeneration give a deficit of 30 and 15 minutes; holding
        // 70 or more makes the deficit 0 and the result zero.
        var currentEnergyLevel = Math.Min(maxEnergy, Game.State.Inventory.Energy.Count);
        var energyAmount = requiredEnergy > currentEnergyLevel ? requiredEnergy - currentEnergyLevel : 0;
        var regenerationPerMinute = Game.State.BoostsBag.GetHeroEnergyRegenerationPerMinute(Game.Data);
        return TimeSpan.FromMinutes(Math.Max(energyAmount*1.0/regenerationPerMinute, 0d));
    }

    private class Proxy : IHeroManager {
        private readonly ClientHeroManager _manager;

        public Proxy(ClientHeroManager manager) {
            _manager = manager;
        }

        public IHeroInfo HeroInfo => _manager.HeroInfo;
    }
}
