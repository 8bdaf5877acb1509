/*
 * Places one pooled wind particle effect at the centre of a wind cell once the wind prefab loads,
 * and restarts it. The effect returns to the pool when the cell's lifetime ends, and Dispose ends
 * that lifetime early.
 */
using Map.Converters;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.View.Cells
{
    public class MapViewWindCell
    {
	    private LifetimeDefinition _lifetime;
        public void SetContent(MapViewContext context, MapWindConverter converter, Point point)
        {
	        _lifetime = Lifetimes.Define(context.LifeTime);
            AsyncPrefab prefab = context.PrefabProvider.GetPrefab(context.EffectsPrefabPathProvider.GetWindPrefabPath());
            prefab.OnReady(_lifetime.Lifetime, result =>
            {
                var provider = context.TransformProvider;
                Transform view = provider.FromPool<Transform>(result.Prefab.Instantiate<Transform>(provider.WindTransform));
                Transform view2 = view.transform;
                // The position is ToWorld(point) plus half the width along x and half the height
                // toward -z, with the prefab's own height kept.
                view2.localPosition = (converter.ToWorld(point) +
                                      new Vector3(converter.Width / 2, 0, -converter.Height / 2)).SetY(view2.localPosition.y);

                ParticleSystem particleSystem = view.GetComponent<ParticleSystem>();
                // Stop followed by Play resets a reused particle system and starts it again.
                particleSystem.Stop();
                particleSystem.Play();

                _lifetime.Lifetime.AddAction(() =>
                {
                    if (view)
                    {
                        result.Prefab.Release(view);
                        context.TransformProvider.AddToPool(view.gameObject);
                    }
                });
            });
	        _lifetime.Lifetime.AddAction(() => { prefab.Release(this); });
	        // Held until the lifetime ends, when the action above releases it.
	        prefab.Retain(this);
        }

        public void Dispose()
        {
            _lifetime.Terminate();
        }
    }
}
