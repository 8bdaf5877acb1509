/*
 * Keeps the client's table of marches keyed by march id and sends march commands to the server.
 * Start, attack and recall calls go straight to the RPC layer and return its task; the start calls
 * chain a continuation that only logs. The table changes only through Update, which drops a
 * replaced march's timer, stores or removes the entry and then fires the change signal. Ids
 * removed as Removed are held back, so a later non-removed update for one of them is ignored until
 * some other march is stored. The counts and lookups scan the stored marches on each call, so they
 * reflect the latest Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Core.Timers;
using Flibustiers.Client.Assets.System.Core;
using Map.Objects;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

namespace Map.Managers
{
    public class MapUserMarchesManager
    {
        private readonly MapContext _context;
        private readonly TimerManager _timers;
        /// <summary>
        /// One entry per march id, replaced whole by every accepted non-removed update for that id.
        /// </summary>
        private readonly Dictionary<MarchId, MarchInfo> _map;
        /// <summary>
        /// Ids dropped by a Removed update. A non-removed update for one of them is ignored until
        /// another march is stored, which clears the set.
        /// </summary>
        private readonly HashSet<MarchId> _returnedMarches;
        /// <summary>
        /// Fired with the MarchInfo after each store or successful removal in Update.
        /// </summary>
        private readonly Signal<MarchInfo> _onChaged;

        public MapUserMarchesManager(MapContext context)
        {
            _context = context;
            // Used only to remove the timer of a march being replaced or removed; new timers are
            // registered through Game.Timers.
            _timers = _context.GameProvider.Timers;
            _map = new Dictionary<MarchId, MarchInfo>();
            _returnedMarches = new HashSet<MarchId>();
            _onChaged = new Signal<MarchInfo>(context.Lifetime);
        }

        public void SubscribeOnChanged(Lifetime lifetime, Action<MarchInfo> listener)
        {
            _onChaged.Subscribe(lifetime, listener);
        }

        public UnityTools.Threading.IUnityTask<BoolAck> RecallMarch(MarchId marchId)
        {
            return _context.GameProvider.Rpc.RecallMarch(marchId);
        }

        public UnityTools.Threading.IUnityTask<BoolAck> StartTradeConvoyMarch(StartTradeConvoyRequest req)
        {
            // The request goes out unchanged, and the caller gets the chained task, whose
            // continuation only logs.
            return _context.GameProvider.Rpc.StartTradeConvoy(req).Then(ans =>
            {
                Debug.Log("START MARCH DONE");
            });
        }
        
        public UnityTools.Threading.IUnityTask<BoolAck> StartAHTradeConvoyMarch(AllianceHallId hallId, UserId receiver, LootBag resources)
        {
            var req = new StartAHTradeConvoyRequest
            {
                From = hallId,
                TransferTo = receiver,
                LootToTransfer = resources
            };
            return _context.GameProvider.Rpc.StartAHConvoy(req).Then(ans =>
            {
                Debug.Log("START MARCH DONE");
            });
        }

        public UnityTools.Threading.IUnityTask<BoolAck> StartMarch(MarchKind marchKind, ArmyState armyState, KingdomLocation destination, bool withHero, AllianceHallId hallId = null)
        {
            var armyChars = new MarchArmyCharacteristics
            {
                Army = armyState,
                Destination = destination,
                WithHero = withHero
            };
            // Only ArmyMarch goes to the army RPC. Every other kind is sent as an espionage march
            // with the same army characteristics.
            if (marchKind == MarchKind.ArmyMarch)
            {
                var request = new StartArmyMarchRequest
                {
                    ArmyChars = armyChars
                };
                return _context.GameProvider.Rpc.StartArmyMarch(request).Then(ans =>
                {
                    Debug.Log("START MARCH DONE");
                });
            }
            else
            {
                var request = new StartEspionageMarchRequest
                {
                    ArmyChars = armyChars
                };
                return _context.GameProvider.Rpc.StartEspionageMarch(request).Then(ans =>
                {
                    Debug.Log("START MARCH DONE");
                });
            }
        }

        public UnityTools.Threading.IUnityTask<BoolAck> StartReinfocementMarsh(ArmyState armyState, 
            KingdomLocation destination,
            bool withHero,
            MarchTargetId targetId)
        {
            var req = new StartReinforcementMarchRequest
            {
                Army = armyState,
                ReceiverId = targetId,
                WithHero = withHero
            };
            
            return _context.GameProvider.Rpc.StartReinforcementMarch(req).Then(ans =>
            {
                Debug.Log("START MARSH DONE");
            });
        }

        public UnityTools.Threading.IUnityTask<BoolAck> AttackMonster(KingdomLocation destination, HeroAttackType attackType)
        {
            // No army state goes into this request, only the destination and the attack type.
            var req = new StartHeroMarchRequest
            {
                Destination = destination,
                HeroAttackType = attackType
            };
            
            return _context.GameProvider.Rpc.StartHeroMarch(req).Then(ans=>
           {
               Debug.Log("START MARSH DONE");
           });
        }
        
        
        public int AvailableMarchesCount
        {
            // Free march slots: the MarchesNumberValue boost minus every stored march,
            // whatever its state or kind. It can go negative if the boost drops below the current
            // count.
            get { return (int) Game.State.BoostsBag.GetCurrentValue(BoostKind.MarchesNumberValue) - _map.Count; }
        }

        public bool Any()
        {
            return _map.Count != 0;
        }
        
        public int MarchesCount
        {
            get
            {
                // Counts active non-resource marches that are heading out, returning, waiting to
                // return or scouting. For example, one ToTarget army march, one Returning
                // RESOURCES march and one OnTarget march give 1.
                return _map.Values.Count(m =>
                    ((MarchState)m.MarchState == MarchState.ToTarget || (MarchState)m.MarchState == MarchState.Returning || 
                     (MarchState)m.MarchState == MarchState.ReadyToBack || (MarchState)m.MarchState == MarchState.Scouting) &&
                    (MarchKind)m.MarchKind != MarchKind.RESOURCES);
            }
        }
        
        public int GarrisonsCount
        {
            get
            {
                // Counts every kind in OnTarget, resource marches included.
                return _map.Values.Count(m =>
                    (MarchState)m.MarchState == MarchState.OnTarget);
            }
        }

        public int ReinforcingCount
        {
            get
            {
                return _map.Values.Count(m => (MarchState)m.MarchState == MarchState.Reinforcing);
            }
        }
        
        public int ResourceMarchesCount
        {
            get
            {
                // Resource marches count here only while travelling; a RESOURCES march in OnTarget
                // is counted by GarrisonsCount instead.
                return _map.Values.Count(m => ((MarchState)m.MarchState == MarchState.ToTarget || (MarchState)m.MarchState == MarchState.Returning) && (MarchKind)m.MarchKind == MarchKind.RESOURCES);
            }
        }

        public bool IsEmpty
        {
            get
            {
                return _map.Count == 0;
            }
        }

        public int Count => _map.Count;

        public MarchInfo GetMarchWithTimer(TimerId timerId, bool all = false)
        {
            // With all false the owner check is skipped, so any stored march with a matching timer
            // id qualifies; with all true only marches whose owner IsPlayer accepts can match.
            // Marches without a timer are passed over.
            return _map.Values.FirstOrDefault(m => 
                (!all || _context.UserData.IsPlayer(m.MarchId.UserId)) 
                && m.TimerInfo != null && m.TimerInfo.Id.Equals(timerId));
        }

        public bool IsPlayerMarch(MarchId marchId)
        {
            return marchId != null && _context.UserData.IsPlayer(marchId.UserId);
        }
        
        public MarchVisualData GetEngagedMarchAt(KingdomLocation location)
        {
            // Takes whichever march the dictionary enumerates first with this destination,
            // whatever its state.
            var marchInfo = _map.Values.FirstOrDefault(m => m.DestinationLocation.Equals(location));
            if (marchInfo != null)
            {
                // The alliance id is the local user's, not read from the march. The timer is
                // copied into a new SharedTimerInfo, or left null when the march has none.
                return new MarchVisualData
                {
                    From = marchInfo.SourceLocation,
                    To = marchInfo.DestinationLocation,
                    MarchId = marchInfo.MarchId,
                    MarchKind = marchInfo.MarchKind,
                    MarchAllianceId = _context.UserData.UserAllianceId,
                    TimerInfo = marchInfo.TimerInfo != null
                        ? new SharedTimerInfo(marchInfo.TimerInfo.StartTime, marchInfo.TimerInfo.FinishTime, marchInfo.TimerInfo.BoostSeconds)
                        : null
                };
            }

            return null;
        }
        
        public MarchInfo GetMarchInfoAt(KingdomLocation location)
        {
            return _map.Values.FirstOrDefault(m => m.DestinationLocation.Equals(location));
        }

        public MarchInfo GetGetheringMarchInfoAt(KingdomLocation location)
        {
            // Same lookup as GetMarchInfoAt, but limited to marches in the OnTarget state.
            return _map.Values.FirstOrDefault(m => m.DestinationLocation.Equals(location) && (MarchState)m.MarchState == MarchState.OnTarget);
        }

        public MarchInfo GetMarchInfo(MarchId marchId)
        {
            // A missing id yields null instead of throwing; a null id makes the dictionary throw
            // ArgumentNullException.
            _map.TryGetValue(marchId, out var info);

            return info;
        }

        public void Update(List<MarchInfo> marches)
        {
            foreach (var marchInfo in marches)
            {
                Update(marchInfo);
            }
        }

        public void Update(MarchInfo info)
        {
            // The stored march's timer is removed before anything else, so a Removed update also
            // drops the timer of the entry it removes.
            if (_map.TryGetValue(info.MarchId, out var marchInfo) && marchInfo.TimerInfo != null)
            {
                _timers.RemoveTimer(marchInfo.TimerInfo.Id);
            }

            if ((MarchState)info.MarchState == MarchState.Removed)
            {
                // A Removed update for an unknown id changes nothing and fires nothing. A known id
                // is recorded in _returnedMarches before listeners are notified.
                if (_map.Remove(info.MarchId))
                {
                    _returnedMarches.Add(info.MarchId);
                    OnMarchStateChange(info);
                }
            }
            else if (!_returnedMarches.Contains(info.MarchId))
            {
                // The order is: timer added, entry stored or replaced, listeners notified,
                // held-back set cleared. For example, after march A is removed a late update for A
                // is ignored, but once B is stored, a later update for A is accepted again.
                Game.Timers.AddTimer(info.TimerInfo);
                _map[info.MarchId] = info;
                OnMarchStateChange(info);
                _returnedMarches.Clear();
            }
        }

        private void OnMarchStateChange(MarchInfo info)
        {
            _onChaged.Fire(info);
        }

        public MarchInfo GetPlayerMarchToLocation(KingdomLocation location)
        {
            // Returning marches are matched by their source and all others by their destination;
            // the first match in dictionary order wins.
            return _map.Values.FirstOrDefault(m => (MarchState)m.MarchState == MarchState.Returning ? m.SourceLocation.Equals(location) : m.DestinationLocation.Equals(location));
        }

        public List<MarchInfo> GetList(List<MarchInfo> result = null)
        {
            // Appends without clearing, so a reused list keeps its earlier items; a new list is
            // made when none is passed.
            if (result == null)
            {
                result = new List<MarchInfo>();
            }

            foreach (var marchInfo in _map.Values)
            {
                result.Add(marchInfo);
            }

            return result;
        }
    }
}
