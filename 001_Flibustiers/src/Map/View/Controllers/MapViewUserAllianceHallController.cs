/*
 * Draws outline pieces around the territory of each alliance hall, only for the player's own
 * kingdom. Initialize caches three prefab paths, the root transform and game data, then waits for
 * the context to load. It then waits for the alliance hall manager to initialize. The rectangle of
 * each hall comes from the territory boundaries of its hall kind and is stored by hall location.
 * Each rectangle then gets corner and edge prefabs on its left, right, top and bottom sides. Which
 * corners appear and where edges go depend on whether the column index is even or odd. Edge
 * prefabs alternate between the outer and inner paths, and the material follows the hall's bonus
 * kind. A debug mode can show one cylinder per covered cell.
 */
using System.Collections.Generic;
using Map.Managers;
using Map.Objects;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using UnityEngine;
using Utils;

namespace Map.View.Controllers
{
    public class MapViewUserAllianceHallController : MapViewController
    {
        /// <summary>
        /// Pairs a territory rectangle with the bonus kind that picks the material for its outline.
        /// </summary>
        public struct MapRegionBonus
        {
            public Region Region;
            public AllianceHallBonusKind BonusKind;
        }

        /// <summary>
        /// Keyed by hall location and filled once per manager initialization; cleared when the
        /// nested lifetime ends.
        /// </summary>
        private readonly Dictionary<Point, MapRegionBonus> _regions = new Dictionary<Point, MapRegionBonus>();
        /// <summary>
        /// Created only for the player's kingdom; ending it clears _regions and disposes the three
        /// prefabs.
        /// </summary>
        private BelneVo.Flibustiers.Client.Api.Lifetimes.LifetimeDefinition _lifetimeDefinition;

        private MapViewLookController _lookController;
        private Transform _rootTransform;

        /// <summary>
        /// Root of the debug cylinders; non-null means debug drawing is on, and
        /// InitializeAllianceHall then redraws it.
        /// </summary>
        private Transform _debugTransform;

        private IGameDataStorage _gd;
        private MapViewPrefab _view;

        /// <summary>
        /// The three paths are resolved once in Initialize and used by GetPath and the corner
        /// placement.
        /// </summary>
        private string _outerEdgePath;
        private string _innerEdgePath;
        private string _cornerEdgePath;
        private ResourceManager _resources;

        protected override void Initialize()
        {
            base.Initialize();
            _resources = ViewContext.Resources;
            _outerEdgePath =  ViewContext.PrefabPathProvider.GetAllianceHallOuterEdgePath();
            _innerEdgePath = ViewContext.PrefabPathProvider.GetAllianceHallInnerEdgePath();
            _cornerEdgePath = ViewContext.PrefabPathProvider.GetAllianceHallCornerEdgePath();
            _lookController = Get<MapViewLookController>();
            _rootTransform = ViewContext.TransformProvider.AllianceHallRegionTransform;
            _gd = GameContextProvider.GD;
            _view = View;
            // Everything else waits until the view context has loaded.
            SubscirbeOnContextLoaded(LifeTime, InitializeHandler);
        }

        /// <summary>
        /// Any earlier debug root is destroyed first. A region 3 wide and 2 tall then gets 6
        /// cylinders, one per map cell.
        /// </summary>
        public void DrawDebug()
        {
            if(_debugTransform != null)
                ClearDebug();

            _debugTransform = new GameObject("Debug").transform;
            _debugTransform.SetParent(_rootTransform);

            foreach (var pair in _regions)
            {
                var region = pair.Value.Region;
                for (int x = region.x; x < region.Right; x++)
                {
                    for (int y = region.y; y < region.Bottom; y++)
                    {
                        var point = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
                        // Set while the object has no parent, so this is a world position;
                        // SetParent keeps world position by default.
                        point.transform.localPosition = Converter.MapToWorld(new Point(x, y));
                        point.transform.SetParent(_debugTransform);
                    }
                }
            }
        }

        public void ClearDebug()
        {
            if (_debugTransform != null)
            {
                var go = _debugTransform.gameObject;
                // The field is nulled before Destroy, so a later call sees debug as off.
                _debugTransform = null;
                Object.Destroy(go);
            }
        }

