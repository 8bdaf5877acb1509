/*
 * Holds the incoming attacks aimed at the player, keyed by march id, and republishes their changes
 * through separate add, update and remove signals plus one combined change signal. Data arrives in
 * two ways: a full resync through GetIncomingMarches, which runs at Initialize and again each time
 * the user's city moves, and single notifications passed to the public Update. Only army,
 * join-attack and spy marches are stored; other kinds are dropped. Each stored change fires its
 * specific signal first and then the change signal with the matching action.
 */
using System;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using Map.Objects;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityTools.Threading;
using Utils;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Map.Managers
{
    /// <summary>
    /// Update on changes notifications, not actually sync between server and client
    /// </summary>
    public class MapIncomingAttackManager : AClientManager
    {
        private readonly Dictionary<MarchId, IncomingAttackData> _map;
        private readonly Signal<MarchId, IncomingAttackData> _onAdd;
        private readonly Signal<MarchId, IncomingAttackData> _onUpdate;
        private readonly Signal<MarchId> _onRemove;
        private readonly Signal<MarchId, IncomingAttackChangeAction> _onChanged;
        private readonly MapContext _context;

        public MapIncomingAttackManager(MapContext context)
        {
            _context = context;
            var lifetime = context.Lifetime;
            _map = new Dictionary<MarchId, IncomingAttackData>();

            // The dispose action and the move subscription both use the context lifetime, so the
            // move-triggered resync stops when the context ends.
            lifetime.AddAction(OnDispose);
            context.User.SubscribeOnMove(lifetime, () => { GetIncomingMarches(); });

            _onAdd = new Signal<MarchId, IncomingAttackData>(context.Lifetime);
            _onRemove = new Signal<MarchId>(context.Lifetime);
            _onUpdate = new Signal<MarchId, IncomingAttackData>(context.Lifetime);
            _onChanged = new Signal<MarchId, IncomingAttackChangeAction>(context.Lifetime);
        }

        /// <summary>
        /// Coroutine that yields one frame at a time until the first resync task finishes, so
        /// whoever runs Initialize can wait for the initial list.
        /// </summary>
        public override System.Collections.IEnumerator Initialize()
        {
            var task = GetIncomingMarches();

            while (!task.Finished)
            {
                yield return null;
            }
        }

        public bool Any() => _map.Count != 0;

        public bool IsEmpty => _map.Count == 0;

        public int Count => _map.Count;

        /// <summary>
        /// Copies the current values into the given list, after any existing content; a new list is
        /// made when none is passed.
        /// </summary>
        public IEnumerable<IncomingAttackData> GetDatas(List<IncomingAttackData> result = null)
        {
            if (result == null)
            {
                result = new List<IncomingAttackData>();
            }

            foreach (IncomingAttackData data in _map.Values)
            {
                result.Add(data);
            }
            
            return result;
        }

        public void SubscribeOnChanged(Lifetime lifetime,
            Action<MarchId, IncomingAttackChangeAction> listener)
        {
            _onChanged.Subscribe(lifetime, listener);
        }

        public void SubscribeOnAdd(Lifetime lifetime, Action<MarchId, IncomingAttackData> listener)
        {
            _onAdd.Subscribe(lifetime, listener);
        }

        public void SubscribeOnUpdate(Lifetime lifetime, Action<MarchId, IncomingAttackData> listener)
        {
            _onUpdate.Subscribe(lifetime, listener);
        }

        public void SubscribeOnRemoved(Lifetime lifetime, Action<MarchId> listener)
        {
            _onRemove.Subscribe(lifetime, listener);
        }

        public void Update(IncomingAttackNotification data)
        {
            // Completed is handled before the kind check, so a finished attack is removed whatever
            // its kind. Removing an unknown id fires nothing.
            if(data.ChangeAction == IncomingAttackChangeAction.Completed)
            {
                Remove(data.ChangedAttack);
                return;
            }
            
            if (!IsValidMarchKind((MarchKind)data.Data.MarchKind))
            {
                return;
            }
                 
            // Other change actions are ignored. An Updated notification for an id not yet held is
            // stored through the indexer and reported as an update, not as an add.
            switch (data.ChangeAction)
            {
                case IncomingAttackChangeAction.Started:
                    Add(data.ChangedAttack, data.Data);
                    break;
                case IncomingAttackChangeAction.Updated:
                    Update(data.ChangedAttack, data.Data);
                    break;
            }
        }

        public IncomingAttackData Get(MarchId id)
        {
            _map.TryGetValue(id, out var data); 
            return data;
        }

        private void Add(MarchId id, IncomingAttackData data)
        {
            if (IsValidMarchKind((MarchKind)data.MarchKind))
            {
                // An id already present is treated as an update, so a resync that returns known
                // attacks refreshes them instead of throwing on the duplicate key.
                if (!_map.TryGetValue(id, out var oldData))
                {
                    _map.Add(id, data);
                    _onAdd.Fire(id, data);
                    _onChanged.Fire(id, IncomingAttackChangeAction.Started);
                    return;
                }

                Update(id, data);
            }
        }

        private void Update(MarchId id, IncomingAttackData data)
        {
            if (IsValidMarchKind((MarchKind)data.MarchKind))
            {
                _map[id] = data;
                _onUpdate.Fire(id, data);
                _onChanged.Fire(id, IncomingAttackChangeAction.Updated);
            }
        }

        private void Remove(MarchId id)
        {
            if (_map.Remove(id))
            {
                _onRemove.Fire(id);
                _onChanged.Fire(id, IncomingAttackChangeAction.Completed);
            }
        }

        /// <summary>
        /// The one filter for accepted march kinds; the notification path and the resync path both
        /// rely on it.
        /// </summary>
        private bool IsValidMarchKind(MarchKind kind)
        {
            return kind == MarchKind.ArmyMarch || kind == MarchKind.JoinAttackMarch || kind == MarchKind.SpyMarch;
        }

        private IUnityTask<IncomingAttacksList> GetIncomingMarches()
        {
            // Resync: start from every held id, strike out each id the server returns and add or
            // update it, then remove whatever is left. Example: with {A, B} held and {B, C}
            // returned, B is updated, C is added and A is removed.
            return _context.GameProvider.Rpc.GetIncomingMarches(Void.Instance)
                .Then((IncomingAttacksList list) =>
                {
                    // The pooled list is handed back with ListPool.Push once the leftover ids are
                    // removed.
                    var ids = ListPool<MarchId>.Pop();
                    ids.AddRange(_map.Keys);

                    foreach (IncomingAttackData data in list.IncomingAttacks)
                    {
                        ids.Remove(data.IncomingMarchId);
                        Add(data.IncomingMarchId, data);
                    }

                    foreach (MarchId id in ids)
                    {
                        Remove(id);
                    }

                    ListPool.Push(ids);
                });
        }

        private void OnDispose()
        {
            // Clears the map without firing removal signals.
            _map.Clear();
        }
    }
}
