/*
 * Holds the map's shared services for one session, bound to a lifetime derived from the game
 * context. The constructor builds the signals and the executor first, then each provider and
 * manager, passing this context so they can reach one another through its properties. Kingdom
 * managers are created on first request and leave the cache when their own child lifetimes end.
 * Initialize and MoveToKingdom update the user's position, request that cell in the user's kingdom
 * and then fire the kingdom-change signal.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Map.Converters;
using Map.Managers;
using Map.Objects;
using Map.Providers;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

namespace Map
{
    public class MapContext : IDisposable
    {
        private readonly MapManager _mapManager;
        private readonly GameContextProvider _contextProvider;
        
        // container
        private readonly Dictionary<KingdomId, Bucket> _mapKingdoms;

        // onChanged callbakcs
        private readonly LifetimeDefinition _lifetimeDefinition;
        private readonly Signal _onKingdomChange;
        private readonly Signal _onInvalidateKingdom;

        // Executors
        private readonly ThreadPoolExecutor _threadPoolExecutor;
        
        //Provider
        private readonly MapMarchDataProvider _marchDataProvider;
        private readonly MapUserDataProvider _userDataProvider;
        private readonly MapBookmarkManager _bookmarkManager;
        private readonly MapIncomingAttackManager _incomingAttackManager;
        private readonly MapUserMarchesManager _userMarchesManager;
        private readonly MapWarStateManager _mapWarStateManager;
        private readonly MapUserAllianceHallManager _userAllianceHallManager;

        // sub managers
        private MapConverter _converter;
        private MapUserManager _userManager;

        // current kingdom
        private int _currentKingdom;

        public MapContext(MapManager mapManager, GameContextProvider context)
        {
            // A child of the game context's lifetime. Dispose is attached as one of its actions,
            // and the signals below are bound to it.
            _lifetimeDefinition = Lifetimes.Define(context.Lifetime, "mapContext");
            _lifetimeDefinition.Lifetime.AddAction(Dispose);
            
            _onKingdomChange = new Signal(_lifetimeDefinition.Lifetime);
            _onInvalidateKingdom = new Signal(_lifetimeDefinition.Lifetime);
            _threadPoolExecutor = new ThreadPoolExecutor(context.Dispatcher, Debug.unityLogger);

            _mapKingdoms = new Dictionary<KingdomId, Bucket>();
            _mapManager = mapManager;
            // The provider and the lifetime must be set before the managers below, because
            // MapUserMarchesManager reads GameProvider and Lifetime in its constructor.
            _contextProvider = context;
            
            _marchDataProvider = new MapMarchDataProvider(this);
            _userDataProvider = new MapUserDataProvider(this);
            _bookmarkManager = new MapBookmarkManager(this);
            _incomingAttackManager = new MapIncomingAttackManager(this);
            _userMarchesManager = new MapUserMarchesManager(this);
            _mapWarStateManager = new MapWarStateManager(this);
            _userAllianceHallManager = new MapUserAllianceHallManager(this);
        }

        public MapManager Manager => _mapManager;

        public MapUserAllianceHallManager UserAllianceHall => _userAllianceHallManager;

        public MapUserMarchesManager UserMarches => _userMarchesManager;
        public MapIncomingAttackManager IncomingAttack => _incomingAttackManager;
        public MapTutorial Tutorial => _mapManager.Tutorial;
        public MapBookmarkManager Bookmark => _bookmarkManager;
        public MapUserDataProvider UserData => _userDataProvider;
        public MapMarchDataProvider MarchData => _marchDataProvider;

        public ThreadPoolExecutor ThreadPoolExecutor => _threadPoolExecutor;

        public Lifetime Lifetime => _lifetimeDefinition.Lifetime;

        public ILogger Logger => _contextProvider.Logger;

        public GameContextProvider GameProvider => _contextProvider;
        public MapWarStateManager MapWarManager => _mapWarStateManager;

        public MapKingdomManager GetKingdom(KingdomId id)
        {
            if (!_mapKingdoms.TryGetValue(id, out var bucket))
            {
                // Each kingdom gets its own child lifetime. Ending it removes the cache entry, so
                // the next GetKingdom builds a fresh manager.
                var kingdomDefinition = Lifetimes.Define(_lifetimeDefinition.Lifetime);
                bucket = new Bucket(kingdomDefinition, new MapKingdomManager(this, id, kingdomDefinition.Lifetime));
                _mapKingdoms.Add(id, bucket);
                kingdomDefinition.Lifetime.AddAction(() =>
                {
                    _mapKingdoms.Remove(id);
                });
            }
            return bucket.Manager;
        }

        public bool IsLoaded(KingdomId id)
        {
            // True only while a manager for the id is cached; GetKingdom creates one on demand.
            return _mapKingdoms.ContainsKey(id);
        }

        public int CurrentKingdomId
        {
            // Zero means unset and falls back to the user's kingdom. After setting 7 the getter
            // gives 7; after setting 0 it gives User.KingdomId.
            get => _currentKingdom == 0 ? (int) User.KingdomId : _currentKingdom;
            set => _currentKingdom = value;
        }
        public MapKingdomManager CurrentKingdom => GetKingdom((KingdomId) CurrentKingdomId);
        public MapKingdomManager UserKingdom => GetKingdom(User.KingdomId);
        /// <summary>
        /// Created on first use with the provider's cell size and reused afterwards.
        /// </summary>
        public MapConverter Converter => _converter ?? (_converter = new MapConverter(_contextProvider.MapCellSize));
        /// <summary>
        /// Also created lazily; Dispose disposes it only if it was ever created.
        /// </summary>
        public MapUserManager User => _userManager ?? (_userManager = new MapUserManager(_lifetimeDefinition.Lifetime, _contextProvider));

        public void Dispose()
        {
            // Terminates the context lifetime first, then disposes the user manager if it exists
            // and empties the kingdom cache.
            _lifetimeDefinition.Terminate();
            if (_userManager != null)
            {
                _userManager.Dispose();
            }
            _mapKingdoms.Clear();
        }

        public void MoveToKingdom(KingdomId kingdomId, KingdomLocation kingdomLocation)
        {
            // The user is moved first, so UserKingdom below resolves from the state Move leaves
            // before the cell is requested; change listeners run last.
            User.Move(kingdomId, kingdomLocation);
            UserKingdom.Request.RequestCellInfo(kingdomLocation);
            OnKingdomChange();
        }

        public void Initialize(KingdomId kingdomId, KingdomLocation kingdomLocation)
        {
            // Same order as MoveToKingdom, but calls Set on the user instead of Move.
            User.Set(kingdomId, kingdomLocation);
            UserKingdom.Request.RequestCellInfo(kingdomLocation);
            OnKingdomChange();
        }

        public void InvalidateKingdom()
        {
            _onInvalidateKingdom.Fire();
        }
        
        public void SubscribeInvalidateKingdom(Lifetime lifetime, Action listener)
        {
            _onInvalidateKingdom.Subscribe(lifetime, listener);
        }

        public void SubscribeKingdomChange(Lifetime lifetime, Action listener)
        {
            _onKingdomChange.Subscribe(lifetime, listener);
        }

        private void DisposeKingdom(KingdomId kingdomId)
        {
            // Unknown ids are ignored. Terminating the definition runs the removal action
            // registered in GetKingdom.
            if (_mapKingdoms.TryGetValue(kingdomId, out var bucket))
            {
                bucket.Definition.Terminate();
            }
        }

        private void OnKingdomChange()
        {
            _onKingdomChange.Fire();
        }

        private class Bucket
        {
            /// <summary>
            /// The manager was built with this definition's Lifetime, so terminating the definition
            /// ends the manager's lifetime.
            /// </summary>
            public readonly LifetimeDefinition Definition;
            public readonly MapKingdomManager Manager;

            public Bucket(LifetimeDefinition lifeTime, MapKingdomManager mapKingdomManager)
            {
                Definition = lifeTime;
                Manager = mapKingdomManager;
            }
        }
    }
}