        private void InitializeHandler()
        {
            // Territory outlines are built only when viewing the player's own kingdom.
            if (KingdomManager.IsPlayerKingdom)
            {
                _lifetimeDefinition = BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetimes.Define(LifeTime);
                // Clearing on termination lets a later initialization add the same locations again
                // without a duplicate-key error.
                _lifetimeDefinition.Lifetime.AddAction(_regions.Clear);

                var manager = Context.UserAllianceHall;
                // Build now if the manager already has its collection; otherwise wait for its
                // initialized event under the nested lifetime.
                if (manager.Initialized)
                {
                    InitializeAllianceHall();
                }
                else
                {
                    manager.SubscribeOnInitialized(_lifetimeDefinition.Lifetime, InitializeAllianceHall);
                }
            }
        }

        private void InitializeAllianceHall()
        {
            foreach (var info in Context.UserAllianceHall.Collection)
            {
                var kind = _gd.GetAllianceHallKind(info.HallId);

                // Boundaries are inclusive, hence the +1. First point (10,4) and second point
                // (12,5) give x=10, y=4, width=3, height=2. Dictionary.Add throws if two halls
                // share a location.
                _regions.Add(info.Location, new MapRegionBonus()
                {
                    BonusKind =  (AllianceHallBonusKind)kind.AllianceHallBonusKind,
                    Region = new Region()
                    {
                        x = kind.TeritoryBoundaries.FirstPoint.X,
                        y = kind.TeritoryBoundaries.FirstPoint.Y,
                        width = kind.TeritoryBoundaries.SecondPoint.X + 1 - kind.TeritoryBoundaries.FirstPoint.X, 
                        height = kind.TeritoryBoundaries.SecondPoint.Y + 1 - kind.TeritoryBoundaries.FirstPoint.Y
                    }
                });
            }


            // Each of the four sides adds its own corner pieces, so the outline is made of
            // separate instantiated prefabs.
            foreach (var value in _regions.Values)
            {
                CreateLeft(value);
                CreateRight(value);
                CreateTop(value);
                CreateBottom(value);
            }

            // On termination, disposes what GetPrefab returns for each of the three paths.
            _lifetimeDefinition.Lifetime.AddAction(() =>
            {
                _resources.GetPrefab(_cornerEdgePath).Dispose();
                _resources.GetPrefab(_innerEdgePath).Dispose();
                _resources.GetPrefab(_outerEdgePath).Dispose();
            });
            
            // If debug drawing is on, it is redrawn to include the regions just added.
            if(_debugTransform != null)
                DrawDebug();
        }

        private string GetPath(int i)
        {
            // Even counter values give the outer edge and odd values the inner one: 0 outer, 1
            // inner, 2 outer.
            return i % 2 == 0 ? _outerEdgePath : _innerEdgePath;
        }

        private Components.MapViewAllianceEdgeComponent AddPath(GameObject gameObject, string path, int x, int y)
        {
            // Reuses an existing edge component if the object has one, otherwise adds it, then
            // overwrites its path and coordinates.
            var edgeComponent = gameObject.GetComponent<Components.MapViewAllianceEdgeComponent>();
            if (edgeComponent == null)
            {
                edgeComponent = gameObject.AddComponent<Components.MapViewAllianceEdgeComponent>();
            }
            edgeComponent.Path = path;
            edgeComponent.X = x;
            edgeComponent.Y = y;

            return edgeComponent;
        }

        private void SetMaterial(Transform transform, AllianceHallBonusKind bonusKind)
        {
            // Sets sharedMaterial, so the renderer uses the prefab view's material directly
            // without making a per-object copy.
            var renderer = transform.GetComponent<Renderer>();
            switch (bonusKind)
            {
                case AllianceHallBonusKind.Construction:
                    renderer.sharedMaterial = _view.BuildingBonusKind;
                    break;
                case AllianceHallBonusKind.Mining:
                    renderer.sharedMaterial = _view.MiningSpeedBonusKind;
                    break;
                case AllianceHallBonusKind.Research:
                    renderer.sharedMaterial = _view.ResearchBonusKind;
                    break;
                case AllianceHallBonusKind.Training:
                    renderer.sharedMaterial = _view.TroopsTrainingBonusKind;
                    break;

                default:
                    // Unlisted bonus kinds fall back to the construction material.
                    renderer.sharedMaterial = _view.BuildingBonusKind;
                    break;
            }
        }

