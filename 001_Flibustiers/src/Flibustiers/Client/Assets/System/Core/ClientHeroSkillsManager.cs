/*
 * Caches the hero's talents by TalentId and reports their levels. A snapshot replaces the whole
 * cache without notifying anyone, while ApplyTalent upserts a single talent and notifies each
 * listener registered through ListenResearchesChange for the intersection of the manager's and the
 * caller's lifetimes.
 */
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;

namespace Flibustiers.Client.Assets.System.Core {
public class ClientHeroSkillsManager : IHeroTalentsManager {
    private readonly Lifetime _lifetime;
    private readonly Dictionary<string, HeroTalentWithLevel> _talents = new Dictionary<string, HeroTalentWithLevel>();
    private readonly List<global::System.Action<HeroTalentWithLevel>> _listeners = new List<global::System.Action<HeroTalentWithLevel>>();

    public ClientHeroSkillsManager(Lifetime lifetime) {
        _lifetime = lifetime;
    }

    public void UpdateFromSnapshot(HeroTalents snapshot) {
        // Clearing first drops talents absent from the snapshot; if an id repeats, the last entry
        // wins.
        _talents.Clear();
        foreach (var talent in snapshot.Talents) {
            _talents[talent.TalentId] = talent;
        }
    }

    public int GetCurrentTalentLevel(string talentId) {
        // Unknown talents read as level 0.
        return _talents.TryGetValue(talentId, out var data)
            ? data.Level
            : 0;
    }

    public List<HeroTalentWithLevel> GetAllHeroTalents() {
        // Returns a new list, so callers may change it without touching the cache.
        return _talents.Values.ToList();
    }

    void FireUpdate(HeroTalentWithLevel talentWithLevel) {
        foreach (var listener in _listeners) {
            var capturedListener = listener;
            Catch.Error(() => capturedListener.Invoke(talentWithLevel), "Exception while firing event in ClientHeroTalentsManager->FireUpdate: {0}");
        }
    }

    public void ListenResearchesChange(Lifetime lifetime, global::System.Action<HeroTalentWithLevel> action) {
        var newLifetime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
        LifetimeUtls.Add(_listeners, newLifetime, action);
    }

    public void ApplyTalent(HeroTalentWithLevel talent) {
        _talents[talent.TalentId] = talent;
        FireUpdate(talent);
    }
}
}
