/*
 * Keeps a client-side cache of alliance halls, their resource storages and their reinforcement
 * lists, and passes server notifications on to subscribed listeners. Initialize, run as a
 * coroutine, waits for the all-halls RPC whose reply fills the hall cache. The capture, tax and
 * state handlers then index that cache by hall id, so they expect each hall to be cached. Storage
 * and reinforcement entries only appear once a notification or an explicit RPC delivers them. Each
 * event has its own listener list, and dispatch walks a snapshot, skips null entries and runs each
 * listener through Catch.Error with a message naming the event.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityTools.Threading;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core
{
    public class ClientAllianceHallManager : AClientManager
    {
        #region Members

        /// <summary>
        /// Filled only by GetAllianceHalls. GetAllianceHallInfo and the capture, tax and state
        /// handlers use the indexer directly, so an id that is not cached throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<AllianceHallId, AllianceHallEssentialInfo> _allianceHalls;
        /// <summary>
        /// Holds the latest storage per hall, set by a resources notification or by the reply to
        /// UpdateAllianceHallResources(hallId); the getters return null until then.
        /// </summary>
        private Dictionary<AllianceHallId, LootBag> _allianceHallStorages;
        /// <summary>
        /// Holds the latest reinforcement list per hall, set only through the two-argument
        /// UpdateAHReinforcement, whether it is called directly or after the RPC overload gets its
        /// reply.
        /// </summary>
        private Dictionary<AllianceHallId, List<AHReinforcementEntry>> _ahReinforcements;

        /// <summary>
        /// One listener list per event, filled by the matching Subscribe method and read through a
        /// ToList snapshot whenever that event fires.
        /// </summary>
        private List<Action<AllianceHallId>>     _listenersOnAHCaptured;
        private List<Action<MarchInfo>>          _listenersOnAHConvoyUpdated;
        private List<Action<AllianceHallId, int>> _listenersOnAHTaxChanged;
        private List<Action<AllianceHallId>> _listenersOnAHTaxChangeAvailable;
        private List<Action<AllianceHallId, LootBag>> _listenersOnAHResourcesChanged;
        private List<Action<AllianceHallState>> _listenersOnAHStatesChanged;
        private List<Action<AllianceHallId, List<AHReinforcementEntry>>> _listenersOnAHReinforcementChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// The stored Lifetime is intersected with each subscriber's own lifetime in every
        /// Subscribe method.
        /// </summary>
        public ClientAllianceHallManager(Lifetime lifetime)
        {
            this.Lifetime = lifetime;

            _allianceHalls = new Dictionary<AllianceHallId, AllianceHallEssentialInfo>();
            _allianceHallStorages = new Dictionary<AllianceHallId, LootBag>();
            _ahReinforcements = new Dictionary<AllianceHallId, List<AHReinforcementEntry>>();

            _listenersOnAHCaptured = new List<Action<AllianceHallId>>();
            _listenersOnAHConvoyUpdated = new List<Action<MarchInfo>>();
            _listenersOnAHTaxChanged = new List<Action<AllianceHallId, int>>();
            _listenersOnAHTaxChangeAvailable = new List<Action<AllianceHallId>>();
            _listenersOnAHResourcesChanged = new List<Action<AllianceHallId, LootBag>>();
            _listenersOnAHStatesChanged = new List<Action<AllianceHallState>>();
            _listenersOnAHReinforcementChanged = new List<Action<AllianceHallId, List<AHReinforcementEntry>>>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Builds a new list on each access, so callers may reorder it freely, but the info objects
        /// inside are the same instances the handlers change in place.
        /// </summary>
        public List<AllianceHallEssentialInfo> AllianceHalls => _allianceHalls.Values.ToList();
        #endregion

        #region Methods

        /// <summary>
        /// Yields null once per frame until the task from GetAllianceHalls reports Finished, so a
        /// caller running this coroutine resumes only after the request has completed.
        /// </summary>
        public override IEnumerator Initialize()
        {
            var task = GetAllianceHalls();
            while (!task.Finished)
                yield return null;
        }

        public void OnAllianceHallCaptured(AllianceHallCapturedNotification notif)
        {
            // Changes the cached info in place, so holders of this AllianceHallEssentialInfo see
            // the new owner before any listener runs.
            _allianceHalls[notif.HallId].Info.CapturedBy = notif.AllianceInfoCropped.AllianceId;
            _allianceHalls[notif.HallId].Info.AllianceInfoCropped = notif.AllianceInfoCropped;
            NotifyAllianceHallCaptured(notif.HallId);
        }

        private void NotifyAllianceHallCaptured(AllianceHallId hallId)
        {
            // Iterating a ToList copy lets a listener subscribe or unsubscribe during dispatch
            // without breaking the enumeration of the live list.
            foreach (Action<AllianceHallId> listener in _listenersOnAHCaptured.ToList())
            {
                if (listener == null) continue;

                global::Flibustiers.Client.System.Catch.Error(() => listener(hallId), "Exception while firing event ClientAllianceHallManager->NotifyAllianceHallCaptured: {0}");
            }
        }

        public void OnAllianceHallConvoyUpdated(AllianceHallConvoyUpdatedNotification notif)
        {
            // Touches no cache; the notification's march info is only passed on to listeners.
            foreach (Action<MarchInfo> listener in _listenersOnAHConvoyUpdated.ToList())
            {
                if (listener == null) continue;

                global::Flibustiers.Client.System.Catch.Error(() => listener(notif.MarchInfo), "Exception while firing event ClientAllianceHallManager->OnAllianceHallConvoyUpdated: {0}");
            }
        }

        public void OnAllianceHallTaxChanged(AllianceHallTaxChangedNotification notif)
        {
            // Writes the new tax and the tick of the change before notifying, so listeners that
            // read the cached info see both; the listeners themselves receive only the hall id and
            // the tax.
            _allianceHalls[notif.HallId].Info.CurrentTax = notif.NewTax;
            _allianceHalls[notif.HallId].LastTaxChangeUTCTicks = notif.TaxChangeTicks;
            foreach (Action<AllianceHallId, int> listener in _listenersOnAHTaxChanged.ToList())
            {
                if (listener == null) continue;

                global::Flibustiers.Client.System.Catch.Error(() => listener(notif.HallId, notif.NewTax), "Exception while firing event ClientAllianceHallManager->OnAllianceHallTaxChanged: {0}");
            }
        }

        /// <summary>
        /// Forwards the hall id only and keeps no cached state for it.
        /// </summary>
        public void OnAHTaxChangeAvailable(AllianceHallTaxChangeAvailableNotification notif)
        {
            foreach (Action<AllianceHallId> listener in _listenersOnAHTaxChangeAvailable.ToList())
            {
                if (listener == null) continue;

                global::Flibustiers.Client.System.Catch.Error(() => listener(notif.HallId), "Exception while firing event ClientAllianceHallManager->OnAHCanSetTaxChanged: {0}");
            }
        }
        
        public void OnAllianceHallResourcesChanged(AllianceHallResourcesChangedNotification notif)
        {
            // The notification carries the full new storage, so no RPC is needed here, unlike the
            // reinforcement path.
            UpdateAllianceHallResources(notif.HallId, notif.NewStorageState);
        }

        private void UpdateAllianceHallResources(AllianceHallId hallId, LootBag loot)
        {
            // Adds an entry on the first update for a hall and replaces the whole bag on later
            // ones, then notifies with the same bag.
            if (_allianceHallStorages.ContainsKey(hallId))
                _allianceHallStorages[hallId] = loot;
            else
                _allianceHallStorages.Add(hallId, loot);

            foreach (Action<AllianceHallId, LootBag> listener in _listenersOnAHResourcesChanged.ToList())
            {
                if (listener == null) continue;

                global::Flibustiers.Client.System.Catch.Error(() => listener(hallId, loot), "Exception while firing event ClientAllianceHallManager->OnAllianceHallResourcesChanged: {0}");
            }
        }

        /// <summary>
        /// Replaces the hall's whole list, then hands listeners the same list object the cache now
        /// holds.
        /// </summary>
        public void UpdateAHReinforcement(AllianceHallId hallId,  List<AHReinforcementEntry> list)
        {
            if (_ahReinforcements.ContainsKey(hallId))
                _ahReinforcements[hallId] = list;
            else
                _ahReinforcements.Add(hallId, list);

            foreach (Action<AllianceHallId, List<AHReinforcementEntry>> listener in _listenersOnAHReinforcementChanged.ToList())
            {
                if (listener == null) continue;

                global::Flibustiers.Client.System.Catch.Error(() => listener(hallId, list), "Exception while firing event ClientAllianceHallManager->OnAllianceHallResourcesChanged: {0}");
            }
        }

        /// <summary>
        /// One notification can move several halls into one state; every listed id must already be
        /// cached. Listeners receive the state alone, without the hall ids.
        /// </summary>
        public void OnAHStateChanged(AllianceHallsStateChangedNotification notif)
        {
            foreach (var hid in notif.HallIds)
            {
                _allianceHalls[hid].AllianceHallKindState = notif.AllianceHallState;
            }

            foreach (Action<AllianceHallState> listener in _listenersOnAHStatesChanged.ToList())
            {
                if (listener == null) continue;

                global::Flibustiers.Client.System.Catch.Error(() => listener((AllianceHallState)notif.AllianceHallState), "Exception while firing event ClientAllianceHallManager->OnAHStateChanged: {0}");
            }
        }

        public void OnAHReinforcementsChanged(AllianceHallReinforcementsChangedNotification notif)
        {
            // Only the hall id is used. The list is fetched by the RPC overload, whose reply then
            // goes through the two-argument overload to store it and notify.
            UpdateAHReinforcement(notif.HallId);
        }

        public void SubscribeOnAHCaptured(Lifetime lifetime, Action<AllianceHallId> action)
        {
            // Registers the listener under the intersection of the manager's Lifetime and the
            // caller's lifetime; every Subscribe method below follows the same pattern.
            LifetimeDefinition ld = Lifetimes.CreateIntersection(Lifetime, lifetime);

            LifetimeUtls.Add(_listenersOnAHCaptured, ld.Lifetime, action);
        }

        public void SubscribeOnAHConvoyUpdated(Lifetime lifetime, Action<MarchInfo> action)
        {
            LifetimeDefinition ld = Lifetimes.CreateIntersection(Lifetime, lifetime);

            LifetimeUtls.Add(_listenersOnAHConvoyUpdated, ld.Lifetime, action);
        }

        public void SubscribeOnAHTaxChanged(Lifetime lifetime, Action<AllianceHallId, int> action)
        {
            LifetimeDefinition ld = Lifetimes.CreateIntersection(Lifetime, lifetime);

            LifetimeUtls.Add(_listenersOnAHTaxChanged, ld.Lifetime, action);
        }

        public void SubscribeOnAHTaxChangeAvailable(Lifetime lifetime, Action<AllianceHallId> action)
        {
            LifetimeDefinition ld = Lifetimes.CreateIntersection(Lifetime, lifetime);

            LifetimeUtls.Add(_listenersOnAHTaxChangeAvailable, ld.Lifetime, action);
        }

        public void SubscribeOnAHResourcesChanged(Lifetime lifetime, Action<AllianceHallId, LootBag> action)
        {
            LifetimeDefinition ld = Lifetimes.CreateIntersection(Lifetime, lifetime);

            LifetimeUtls.Add(_listenersOnAHResourcesChanged, ld.Lifetime, action);
        }

        public void SubscribeOnAHStatesChanged(Lifetime lifetime, Action<AllianceHallState> action)
        {
            LifetimeDefinition ld = Lifetimes.CreateIntersection(Lifetime, lifetime);

            LifetimeUtls.Add(_listenersOnAHStatesChanged, ld.Lifetime, action);
        }

        public void SubscribeOnAHReinforcementsChanged(Lifetime lifetime, Action<AllianceHallId, List<AHReinforcementEntry>> action)
        {
            LifetimeDefinition ld = Lifetimes.CreateIntersection(Lifetime, lifetime);

            LifetimeUtls.Add(_listenersOnAHReinforcementChanged, ld.Lifetime, action);
        }

        public AllianceHallEssentialInfo GetAllianceHallInfo(AllianceHallId hallId)
        {
            return _allianceHalls[hallId];
        }

        /// <summary>
        /// Returns false rather than throwing before initialization, with an empty cache, or for an
        /// unknown id. A null id falls back to the first hall in dictionary enumeration order. For
        /// example, a null id with one cached hall in the Harbour state gives true.
        /// </summary>
        public bool ShieldIsUp(AllianceHallId hallId = null)
        {
            if (!IsInited) return false;
            if (_allianceHalls.Count == 0) return false;

            AllianceHallEssentialInfo hallInfo;

            if (hallId != null)
            {
                if (!_allianceHalls.TryGetValue(hallId, out hallInfo)) return false;
            } 
            else
                hallInfo = _allianceHalls.First().Value;

            // The stored state is an int, so it is compared with Harbour cast to int; the ?.
            // handles a null value stored in the cache.
            return hallInfo?.AllianceHallKindState == (int)AllianceHallState.Harbour;
        }

        public LootBag GetAllianceHallResources(AllianceHallId hallId)
        {
            if (_allianceHallStorages.ContainsKey(hallId))
                return _allianceHallStorages[hallId];
            return null;
        }

        /// <summary>
        /// Returns null for an uncached hall. Otherwise List.Find returns its default value when no
        /// item's id matches the id derived from the resource type.
        /// </summary>
        public InventoryItem GetAllianceHallResource(AllianceHallId hallId, ResourceType _resourceType)
        {
            if (_allianceHallStorages.ContainsKey(hallId))
                return _allianceHallStorages[hallId].Items.Find(item => item.Itemid == _resourceType.ToItemId());
            return null;
        }

        public List<AHReinforcementEntry> GetAllianceHallReinforcements(AllianceHallId hallId)
        {
            if (_ahReinforcements.ContainsKey(hallId))
                return _ahReinforcements[hallId];
            return null;
        }

        /// <summary>
        /// Returns at once; the cache and the listeners are updated only when the reply arrives
        /// through Then. The same holds for the RPC overload of UpdateAHReinforcement below.
        /// </summary>
        public void UpdateAllianceHallResources(AllianceHallId hallId)
        {
            GetAHResourceStorageRequest req = new GetAHResourceStorageRequest() { HallId = hallId };

            Game.Rpc.GetAHResourceStorage(req)
                .Then(loot => UpdateAllianceHallResources(hallId, loot));
        }

        public void UpdateAHReinforcement(AllianceHallId hallId)
        {
            GetAHReinforcementsRequest req = new GetAHReinforcementsRequest() { HallId = hallId };

            Game.Rpc.GetAHReinforcements(req)
                .Then(result => UpdateAHReinforcement(hallId, result.Reinforcements));
        }

        /// <summary>
        /// The Then callback clears the cache and refills it with exactly the halls in the reply; a
        /// duplicate HallId in the reply would make Add throw partway through.
        /// </summary>
        private IUnityTask GetAllianceHalls()
        {
            return Game.Rpc.GetAllAllianceHalls(BelneVo.Flibustiers.Common.Api.Void.Instance)
               .Then(halls => {
                   _allianceHalls.Clear();
                   halls.Infos.ForEach(hall => {
                       _allianceHalls.Add(hall.Info.HallId, hall);
                   });
               });
        }

        /// <summary>
        /// Passes the cached halls, the location and Game.Data to
        /// AllianceHallTaxHelper.GetTerritoryHall. Returns true with hallInfo set when a hall comes
        /// back, otherwise false with hallInfo null.
        /// </summary>
        public bool GetAllianceHallForDeposite(KingdomLocation location, out AllianceHallEssentialInfo hallInfo)
        {
            hallInfo = AllianceHallTaxHelper.GetTerritoryHall(_allianceHalls.Values, location, Game.Data);
            return hallInfo != null;
        }
        #endregion
    }
}