        /// <summary>
        /// Left side along column region.x. If x is even, the corner sits at (x, MaxY), shifted by
        /// (0.5,0,-0.5) and rotated 45. If x is odd, it sits at (x, y), rotated 135. Each row then
        /// gets one edge at its cell, rotated 135. Between consecutive rows there is a connector
        /// shifted by (-1,0,-1), rotated 315.
        /// </summary>
        private void CreateLeft(MapRegionBonus value)
        {
            var region = value.Region;

            Transform transform;
            if (region.x%2 == 0)
            {
                transform = _resources.GetPrefab(_cornerEdgePath).Instantiate<Transform>(_rootTransform);
                transform.localRotation = Quaternion.Euler(0, 45, 0);
                transform.localPosition = Converter.MapToWorld(new Point(region.x, region.MaxY)).ToVector3() + new Vector3(0.5f, 0 , -0.5f);
                SetMaterial(transform, value.BonusKind);
            }
            else
            {
                transform = _resources.GetPrefab(_cornerEdgePath).Instantiate<Transform>(_rootTransform);
                transform.localRotation = Quaternion.Euler(0, 135, 0);
                transform.localPosition = Converter.MapToWorld(new Point(region.x, region.y)).ToVector3();
                SetMaterial(transform, value.BonusKind);
            }

            // Counter for GetPath. For rows 4 and 5: row-4 edge outer, connector inner, row-5 edge
            // outer.
            var i = 0;
            for (var y = region.y; y < region.Bottom; y++)
            {
                var point = new Point(region.x, y);
                var position = Converter.MapToWorld(point);
                string path;
                transform = _resources.GetPrefab(path = GetPath(i++)).Instantiate<Transform>(_rootTransform);
                transform.localRotation = Quaternion.Euler(0, 135, 0);
                transform.localPosition = position;
                SetMaterial(transform, value.BonusKind);

                // A connector is added only when the next row is still in range, so none sticks
                // out past the last row.
                if (y + 1 < region.Bottom)
                {
                    transform = _resources.GetPrefab(path = GetPath(i++)).Instantiate<Transform>(_rootTransform);
                    transform.localPosition = position.ToVector3() + new Vector3(-1, 0, -1);
                    transform.localRotation = Quaternion.Euler(0, 315, 0);
                    SetMaterial(transform, value.BonusKind);
                }
            }
        }

        /// <summary>
        /// Mirror of CreateLeft on column MaxX. An odd MaxX puts the corner at (MaxX, y), shifted
        /// by (-0.5,0,0.5) and rotated 225. An even MaxX puts it at (MaxX, MaxY), rotated 315.
        /// Connectors are shifted by (1,0,-1) and rotated 135.
        /// </summary>
        private void CreateRight(MapRegionBonus value)
        {
            var region = value.Region;

            Transform transform;
            if (region.MaxX%2 != 0)
            {
                transform = _resources.GetPrefab(_cornerEdgePath).Instantiate<Transform>(_rootTransform);
                transform.localRotation = Quaternion.Euler(0, 225, 0);
                transform.localPosition = Converter.MapToWorld(new Point(region.MaxX, region.y)).ToVector3() + new Vector3(-0.5f, 0 , 0.5f);
                SetMaterial(transform, value.BonusKind);
            }
            else
            {
                transform = _resources.GetPrefab(_cornerEdgePath).Instantiate<Transform>(_rootTransform);
                transform.localRotation = Quaternion.Euler(0, 315, 0);
                transform.localPosition = Converter.MapToWorld(new Point(region.MaxX, region.MaxY)).ToVector3();
                SetMaterial(transform, value.BonusKind);
            }

            var i = 0;
            for (var y = region.y; y < region.Bottom; y++)
            {
                var point = new Point(region.MaxX, y);
                var position = Converter.MapToWorld(point);
                string path;
                transform = _resources.GetPrefab(path = GetPath(i++)).Instantiate<Transform>(_rootTransform);
                transform.localRotation = Quaternion.Euler(0, 315, 0);
                transform.localPosition = position;
                SetMaterial(transform, value.BonusKind);

                if (y + 1 < region.Bottom)
                {
                    transform = _resources.GetPrefab(path = GetPath(i++)).Instantiate<Transform>(_rootTransform);
                    transform.localPosition = position.ToVector3() + new Vector3(1, 0, -1);
                    transform.localRotation = Quaternion.Euler(0, 135, 0);
                    SetMaterial(transform, value.BonusKind);
                }
            }
        }

