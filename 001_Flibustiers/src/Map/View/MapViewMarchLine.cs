/*
 * Draws a march route as a row of pooled arrow instances spaced Size world units apart, and shows
 * only the arrows inside the visible map area. SetContent converts the march ends to world space,
 * picks the arrow prefab by owner, kind and move type, and loads it asynchronously. Once the
 * prefab has loaded, the line is laid out, and it is laid out again whenever the camera's expanded
 * map viewport changes. Arrows live on a stack that grows and shrinks through the transform pool,
 * and all of them are returned when the lifetime ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Map.Objects;
using Map.Providers;
using Map.Utils;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using Utils;
using static Utils.ResourceManager;

namespace Map.View
{
    public class MapViewMarchLine : IDisposable
    {
        /// <summary>
        /// Holds the arrows currently shown; UpdateLine resizes it to the number of slots it
        /// decides to show.
        /// </summary>
        private readonly Stack<Transform> _arrows = new Stack<Transform>();

        private LifetimeDefinition _lifetimeDefinition;
        private MapViewContext _viewContext;
        private Vector3 _from;
        private Vector3 _to;
        private MapViewport _worldViewport;

        private const double Speed = 1;
        /// <summary>
        /// Spacing between arrows, in world units.
        /// </summary>
        private const double Size = 0.325;

        private ResourceResult _prefab;

        // =================================================================================================================
        public MapViewMarchLine()
        {
        }

        // =================================================================================================================
        public MapViewMarchLine SetContent(MapViewContext viewContext, MarchVisualData march,
            MarchProgressProvider progressProvider)
        {
            _viewContext = viewContext;

            MapPathDirection direction =
                _viewContext.Converter.MapToWorldPath(march.From, march.To);
            _from = direction.From;
            _to = direction.To;

            // A child of the view lifetime. Once the prefab has loaded, ending this lifetime runs
            // ClearArrows and ends the move subscription.
            _lifetimeDefinition = Lifetimes.Define(_viewContext.LifeTime);

            MapMarchOwnerType ownerType = _viewContext.Context.MarchData.GetOwnerType(march);
            MarchMoveType moveType = _viewContext.Context.MarchData.GetMoveType(_viewContext.ViewKingdomManager.KingdomId,
                march);
            string prefabPath = _viewContext.PrefabPathProvider.GetMarchLinePrefabPath(ownerType, (MarchKind)march.MarchKind,
                moveType);
            
            _prefab = _viewContext.Resources.GetPrefab(prefabPath);
            _prefab.LoadAsync(_lifetimeDefinition.Lifetime, PrefabLoadedHandler);

            return this;
        }

        // =================================================================================================================
        private void PrefabLoadedHandler(ResourceResult loadResult)
        {
            // Stores the expanded map viewport, so camera moves that stay within the same map
            // cells cause no new layout.
            _worldViewport = _viewContext.Converter.WorldToMap(_viewContext.View.WorldViewport).Expand(3);
            _viewContext.SubscribeOnMove(_lifetimeDefinition.Lifetime, vector3 =>
            {
                MapViewport worldViewport =
                    _viewContext.Converter.WorldToMap(_viewContext.View.WorldViewport).Expand(3);
                if (!worldViewport.Equals(_worldViewport))
                {
                    _worldViewport = worldViewport;
                    UpdateLine();
                }
            });
            
            UpdateLine();
            // Registered after the first layout, so whatever arrows exist are returned to the pool
            // when the lifetime ends.
            _lifetimeDefinition.Lifetime.AddAction(ClearArrows);
        }

        // =================================================================================================================
        public void Dispose()
        {
            _lifetimeDefinition.Terminate();
        }

        // =================================================================================================================
        protected Transform ParentTransform
        {
            get
            {
                return _viewContext.TransformProvider.MarchLineTransform;
            }
        }

        // =================================================================================================================
        private void ClearArrows()
        {
            // Each arrow is released to the prefab, and its object is returned to the pool.
            MapTransformProvider transformProvider = _viewContext.TransformProvider;
            while (_arrows.Count != 0)
            {
                Transform arrow = _arrows.Pop();
                _prefab.Release(arrow);
                transformProvider.AddToPool(arrow.gameObject);
            }
        }

        // =================================================================================================================
        private void UpdateLine()
        {
            MapWorldViewport world = _viewContext.Converter.MapToWorld(_worldViewport);
            world.Height += 2;
            
            Vector2 from = _from.ToVector2FromXZ();
            Vector2 to = _to.ToVector2FromXZ();

            // The y values of the line are negated before the intersection test with the world
            // viewport; the visible end points are flipped back below.
            MapWorldLine fullLine = new MapWorldLine()
            {
                From = from.SetY(-from.y),
                To = to.SetY(-to.y)
            };
            if (MapWorldViewport.Intersect(world, fullLine, out var line))
            {
                MapTransformProvider transformProvider = _viewContext.TransformProvider;

                float size = Vector2.Distance(to, from);
                // Counts the slots along the whole route. A length of 1.3 gives 4 slots, 0.325
                // apart; a length under 0.325 gives 0 and clears the line.
                int totalCount = (int) (size / Size);
                if (totalCount > 0)
                {
                    if (totalCount > 1)
                    {
                        float concaveAngle = Mathf.Atan2(to.y - from.y, to.x - from.x);
                        // Distance between neighbouring slots, which works out to size divided by
                        // totalCount.
                        float shift = Vector2.Distance(from, Vector2.Lerp(from, to, 1 / (float) totalCount));
                        Vector3 visibleStart = line.From.ToVector3ToXZ();
                        visibleStart.z = -visibleStart.z;
                        
                        Vector3 visibleFinish = line.To.ToVector3ToXZ();
                        visibleFinish.z = -visibleFinish.z;
                        
                        float penetration1 = Vector2.Distance(visibleStart.ToVector2FromXZ(), from);
                        // start rounds down and finish rounds up. For example, with shift 0.325
                        // and a visible part from 0.4 to 1.0 along the route, start is 1 and
                        // finish is 4.
                        int start = (int) (penetration1 / shift);
                        Vector2 shift1 = Math2.Polar(start * shift, concaveAngle);
                        
                        float penetration2 = Vector2.Distance(visibleFinish.ToVector2FromXZ(), from);
                        int finish = Mathf.CeilToInt(penetration2 / shift);
                        Vector2 shift2 = Math2.Polar(finish * shift, concaveAngle);

                        // Continuing the example, this gives 3 arrows. When start equals finish
                        // the count is 0, every arrow is returned, and the placement loop below
                        // does not run.
                        int inViewportCount = Math.Abs(finish - start);
                        Vector2 firstSlotPoint = from + shift1;
                        Vector2 lastSlotPoint = from + shift2;
                        // No increment is needed, because the condition reads _arrows.Count again
                        // on each pass. Popping continues until the stack holds inViewportCount
                        // arrows, and the loop below pushes until it does.
                        for (int i = inViewportCount; i < _arrows.Count;)
                        {
                            Transform arrow = _arrows.Pop();
                            _prefab.Release(arrow);
                            transformProvider.AddToPool(arrow.gameObject);
                        }
                        for (int i = inViewportCount; i > _arrows.Count;)
                        {
                            _arrows.Push(transformProvider.FromPool<Transform>(_prefab.Instantiate<Transform>(ParentTransform)));
                        }

                        float lineAngle = Mathf.Atan2(fullLine.To.y - fullLine.From.y, fullLine.To.x - fullLine.From.x);
                        int arrowIndex = 0;
                        foreach (Transform arrow in _arrows)
                        {
                            // Arrow k sits at fraction k/inViewportCount between the first and
                            // last slot points. In the example, the arrows land 0.325, 0.65 and
                            // 0.975 from the start of the route.
                            Vector3 localPosition = Vector3.Lerp(firstSlotPoint.ToVector3ToXZ(), lastSlotPoint.ToVector3ToXZ(), arrowIndex / (float) inViewportCount);
                            arrow.localPosition = localPosition;
                            arrow.localRotation = Quaternion.Euler(0, lineAngle * Mathf.Rad2Deg - 90, 0);
                            arrowIndex++;
                        }
                    }
                    else
                    {
                        // A route with exactly one slot keeps a single arrow at its midpoint.
                        for (int i = 1; i < _arrows.Count;)
                        {
                            Transform arrow = _arrows.Pop();
                            _prefab.Release(arrow);
                            transformProvider.AddToPool(arrow.gameObject);
                        }
                        for (int i = 1; i > _arrows.Count;)
                        {
                            _arrows.Push(transformProvider.FromPool<Transform>(_prefab.Instantiate<Transform>(ParentTransform)));
                        }
                        foreach (Transform arrow in _arrows)
                        {
                            arrow.localPosition =
                                Vector2.Lerp(from, to, 0.5f).ToVector3ToXZ();
                        }
                    }
                }
                else
                {
                    ClearArrows();
                }
            }
            else
            {
                ClearArrows();
            }
        }
    }
}
