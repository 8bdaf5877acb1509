/*
 * Tracks the number of active joint attacks for the player's alliance and the moment each joint
 * attack last changed, and notifies listeners with the affected MarchId. Rank changes either zero
 * the count or refetch it over RPC before notifying with a null MarchId, meaning no single attack.
 * Listeners live for the intersection of the manager's and the caller's lifetime.
 */
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System;
using Facebook.Unity;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityTools.Threading;

public class ClientJointAttackManager {
    private readonly Lifetime _lifetime;

    private int _jointAttackCount = 0;

    public int JointAttackCount {
        get { return _jointAttackCount; }
    }
    
    readonly List<System.Action<MarchId>> _listeners = new List<System.Action<MarchId>>();
    /// <summary>
    /// Maps each joint attack to the UTC seconds value recorded when its last state-change
    /// notification arrived; entries are never removed here.
    /// </summary>
    private readonly Dictionary<MarchId, long> _jointAttacks = new Dictionary<MarchId, long>();

    public long GetLastTimeChanged(MarchId id) {
        // Returns 0 for an attack with no recorded change.
        return _jointAttacks.ContainsKey(id) ? _jointAttacks[id] : 0;
    }

    public ClientJointAttackManager(Lifetime lifetime) {
        _lifetime = lifetime;
    }

    public void SetState(AllianceNumberTips notif) {
        _jointAttackCount = notif == null ? 0 : notif.NumberOfActiveJointAttacks;
    }

    public void AllianceMemberRankChanged(AllianceMemberStatusNotification status) {
        // Minion and None ranks zero the count and notify at once; any other rank notifies only
        // after the RPC returns, with the count set to the number of attacks listed.
        if (status.NewRank == AllianceMemberRank.Minion || status.NewRank == AllianceMemberRank.None) {
            _jointAttackCount = 0;
            EmptyNotifyOnAllianceMemberRankChanged();
        }
        else
            Game.Rpc.GetAllJointAttacks(Void.Instance).Then(list => {
                _jointAttackCount = list.Infos.Count;
                EmptyNotifyOnAllianceMemberRankChanged();
            });
    }

    public void EmptyNotifyOnAllianceMemberRankChanged() {
        foreach (var listener in _listeners.ToList()) {
            var capturedListener = listener;
            if (capturedListener == null) {
                continue;
            }
            Catch.Error(() => capturedListener(null), "Exception while firing event ClientJointAttackManager->AllianceMemberRankChanged: {0}");
        }
    }

    public void JointAttackStateChanged(JointAttackStateChangedNotification notif) {
        _jointAttackCount = notif.CurrentNumberOfAttacks;
        // Recorded before listeners run, so they can read the new time through GetLastTimeChanged.
        _jointAttacks[notif.JointAttackId] = System.DateTime.UtcNow.TotalSeconds();

        foreach (var listener in _listeners.ToList()) {
            var capturedListener = listener;
            if (capturedListener == null) {
                continue;
            }
            Catch.Error(() => capturedListener(notif.JointAttackId), "Exception while firing event ClientJointAttackManager->JointAttackNumberChanged: {0}");
        }
    }

    public void ListernJointAttackStateChange(Lifetime lifetime, System.Action<MarchId> action) {
        var newLifeTime = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
        LifetimeUtls.Add(_listeners, newLifeTime, action);
    }

    public IUnityTask<JointAttackInfo> RequestJointAttakInfo(MarchId id) {
        return Game.Rpc.GetJointAttackInfo(id);
    }
}
