/*
 * Caches the alliance halls on the map, loaded all at once from the server during Initialize, and
 * reports capture events. The load replaces the whole cache, then sets Initialized and fires the
 * initialized signal, so subscribers can read Collection or Get right away. Capture notifications
 * update the cached entry and fire the captured signal with the hall id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityTools.Threading;
using Utils;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Map.Managers
{
    public class MapUserAllianceHallManager : AClientManager
    {
        private readonly MapContext _context;
        private readonly Signal _onInitialized;
        private readonly Signal<AllianceHallId> _onCaptured;

        private readonly Dictionary<AllianceHallId, AllianceHallInfoCropped> _allianceHalls;

        private bool _initialized;

        public MapUserAllianceHallManager(MapContext context)
        {
            _context = context;
            _allianceHalls = new Dictionary<AllianceHallId, AllianceHallInfoCropped>();

            _onInitialized = new Signal(context.Lifetime);
            _onCaptured = new Signal<AllianceHallId>(context.Lifetime);
        }

        public bool Initialized => _initialized;

        /// <summary>
        /// Builds a new array on each access, so iterating it is unaffected by later reloads.
        /// </summary>
        public AllianceHallInfoCropped[] Collection => _allianceHalls.Values.ToArray();

        public override IEnumerator Initialize()
        {
            IUnityTask task = GetAllianceHalls();

            while (!task.Finished)
            {
                yield return null;
            }
        }
        
        public void SubscribeOnInitialized(Lifetime lifetime, Action listener)
        {
            _onInitialized.Subscribe(lifetime, listener);
        }

        public void SubscribeOnCaptured(Lifetime lifetime, Action<AllianceHallId> listener)
        {
            _onCaptured.Subscribe(lifetime, listener);
        }
        
        public AllianceHallInfoCropped Get(AllianceHallId id)
        {
            _allianceHalls.TryGetValue(id, out var hallInfo);
            return hallInfo;
        }

        public void OnAllianceHallCaptured(AllianceHallCapturedNotification notif)
        {
            // The indexer throws KeyNotFoundException for a hall that was not loaded, and the
            // captured signal then does not fire.
            var prevInfo = _allianceHalls[notif.HallId];

            prevInfo.CapturedBy = notif.AllianceInfoCropped.AllianceId;
            prevInfo.AllianceInfoCropped = notif.AllianceInfoCropped;

            _onCaptured.Fire(notif.HallId);
        }

        private IUnityTask GetAllianceHalls()
        {
            return _context.GameProvider.Rpc.GetAllAllianceHalls(Void.Instance)
                .Then(halls =>
                {
                    // Clearing first drops halls the server no longer lists. If the reply repeats
                    // an id, the last entry wins.
                    _allianceHalls.Clear();

                    foreach (var hall in halls.Infos)
                    {
                        _allianceHalls[hall.Info.HallId] = hall.Info;
                    }

                    _initialized = true;
                    _onInitialized.Fire();
                });
        }
    }
}
