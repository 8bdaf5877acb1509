/*
 * Keeps a client-side list of stationed reinforcements and tells subscribers whenever it may have
 * changed. Initialize fills the list from the server. OnAllReinforcementsUdated refetches the
 * whole list. OnStationedReinforcementsUpdated patches single entries from server notifications.
 * Every one of these paths ends in NotifyStationedReinforcementsUpdated, which calls each
 * registered listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ReinforcementManager : AClientManager
    {
        private List<Action> _stationedReinforcemetsListeners = new List<Action>();
        private List<ReinforcementEntry> _reinforcementsList = new List<ReinforcementEntry>();

        public int StationedReinforcementsCount
        {
            get{return _reinforcementsList.Count;}
        }

        /// <summary>
        /// Returns the live list, but a full refetch assigns a new list, so a reference taken
        /// earlier keeps pointing at the old contents.
        /// </summary>
        public List<ReinforcementEntry> StationedReinforcementsList
        {
            get{return _reinforcementsList;}
        }

        public ReinforcementManager(Lifetime lifetime)
        {
            this.lifetime = lifetime;
        }

        public override IEnumerator Initialize()

        {
            var task = Game.Rpc.GetStationedReinforcements(Void.Instance).Then(list => {
                _reinforcementsList = list.Reinforcements;
                NotifyStationedReinforcementsUpdated();
            });
            // The coroutine yields once per frame until the RPC task finishes, so the scheduler
            // waits for the first fetch before moving on.
            while(!task.Finished) {
                yield return null;
            }
        }

        public ReinforcementEntry GetReinforcementInfo(MarchId marchId)
        {
            // Matches on the raw Id values and returns the default value when no entry matches.
            return _reinforcementsList.FirstOrDefault(reinforcement => reinforcement.ReinforcementId.Id == marchId.Id);
        }

        public void OnAllReinforcementsUdated(Void _void)
        {
            Game.Rpc.GetStationedReinforcements(Void.Instance).Then(list => {
                _reinforcementsList = list.Reinforcements;
                NotifyStationedReinforcementsUpdated();
            });
        }

        public void OnStationedReinforcementsUpdated(ReinforcementNotification notif)
        {
            switch (notif.Action)
            {
                case ReinforcementUpdateActionKind.ADDED:
                    // A duplicate ADDED for an id already present is ignored.
                    if (!_reinforcementsList.Any(r => r.ReinforcementId.Equals(notif.ReinforcementId))){ 
                        _reinforcementsList.Add(notif.Data);
                    }
                    break;
                         
                case ReinforcementUpdateActionKind.REMOVED:
                    if(_reinforcementsList.Any(r => r.ReinforcementId.Equals(notif.ReinforcementId)))
                    {  
                        _reinforcementsList.RemoveAll(r => r.ReinforcementId.Equals(notif.ReinforcementId)); 
                    }
                    break;
                 
                // An update for an id not in the list is dropped rather than added. A found entry
                // is removed and re-added, so it moves to the end of the list.
                case ReinforcementUpdateActionKind.UPDATED:
                    if(_reinforcementsList.Any(r => r.ReinforcementId.Equals(notif.ReinforcementId)))
                    {  
                        _reinforcementsList.RemoveAll(r => r.ReinforcementId.Equals(notif.ReinforcementId));
                        _reinforcementsList.Add(notif.Data);
                    } 
                    break; 
            }
            // Listeners fire after every notification, even one that changed nothing.
            NotifyStationedReinforcementsUpdated();
        }

        private void NotifyStationedReinforcementsUpdated()
        {
            foreach (var listener in _stationedReinforcemetsListeners)
            {
                listener.Invoke();
            }
        }

        public void ListenStationedReinforcementsChange(Lifetime lifetime, Action action)
        {
            // The listener is registered under the intersection of the manager's lifetime and the
            // caller's.
            var totalLifetime = Lifetimes.CreateIntersection(this.lifetime, lifetime).Lifetime;
            this._stationedReinforcemetsListeners.Add(totalLifetime, action);
        }
    }
}
