/*
 * Sends the map's data requests to the server and routes the replies into the kingdom manager.
 * Single-cell requests are deduplicated per cell: the pending task is kept in a dictionary and
 * returned to every caller until it finishes. Area and march requests each go through their own
 * MapRequestAreaHelper, which keeps one request in flight, remembers the latest area asked for
 * meanwhile and replays it when the reply arrives. Each new visual-notification subscription first
 * ends the previous one. While the tutorial blocks requests, the area methods do nothing and the
 * cell methods resolve locally without an RPC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Map.Objects;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.KingdomObjectsEx;
using UnityEngine;
using UnityTools.Threading;
using Utils;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Map.Managers
{
    public class MapRequestManager : IDisposable
    {
        // calls on subscribe and unsubsribe from area
        private readonly Signal _onSubscribe;
        private readonly Signal _onUnsubscribe;

        private readonly MapKingdomManager _manager;
        private readonly Lifetime _lifeTime;
        /// <summary>
        /// Pending cell-info and cell-object tasks by cell. Each entry is removed by its own task's
        /// success or error callback.
        /// </summary>
        private readonly Dictionary<Point, IUnityTask<KingdomCellInfo>> _requestsCellInfo;
        private readonly Dictionary<Point, IUnityTask<KingdomCellObjectRpc>> _requestsCellObject;

        private readonly ActionServiceClient _rpc;
        private readonly ILogger _logger;

        /// <summary>
        /// Separate helpers, so a pending area request does not hold back a march request, and the
        /// other way round.
        /// </summary>
        private readonly MapRequestAreaHelper _requestArea;
        private readonly MapRequestAreaHelper _requestMarches;

        private readonly GameContextProvider _gameProvider;
        
        public MapRequestManager(MapKingdomManager manager, Lifetime lifeTime)
        {
            _manager = manager;
            _lifeTime = lifeTime;
            _gameProvider = _manager.Context.GameProvider;
            _rpc = _gameProvider.Rpc;
            _logger = _manager.Context.Logger;
            
            _requestsCellInfo = new Dictionary<Point, IUnityTask<KingdomCellInfo>>();
            _requestsCellObject = new Dictionary<Point, IUnityTask<KingdomCellObjectRpc>>();

            _requestArea = new MapRequestAreaHelper(_lifeTime);
            _requestMarches = new MapRequestAreaHelper(_lifeTime);
            
            _onSubscribe = new Signal(lifeTime);
            _onUnsubscribe = new Signal(lifeTime);
            _lifeTime.AddAction(Dispose);
        }

        public void SubscribeOnSubscribeNotifications(Lifetime lifetime, Action listener)
        {
            _onSubscribe.Subscribe(lifetime, listener);
        }

        public void SubscribeOnUnsubscribeNotifications(Lifetime lifetime, Action listener)
        {
            _onUnsubscribe.Subscribe(lifetime, listener);
        }

        public IUnityTask<BoolAck> RequestTeleport(KingdomLocation location)
        {
            return _rpc.TeleportCity(location)
                       .Then(result =>
                       {
                           // The teleport sound plays only when the server acknowledges with true.
                           // The task is returned so callers can also react to the
                           // acknowledgement.
                           if (result.Result == true)
                           {
                               Game.Audio.Play(AudioId.Teleportation);
                           }
                       });
        }

        /// <summary>
        /// Drops pending cell-info tasks and disposes both area helpers before telling the server.
        /// The server call is skipped while disconnected, during preloading or while a tutorial
        /// runs, but the unsubscribe signal fires in every case.
        /// </summary>
        public void UbsubscibeVisualNotifications()
        {
            _requestsCellInfo.Clear();
            _requestMarches.Dispose();
            _requestArea.Dispose();

            if (_gameProvider.ConnectionProvider.Connected && _gameProvider.GameIsPreloading == false &&
                Game.TutorialManager.TutorialInProgress == false)
            {
                _rpc.UbsubscibeVisualNotifications(Void.Instance);
            }

            _onUnsubscribe.Fire();
        }

        public void SubscibeVisualNotifications(KingdomArea area)
        {
            if (_manager.Context.Tutorial.BlockTutorialRequest)
            {
                return;
            }

            // The previous subscription is ended first, so the unsubscribe signal always fires
            // before the subscribe signal.
            UbsubscibeVisualNotifications();
            _rpc.SubscibeVisualNotifications(area);
            _onSubscribe.Fire();
        }

        public void RequestToSubscribeKingdomMarchArea(KingdomArea area)
        {
            if (_manager.Context.Tutorial.BlockTutorialRequest)
            {
                return;
            }

            // The area is stored before the busy check, so a call made while a request is pending
            // is not lost. Only the latest such area is kept, and it is replayed after the reply.
            _requestMarches.AreaToSubscribe = area;

            if (_requestMarches.SubscribeAreaRequested) return;
            var mapArea = new MapArea()
            {
                X = area.X,
                Y = area.Y,
                Width = area.Width,
                Height = area.Height
            };

            // An area the helper already holds is not fetched again.
            if (_requestMarches.Contains(mapArea))
            {
                return;
            }

            // The stored area is cleared before the RPC, so a non-null value after the reply can
            // only come from a call made while this request was pending.
            _requestMarches.AreaToSubscribe = null;
            _requestMarches.Request();
            _requestMarches.Add(mapArea);

            _rpc.GetAllVisibleMarches(area)
                .Then(info =>
                {
                    // ResetRequest comes before any replay of a stored area, and the finished area
                    // is released only after that replay.
                    _requestMarches.ResetRequest();
                    _manager.UpdateMarches(info.Marches);

                    if (_requestMarches.AreaToSubscribe != null)
                        RequestToSubscribeKingdomMarchArea(_requestMarches.AreaToSubscribe);

                    _requestMarches.Remove(mapArea);
                }, exception =>
                {
                    // On failure the area is released and the helper reset, and a stored area is
                    // not replayed here.
                    _requestMarches.Remove(mapArea);
                    _requestMarches.ResetRequest();
                });
        }

        public void RequestToSubscribeKingdomArea(KingdomArea area)
        {
            if (_manager.Context.Tutorial.BlockTutorialRequest)
            {
                return;
            }

            // Same single-request and replay pattern as RequestToSubscribeKingdomMarchArea, except
            // the compressed reply is decoded into cell data before it goes to the kingdom
            // manager.
            _requestArea.AreaToSubscribe = area;

            if (_requestArea.SubscribeAreaRequested) return;

            var mapArea = new MapArea()
            {
                X = area.X,
                Y = area.Y,
                Width = area.Width,
                Height = area.Height
            };

            if (_requestArea.Contains(mapArea))
            {
                return;
            }

            _requestArea.AreaToSubscribe = null;
            _requestArea.Request();
            _requestArea.Add(mapArea);

            _rpc.GetKingdomObjects(area).Then(info =>
            {
                List<CellData> objects = ToCellData(area, info);

                _requestArea.ResetRequest();
                _manager.UpdateArea(area, objects);

                if (_requestArea.AreaToSubscribe != null)
                    RequestToSubscribeKingdomArea(_requestArea.AreaToSubscribe);
                
                _requestArea.Remove(mapArea);
            }, exception =>
            {
                _requestArea.Remove(mapArea);
                _requestArea.ResetRequest();
            });
        }

        /// <summary>
        /// Row i of the reply maps to y = area.Y + i and cell j in that row maps to x = area.X + j.
        /// Null and empty cells are skipped but still advance x. Example: with the area at (10,
        /// 20), the third cell of the second row becomes point (12, 21).
        /// </summary>
        private List<CellData> ToCellData(KingdomArea area, CompressedKingdomObjectsResponse info)
        {
            var decompressor = new KingdomObjectDecompressor(info);
            var objects = new List<CellData>();
            int y = area.Y;
            foreach (CompressedKingdomObjectsRow row in info.Rows)
            {
                int x = area.X;
                foreach (CompressedKingdomCellObject cell in row.Cells)
                {
                    KingdomCellObjectRpc data = decompressor.Decompress(cell);

                    if (data != null && (KingdomCellObjectType)data.ObjectType != KingdomCellObjectType.EmptyKingdomCell)
                    {
                        objects.Add(new CellData()
                        {
                            Point = new Point(x, y),
                            Data = data
                        });
                    }

                    x++;
                }

                y++;
            }

            return objects;
        }

        public IUnityTask<KingdomCellInfo> RequestCellInfo(KingdomLocation location)
        {
            Point cell = new Point(location.X, location.Y);

            if (_manager.Context.Tutorial.BlockTutorialRequest)
            {
                // Under the tutorial block, an empty KingdomCellInfo is resolved at once and the
                // kingdom manager is not updated.
                return new UnityTask<KingdomCellInfo>(tsk => tsk.Resolve(new KingdomCellInfo()), _manager.Context.GameProvider.Dispatcher);
            }

            // A second request for the same cell while one is pending returns the same task, so
            // only one RPC is sent.
            if (!_requestsCellInfo.TryGetValue(cell, out var request))
            {
                request = _rpc.GetKingdomCellInfo(location)
                              .Then(info =>
                              {
                                  _requestsCellInfo.Remove(cell);
                                  _manager.UpdateCell(new Point(location.X, location.Y), info);
                              },
                                  exception =>
                                  {
                                      // On error the entry is removed and the message logged, so a
                                      // later call sends a new request.
                                      _requestsCellInfo.Remove(cell);
                                      _logger.LogError(GetType().Name, exception.Message);
                                  });
                _requestsCellInfo.Add(cell, request);
            }

            return request;
        }

        public IUnityTask<KingdomCellObjectRpc> RequestCell(KingdomLocation location)
        {
            var cell = new Point(location.X, location.Y);

            if (_manager.Context.Tutorial.BlockTutorialRequest)
            {
                // Under the tutorial block, the current local grid data for the location is
                // returned instead of asking the server.
                return new UnityTask<KingdomCellObjectRpc>(tsk => tsk.Resolve(_manager.Context.CurrentKingdom.Grid.Get(location).Data), _manager.Context.GameProvider.Dispatcher);
            }

            if (_requestsCellObject.TryGetValue(cell, out var request))
            {
                return request;
            }

            request = _rpc.GetSingleObject(location)
                          .Then(info =>
                          {
                              _requestsCellObject.Remove(cell);
                              _manager.UpdateCell(location, info, false);
                          }, exception =>
                          {
                              _requestsCellObject.Remove(cell);
                          });

            _requestsCellObject[cell] = request;

            return request;
        }

        #region IDisposable

        /// <summary>
        /// Runs when the lifetime ends, because the constructor registered it there.
        /// </summary>
        public void Dispose()
        {
            _requestsCellInfo.Clear();
            _requestMarches.Dispose();
            _requestArea.Dispose();
        }

        #endregion
    }
}
