/*
 * Plays a march unit circling a target point, outside the MapViewCellBase load cycle. SetContent
 * animates a view the caller already holds and starts the fight after a short delay.
 * SetContentImmediately loads and retains the prefab itself, instantiates it from a random point
 * near the target and starts the fight at once. Both paths end in a coroutine on the unit's own
 * MonoBehaviour that re-places it every frame with progress fixed at 1. Dispose stops that
 * coroutine, returns the instance to the pool and ends the lifetime that holds the prefab.
 */
using System;
using System.Collections;
using Map.Converters;
using Map.Objects;
using Map.Providers;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Random = UnityEngine.Random;
using Utils;

namespace Map.View.Cells
{
    public class MapViewMarchDepositAnimationCell : IDisposable
    {
        /// <summary>
        /// Always reports full progress and no remaining time, so SetAndUpdate always receives
        /// progress 1; one instance is shared by all cells.
        /// </summary>
        private static readonly IMarchProgressProvider _progress = new InternalMarchProgressProvider();

        public MapViewContext ViewContext;
        public Point MarchTo;
        private MapViewMarchPrefab ViewMarch;
        private string PrefabName;

        private Coroutine _attackCoroutine;
        private LifetimeDefinition _definition;

        public void SetContent(MapViewContext viewContext, string prefabName, Transform view, Point marchTo, Point marchFrom)
        {
            ViewContext = viewContext;
            MarchTo = marchTo;
            PrefabName = prefabName;
            StartAnimation(view, marchTo, marchFrom, false);
        }

        public void SetContentImmediately(MapViewContext viewContext, string prefabName, Point marchTo)
        {
            ViewContext = viewContext;
            MarchTo = marchTo;
            PrefabName = prefabName;

            // This child lifetime owns the prefab retain. Terminating it, from Dispose or from the
            // view context's lifetime, releases the prefab and clears the field.
            _definition = Lifetimes.Define(ViewContext.LifeTime);
            AsyncPrefab prefab = ViewContext.PrefabProvider.GetPrefab(prefabName);
            _definition.Lifetime.AddAction(() =>
            {
                _definition = null;
                prefab.Release(this);
            });

            if (prefab.IsReady)
            {
                SetContentInternal(prefab, marchTo);
            }
            else
            {
                // Nested under _definition so an ended cell drops a pending load callback, and
                // terminated inside the callback so the callback runs once.
                LifetimeDefinition loadDef = Lifetimes.Define(_definition.Lifetime);
                prefab.SubscribeOnLoaded(loadDef.Lifetime, (asyncPrefab) =>
                {
                    loadDef.Terminate();
                    SetContentInternal(prefab, marchTo);
                });
            }
            prefab.Retain(this);
        }

        public void Dispose()
        {
            // Expects an animation to have started, because ViewMarch and the coroutine are set by
            // StartAnimation.
            ViewMarch.StopCoroutine(_attackCoroutine);
            ViewMarch.StopFight();
            ViewContext.PrefabProvider.GetPrefab(PrefabName).Prefab.Release(ViewMarch);
            ViewContext.TransformProvider.AddToPool(ViewMarch.gameObject);

            ViewContext = null;
            PrefabName = null;
            ViewMarch = null;
            _attackCoroutine = null;

            if (_definition != null)
            {
                _definition.Terminate();
            }
        }

        private void SetContentInternal(AsyncPrefab prefab, Point marchTo)
        {
            var instance = prefab.Prefab.Instantiate<Transform>(ViewContext.TransformProvider.MarchTransform);
            ViewContext.TransformProvider.FromPool(instance);
            Point startPosition = GetRandomPosition(marchTo);
            StartAnimation(instance, marchTo, startPosition, true);
        }

        private void StartAnimation(Transform view, Point marchTo, Point marchFrom, bool immediately)
        {
            ViewMarch = view.GetComponent<MapViewMarchPrefab>();

            var direction = ViewContext.Converter.MapToWorldPath(marchFrom, marchTo);
            var marchPosition = view.GetComponent<MapViewMarchPrefab>();
            marchPosition.SetAndUpdate(direction.From, direction.To, (float)_progress.Progress);

            _attackCoroutine = ViewMarch.StartCoroutine(WaitAndAttack(immediately, marchFrom, marchTo));
        }

        private IEnumerator WaitAndAttack(bool immediately, Point fromPoint, Point toPoint)
        {
            if (!immediately)
            {
                yield return new WaitForSeconds(0.1f);
            }

            ViewMarch.StartFight(immediately);
            
            var direction = ViewContext.Converter.MapToWorldPath(fromPoint, toPoint);
            Vector3 toCenter = ViewContext.Converter.MapToWorld(toPoint).ToVector3();

            // The angle and radius come from the initial path and only the angle advances
            // afterward, so the unit orbits toCenter at that distance in the XZ plane.
            double angle = MapConverter.Angle(direction.To, direction.From);
            var distance = Vector2.Distance(direction.To.ToVector2FromXZ(), toCenter.ToVector2FromXZ());

            while (true)
            {
                yield return null;
                Vector3 from = toCenter + MapConverter.PolarRad(100, angle).ToVector3();
                Vector3 to = toCenter + MapConverter.PolarRad(distance, angle).ToVector3();

                ViewMarch.SetAndUpdate(from, to, (float)_progress.Progress);
                // The angle grows by frame time times the prefab's RotationAnimationScale, so the
                // rotation speed does not depend on frame rate.
                angle += Time.deltaTime * ViewMarch.RotationAnimationScale;

            }
        }

        private Point GetRandomPosition(Point marchTo)
        {
            // Unity's integer Random.Range excludes the maximum, so each offset is in -100..99. A
            // zero is replaced (x by 1, y by -1), so the start never shares a row or column with
            // the target; a roll of (0, 37) gives marchTo + (1, 37).
            var x = Random.Range(-100, 100);
            var y = Random.Range(-100, 100);
            if (x == 0)
            {
                x = 1;
            }
            if (y == 0)
            {
                y = -1;
            }
            return marchTo + new Point(x, y);
        }

        private class InternalMarchProgressProvider : IMarchProgressProvider
        {
            public double Progress => 1;
            public double Speed => 1;
            public double RemainingTime => 0;
        }
    }
}
