/*
 * Keeps the client's copy of the user's army as a UserArmyState that SetState replaces wholesale
 * and ArmyChanged then patches in place from server deltas. The list properties and counting
 * methods all read that current state, so SetState must run before any of them or the null state
 * throws. After each patch, ArmyChanged passes the same notification to every registered listener.
 * ListenArmyChange scopes each registration to both the manager's lifetime and the caller's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Flibustiers.Common.Utils;

namespace Flibustiers.Client.Assets.System.Core
{
    public class UserArmyManager : IUserArmyManager
    {
        /// <summary>
        /// Lifetime of the manager itself; every listener registration is intersected with it.
        /// </summary>
        private readonly Lifetime _lifetime;

        private readonly List<Action<CityArmyChangedNotification>> _listeners =
            new List<Action<CityArmyChangedNotification>>();

        public UserArmyManager(Lifetime lifetime)
        {
            _lifetime = lifetime;
        }

        public List<Troop> CityArmy
        {
            get { return UserArmy.CityTroops; }
        }

        public List<Troop> Training
        {
            get { return UserArmy.TrainQueue; }
        }

        public List<Troop> BeastTraining
        {
            get { return UserArmy.BeastsTrainQueue; }
        }

        public List<Troop> OutOfCityArmy
        {
            get { return UserArmy.OutOfCityTroops; }
        }

        public List<Troop> WoundedArmy
        {
            get { return UserArmy.WoundedTroops; }
        }

        public List<AutoHealArmyData> HealingQueue
        {
            get { return UserArmy.HealingQueues; }
        }

        public List<Troop> HealingArmy
        {
            // Returns a new empty list on every call and does not read the state.
            get { return new List<Troop>(); }
        }

        public List<Troop> DeadArmy
        {
            get { return UserArmy.DeadTroops; }
        }

        /// <summary>
        /// Reads the global Game.State.UserArmy rather than this instance's state. True only when
        /// the train queue has entries and none of the Training entries is of kind Fighter.
        /// </summary>
        public bool HasTrainings => !Game.State.UserArmy.IsTrainQueueEmpty() &&
                                    Game.State.UserArmy.Training.Find(troop =>
                                        troop.CombatUnitType.Kind == CombatUnitKind.Fighter) == null;

        public void ListenArmyChange(Lifetime lifetime, Action<CityArmyChangedNotification> action)
        {
            // Registering under the intersection, rather than the caller's lifetime alone, binds
            // the listener to the manager's lifetime as well.
            var l = Lifetimes.CreateIntersection(_lifetime, lifetime)
                .Lifetime;
            LifetimeUtls.Add(_listeners, l, action);
        }

        public void SetState(UserArmyState userArmy)
        {
            UserArmy = userArmy;
        }

        public void ArmyChanged(CityArmyChangedNotification evt)
        {
            // Each delta is applied to the matching list of the current state without replacing
            // it, so lists already returned by the properties see the change.
            ArmyStateEx.ApplyDelta(UserArmy.CityTroops, evt.Delta.CityDelta);
            ArmyStateEx.ApplyDelta(UserArmy.OutOfCityTroops, evt.Delta.OutOfCityDelta);
            ArmyStateEx.ApplyDelta(UserArmy.TrainQueue, evt.Delta.TrainQueueDelta);
            ArmyStateEx.ApplyDelta(UserArmy.BeastsTrainQueue, evt.Delta.BeastsTrainQueueDelta);
            ArmyStateEx.ApplyDelta(UserArmy.WoundedTroops, evt.Delta.WoundedDelta);
            ArmyStateEx.ApplyDelta(UserArmy.DeadTroops, evt.Delta.DeadDelta);
            // Unlike the troop lists, the healing queues can become a new list when a Finished
            // delta arrives, so a HealingQueue reference taken earlier can go stale.
            UserArmy.HealingQueues = GetNewHealingQueues(UserArmy.HealingQueues,evt.Delta.HealingQueuesDeltas);
            // Listeners run from last registered to first, and only after every delta is applied,
            // so each one sees the updated state.
            for (var i = _listeners.Count - 1; i >= 0; i--)
            {
                try
                {
                    _listeners[i](evt);
                }
                catch (Exception e)
                {
                    // A throwing listener is logged and skipped, so the remaining listeners still
                    // receive the notification.
                    Debug.LogException(e);
                }
            }
        }

        public bool IsTrainQueueEmpty()
        {
            return UserArmy.TrainQueue.Count == 0;
        }

        public bool IsBeastsTrainQueueEmpty()
        {
            return UserArmy.BeastsTrainQueue.Count == 0;
        }

        public bool IsHealQueueEmpty()
        {
            return UserArmy.HealingQueues.Count == 0;
        }
        
        public UserArmyState UserArmy { get; private set; }

        /// <summary>
        /// Builds a new ArmyState on every access by summing the city, joint attack and out-of-city
        /// troops.
        /// </summary>
        public ArmyState GetTotalConsumingArmy =>
            new[] {UserArmy.CityTroops, UserArmy.JointAttackTroops, UserArmy.OutOfCityTroops}
                .Sum();

        public ulong GetAmountInCity(CombatUnitType unitType)
        {
            var troop = CityArmy.FirstOrDefault(t => t.CombatUnitType.Equals(unitType));
            // Only the first matching entry counts; no match yields 0.
            return (troop == null ? 0 : troop.Amount);
        }

        public ulong GetAmountInCityTotal()
        {
            ulong cityTroops = 0;
            CityArmy.ForEach((t) => { cityTroops += t.Amount; });
            return cityTroops;
        }

        public ulong GetAmountInCityByUnitKind(CombatUnitKind unitKind)
        {
            ulong cityTroops = 0;
            // ArmyResource acts as a wildcard that counts every city troop. Example: 10 Fighters
            // and 5 of another kind give 10 for Fighter and 15 for ArmyResource.
            CityArmy
                .Where(unit => unitKind == CombatUnitKind.ArmyResource || unit.CombatUnitType.Kind == unitKind)
                .ForEach(t => { cityTroops += t.Amount; });

            return cityTroops;
        }

        /// <summary>
        /// Counts city and out-of-city troops only. Joint attack troops are left out here, unlike
        /// in GetTotalConsumingArmy and the typed overload below.
        /// </summary>
        public ulong GetTotalAmount()
        {
            ulong cityTroops = 0;
            CityArmy.ForEach((t) => { cityTroops += t.Amount; });
            OutOfCityArmy.ForEach((t) => { cityTroops += t.Amount; });
      
            return cityTroops;
        }
        
        public ulong GetTotalAmount(CombatUnitType unitType)
        {
            // Searches the summed army, so joint attack troops of that type are included.
            var troop = GetTotalConsumingArmy.Troops.FirstOrDefault(t => t.CombatUnitType.Equals(unitType));
            return (troop == null ? 0 : troop.Amount);
        }

        /// <summary>
        /// Example: with source [A] and deltas [non-Finished B, Finished A], the first delta adds B
        /// to the source list, giving [A, B]. The second delta builds and returns a new list, [B].
        /// An empty delta list returns source untouched. A Finished delta for a timer followed by a
        /// non-Finished one for the same timer leaves that timer in the queue.
        /// </summary>
        private List<AutoHealArmyData> GetNewHealingQueues(List<AutoHealArmyData> source,
            List<HealingQueueDelta> deltaList)
        {
            // The result starts as the source list, so entries added before any Finished delta
            // change the state's list in place.
            var result = source;
            foreach (var delta in deltaList)
            {
                if (delta.ChangeKind == HealingQueueChangeKind.Finished)
                {
                    // A Finished delta drops only that timer, and the deltas after it are still applied.
                    result = result.Where(s => !s.TimerId.Equals(delta.AssociatedTimerId)).ToList();
                    continue;
                }

                // This inner loop walks the whole delta list again, adding every unfinished timer
                // not yet present; the existence check keeps each timer id once.
                foreach (var queueDelta in deltaList)
                {
                    if (queueDelta.ChangeKind == HealingQueueChangeKind.Finished ||
                        result.FindAll(a => a.TimerId.Equals(queueDelta.AssociatedTimerId)).Count > 0)
                    {
                        continue;
                    }
                    result.Add(new AutoHealArmyData
                    {
                        InProgress = queueDelta.InProgress,
                        TimerId = queueDelta.AssociatedTimerId
                    });
                }
            }

            return result;
        }
    }
}
