/*
 * Spawns a random handful of camera-facing ray effects inside one map cell once the ray prefab has
 * loaded, and tears them down when the cell's lifetime ends. The empty containers come from a pool
 * that every ray cell shares. That pool is created by the first SetContent, and it is purged when
 * the lifetime of the context that created it ends. SetContent must run before Dispose, because
 * Dispose terminates the lifetime that SetContent defines.
 */
using System;
using UnityEngine;
using Map.Converters;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;

namespace Map.View.Cells
{
    public class MapViewRayCell
    {
        private LifetimeDefinition _lifetime;
        /// <summary>
        /// Static, so all ray cells share one pool of empty container objects. After the owning
        /// context's lifetime purges it, the next SetContent builds it again.
        /// </summary>
        private static PoolFactory<GameObject> Factory;

        public void SetContent(MapViewContext context, MapRayConverter converter, Point point)
        {
            if (Factory == null)
            {
                Factory = new PoolFactory<GameObject>(() => new GameObject("Ray"), g => UnityEngine.Object.Destroy(g));
                context.LifeTime.AddAction(() =>
                {
                    Factory.Purge();
                    Factory = null;
                });
            }
            
            // A child of the view lifetime, so ending either the view or this cell runs the
            // cleanup actions registered below.
            _lifetime = Lifetimes.Define(context.LifeTime);

            AsyncPrefab prefab = context.PrefabProvider.GetPrefab(context.EffectsPrefabPathProvider.GetRayPrefabPath());
            prefab.OnReady(_lifetime.Lifetime, result =>
            {
                GameObject container = Factory.Pop();
                container.SetActive(true);

                var provider = context.TransformProvider;
                Transform container2 = container.transform;
                container2.SetParent(provider.RayTransform);
                container2.localPosition = converter.ToWorldFromDetalizedPoint(point);
                
                int rayCount = context.Context.GameProvider.RayCountPerUnit;
                // The integer overload of Range excludes its upper bound, so with RayCountPerUnit
                // 4 a cell gets 1 to 3 rays.
                rayCount = UnityEngine.Random.Range(1, rayCount);
                // Without a camera no rays are made and no cleanup is registered, so the popped
                // container is returned to the pool straight away.
                if(context.View && context.View.Camera)
                {
                    var rays = ListPool<RayCameraDepend>.Pop();
                    for (int i = 0; i < rayCount; i++)
                    {
                        RayCameraDepend ray = provider.FromPool<RayCameraDepend>(result.Prefab.Instantiate<RayCameraDepend>(container2));
                        rays.Add(ray);
                        ray.camera = context.View.Camera;
                        // Spreads the rays over x in [0, ViewWidth) and z in (-ViewHeight, 0], and
                        // keeps each instance's own height.
                        ray.transform.localPosition =
                            new Vector3(converter.ViewWidth * UnityEngine.Random.value, 0,
                                -converter.ViewHeight * UnityEngine.Random.value).SetY(ray.transform.localPosition.y);
                    }
                    _lifetime.Lifetime.AddAction(() =>
                    {
                        Factory.Push(container);
                        context.TransformProvider.AddToPool(container);
                        foreach (RayCameraDepend o in rays)
                        {
                            result.Prefab.Release(o);
                            context.TransformProvider.AddToPool(o.gameObject);
                        }
                        ListPool.Push(rays);
                    });
                }
                else
                {
                    Factory.Push(container);
                }
                
                
            });
            _lifetime.Lifetime.AddAction(() => { prefab.Release(this); });
            // Holds the prefab for this cell; the matching Release is the lifetime action
            // registered just above.
            prefab.Retain(this);
        }

        public void Dispose()
        {
            _lifetime.Terminate();
        }
    }
}