        /// <summary>
        /// Top side along row region.y. A corner at (MaxX-1, y) is added only for an odd MaxX, and
        /// one at (x, y) shifted by (0.5,0,0.5) only for an odd x. Edges go only on even columns,
        /// rotated 225. Connectors are shifted by (1,0,1) and rotated 405, which is the same
        /// heading as 45.
        /// </summary>
        private void CreateTop(MapRegionBonus value)
        {
            var region = value.Region;


            Transform transform;
            if (region.MaxX%2 != 0)
            {
                transform = _resources.GetPrefab(_cornerEdgePath).Instantiate<Transform>(_rootTransform);
                transform.localRotation = Quaternion.Euler(0, 225, 0);
                transform.localPosition = Converter.MapToWorld(new Point(region.MaxX - 1, region.y)).ToVector3();
                SetMaterial(transform, value.BonusKind);
            }

            if (region.x%2 != 0)
            {
                transform = _resources.GetPrefab(_cornerEdgePath).Instantiate<Transform>(_rootTransform);
                transform.localRotation = Quaternion.Euler(0, 135, 0);
                transform.localPosition = Converter.MapToWorld(new Point(region.x, region.y)).ToVector3() + new Vector3(0.5f, 0, 0.5f);
                SetMaterial(transform, value.BonusKind);
            }

            var i = 0;
            for (var x = region.x; x < region.Right; x++)
            {
                // Only even columns get a top edge; odd columns are covered by the connector from
                // the column before.
                if (x%2 == 0)
                {
                    var point = new Point(x, region.y);
                    var position = Converter.MapToWorld(point);
                    string path;
                    transform = _resources.GetPrefab(path = GetPath(i++)).Instantiate<Transform>(_rootTransform);
                    transform.localRotation = Quaternion.Euler(0, 225, 0);
                    transform.localPosition = position;
                    SetMaterial(transform, value.BonusKind);

                    if (x + 1 < region.Right)
                    {
                        // No connector when the next column is the last one in range. With Right
                        // at 12, x=10 gives 11 == 11, so it is skipped.
                        if (x + 1 == region.Right - 1 && x % 2 == 0) continue;

                        transform = _resources.GetPrefab(path = GetPath(i++)).Instantiate<Transform>(_rootTransform);
                        transform.localPosition = position.ToVector3() + new Vector3(1, 0, 1);
                        transform.localRotation = Quaternion.Euler(0, 405, 0);
                        SetMaterial(transform, value.BonusKind);
                    }
                }
            }
        }

        /// <summary>
        /// Bottom side along row MaxY, mirroring CreateTop on odd columns. For an even x, a corner
        /// goes at (x+1, MaxY), rotated 45. For an even MaxX, one goes at (MaxX, MaxY), shifted by
        /// (-0.5,0,-0.5) and rotated 315. Edges are rotated 405; connectors are shifted by (1,0,-1)
        /// and rotated 225.
        /// </summary>
        private void CreateBottom(MapRegionBonus value)
        {
            var region = value.Region;

            Transform transform;
            if (region.x%2 == 0)
            {
                transform = _resources.GetPrefab(_cornerEdgePath).Instantiate<Transform>(_rootTransform);
                transform.localRotation = Quaternion.Euler(0, 45, 0);
                transform.localPosition = Converter.MapToWorld(new Point(region.x + 1, region.MaxY)).ToVector3();
                SetMaterial(transform, value.BonusKind);
            }

            if (region.MaxX%2 == 0)
            {
                transform = _resources.GetPrefab(_cornerEdgePath).Instantiate<Transform>(_rootTransform);
                transform.localRotation = Quaternion.Euler(0, 315, 0);
                transform.localPosition = Converter.MapToWorld(new Point(region.MaxX, region.MaxY)).ToVector3() + new Vector3(-0.5f, 0, -0.5f);
                SetMaterial(transform, value.BonusKind);
            }

            var i = 0;
            for (var x = region.x; x < region.Right; x++)
            {
                if (x%2 != 0)
                {
                    var point = new Point(x, region.MaxY);
                    var position = Converter.MapToWorld(point);
                    string path;
                    transform = _resources.GetPrefab(path = GetPath(i++)).Instantiate<Transform>(_rootTransform);
                    transform.localRotation = Quaternion.Euler(0, 405, 0);
                    transform.localPosition = position;
                    SetMaterial(transform, value.BonusKind);

                    if (x + 1 < region.Right)
                    {
                        // As on the top side, the connector is dropped when x+1 is the last column
                        // of the range.
                        if (x + 1 == region.Right - 1 && x % 2 != 0) continue;

                        transform = _resources.GetPrefab(path = GetPath(i++)).Instantiate<Transform>(_rootTransform);
                        transform.localPosition = position.ToVector3() + new Vector3(1, 0, -1);
                        transform.localRotation = Quaternion.Euler(0, 225, 0);
                        SetMaterial(transform, value.BonusKind);
                    }
                }
            }
        }
    }
}
