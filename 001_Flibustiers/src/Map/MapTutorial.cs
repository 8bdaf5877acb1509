/*
 * Sets up the map tutorial. When the map view reports it has loaded, and a tutorial is running
 * outside the map editor, it writes a fake kingdom into the user's kingdom data: a citadel at the
 * user's location and a resource generator at the tutorial deposit location. It then notifies the
 * map-loaded listeners. The tutorial object, location, resource info and cell info are kept as
 * properties, so other code can get the target's world position or compare a location with it.
 * Map-loaded listeners are kept in a list and map-select listeners in a signal, and both kinds are
 * registered with a lifetime.
 */
using System;
using System.Collections.Generic;
using Map.Objects;
using Map.Providers;
using Map.View;
using Utils;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Map
{
    public class MapTutorial
    {
        private readonly MapManager _provider;
        private readonly GameContextProvider _contextProvider;
        private readonly MapContext _context;
        private readonly MapViewManager _mapViewManager;

        /// <summary>
        /// Each entry is added together with a lifetime and is called in order by NotifyMapLoaded.
        /// </summary>
        private List<Action> _onMapLoadedListeners;
        private Signal<Point> _onMapSelect;

        public MapTutorial(MapManager provider, GameContextProvider contextProvider, MapContext context, MapViewManager mapViewManager)
        {
            _provider = provider;
            _contextProvider = contextProvider;
            _context = context;
            _mapViewManager = mapViewManager;

            _onMapLoadedListeners = new List<Action>();
            // The load handler is bound to the context provider's lifetime, as is the select
            // signal below.
            _mapViewManager.SubscribeOnLoad(contextProvider.Lifetime, LocationViewLoadedHandler);
            _onMapSelect = new Signal<Point>(contextProvider.Lifetime);
        }

        public bool TutorialInProgress
        {
            // Always false in the map editor, whatever the tutorial manager reports.
            get { return !_contextProvider.MapEditor && Flibustiers.Client.Assets.System.Core.Game.TutorialManager.TutorialInProgress; }
        }

        public bool BlockTutorialRequest
        {
            // Gives the same value as TutorialInProgress, because that property already excludes
            // the map editor.
            get { return !_contextProvider.MapEditor && TutorialInProgress; }
        }

        public bool BlockTutorialMapSelect
        {
            get { return !_contextProvider.MapEditor && TutorialInProgress; }
        }

        public KingdomCellObjectRpc TutorialObject { get; set; }
        public KingdomLocation TutorialLocation { get; set; }
        public ResourceInfo TutorialResourceInfo { get; set; }
        public KingdomCellInfo TutorialCellInfo { get; set; }

        public Camera ViewCamera
        {
            get { return _mapViewManager.Camera; }
        }

        public void SubscribeOnMapLoaded(Lifetime lifetime, Action onMapLoadedListener)
        {
            _onMapLoadedListeners.Add(lifetime, onMapLoadedListener);
        }

        public void SubscribeOnMapSelect(Lifetime lifetime, Action<Point> onMapSelectListener)
        {
            _onMapSelect.Subscribe(lifetime, onMapSelectListener);
        }

        void NotifyMapLoaded()
        {
            foreach (var onMapLoadedListener in _onMapLoadedListeners)
            {
                onMapLoadedListener();
            }
        }

        void NotifyMapSelect(Point point)
        {
            _onMapSelect.Fire(point);
        }

        public void CreateFakeKingdom()
        {
            // The tutorial properties and kingdom cells are set only inside this callback, so they
            // stay unset until the grid request calls back.
            _context.GameProvider.LockCellProvider.GetGridAsync(_context.Lifetime, (lockCells) =>
            {
                var cellFrom = _context.User.Location;

                TutorialResourceInfo = TutorialSettingsHelper.TutorialResourceInfo;
                // The cell info's storage holds just the single tutorial resource.
                TutorialCellInfo = new KingdomCellInfo()
                {
                    ResourceStorage =
                        new ResourceState()
                        {
                            Resources = new List<ResourceInfo>
                            {
                                TutorialResourceInfo
                            }
                        }
                };
                TutorialObject = new KingdomCellObjectRpc()
                {
                    ObjectType = (int)KingdomCellObjectType.ResourceGenerator,
                    GeneratorKind = (int)TutorialSettingsHelper.TutorialGeneratorType,
                    ObjectLevel = 1,
                    MarchId = null,
                    MarchAllianceId = null,
                };

                TutorialLocation = TutorialSettingsHelper.TutorialDepositeLocation;

                // Writes two cells: the player's citadel at the user's location, using the current
                // citadel level and city name with the shield shown, and the level-1 tutorial
                // generator at the deposit location.
                _context.UserKingdom.UpdateArea(new KingdomArea(cellFrom, 1, 1),
                         new List<CellData>()
                        {
                            new CellData()
                            {
                                Data = new KingdomCellObjectRpc()
                                {
                                    ObjectType = (int)KingdomCellObjectType.NpcCitadel,
                                    ObjectLevel = Flibustiers.Client.Assets.System.Core.Game.State.City.CitadelLevel,
                                    CityName = Flibustiers.Client.Assets.System.Core.Game.State.StartUserInfo.CityName,
                                    ShouldShowCityShield = true,
                                    CityAllianceId = null,
                                    MarchAllianceId = null,
                                    MarchId = null,
                                },
                                Point = (Point)cellFrom,
                            },
                            new CellData()
                            {
                                Data =TutorialObject,
                                Point = new Point(TutorialLocation.X, TutorialLocation.Y)
                            }
                        }
                );
            });
        }

        void OnMapClick(Vector3 position)
        {
            var curPos = _context.Converter.WorldToMap(position);
        }

        
        /// <summary>
        /// Returns false and a zero vector until TutorialLocation has been set. Otherwise it
        /// converts the deposit's map point into a world position.
        /// </summary>
        public bool GetTutorialObjectPosition(out Vector3 result)
        {
            result = Vector3.zero;

            if (TutorialLocation == null)
            {
                return false;
            }

            var cellFrom = _context.User.Location;

            var point = new Point(TutorialLocation.X, TutorialLocation.Y);
            result = _context.Converter.MapToWorld(point).ToVector3();
            return true;
        }

        public bool CheckForTutorial(KingdomLocation location)
        {
            // Null on either side gives false instead of throwing.
            return TutorialLocation != null && location != null && location.Equals(TutorialLocation);
        }

        public void SetupTutorialLocation(KingdomCellObjectRpc resourceLocation)
        {
            if (!Flibustiers.Client.Assets.System.Core.Game.TutorialManager.TutorialInProgress)
            {
                return;
            }
        }

        public void ClearTutorialLocation()
        {
        }

        /// <summary>
        /// The fake kingdom is requested before listeners are notified, so listeners run after that
        /// request has been made.
        /// </summary>
        private void LocationViewLoadedHandler()
        {
            if (TutorialInProgress)
            {
                CreateFakeKingdom();
            }
            NotifyMapLoaded();
        }

        /// <summary>
        /// Searches square rings of growing radius r around startPoint. For each r it checks the
        /// top row, the bottom row, the left column and the right column, skips cells outside the
        /// grid, and returns the first cell whose lock bit is false. With start (5,5) and r = 1 it
        /// checks (4,4), (5,4), (6,4) and then continues along the ring. The start cell itself is
        /// never tested. Corner cells are tested twice. If nothing is free within r &lt; 10000, it
        /// returns startPoint.
        /// </summary>
        private Point FindAvailable(BitArea lockCells, Point startPoint)
        {
            var width = lockCells.Width;
            var height = lockCells.Height;
            var last = startPoint;
            for (var r = 1; r < 10000; r++)
            {
                for (var x = startPoint.x - r; x <= startPoint.x + r; x++)
                {
                    var y = startPoint.y - r;
                    if (x < 0 || y < 0 || x >= width || y >= height) continue;
                    if (!lockCells[x, y])
                    {
                        return new Point(x, y);
                    }
                }
                for (var x = startPoint.x - r; x <= startPoint.x + r; x++)
                {
                    var y = startPoint.y + r;
                    if (x < 0 || y < 0 || x >= width || y >= height) continue;
                    if (!lockCells[x, y])
                    {
                        return new Point(x, y);
                    }
                }
                for (var y = startPoint.y - r; y <= startPoint.y + r; y++)
                {
                    var x = startPoint.x - r;
                    if (x < 0 || y < 0 || x >= width || y >= height) continue;
                    if (!lockCells[x, y])
                    {
                        return new Point(x, y);
                    }
                }
                for (var y = startPoint.y - r; y <= startPoint.y + r; y++)
                {
                    var x = startPoint.x + r;
                    if (x < 0 || y < 0 || x >= width || y >= height) continue;
                    if (!lockCells[x, y])
                    {
                        return new Point(x, y);
                    }
                }
            }
            return last;
        }
    }
}
