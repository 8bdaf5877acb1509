/*
 * Places one pooled snow particle effect at the centre of a snow cell once its prefab loads. The
 * effect returns to the pool when the cell's lifetime ends, and that lifetime is a child of the
 * view lifetime.
 */
using Map.Converters;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.View.Cells
{
    public class MapViewSnowCell
    {
	    private LifetimeDefinition _lifetime;
        public void SetContent(MapViewContext context, MapSnowConverter converter, Point point)
        {
	        _lifetime = Lifetimes.Define(context.LifeTime);
	        AsyncPrefab prefab = context.PrefabProvider.GetPrefab(context.EffectsPrefabPathProvider.GetSnowPrefabPath());
	        prefab.OnReady(_lifetime.Lifetime, result =>
	        {
		        var provider = context.TransformProvider;
		        var view = provider.FromPool<Transform>(result.Prefab.Instantiate<Transform>(provider.SnowTransform));
		        // Centres the effect in the cell by shifting half a width along x and half a
		        // height toward -z, and keeps the prefab's own height.
		        view.localPosition = (converter.ToWorld(point)+ new Vector3(converter.Width/2, 0, -converter.Height/2)).SetY(view.localPosition.y);
		        ParticleSystem particleSystem = view.GetComponent<ParticleSystem>();
				particleSystem.Stop();
				particleSystem.Play();
		        
		        _lifetime.Lifetime.AddAction(() =>
		        {
			        // Skips the release if Unity has already destroyed the view.
			        if (view)
			        {
				        result.Prefab.Release(view);
				        context.TransformProvider.AddToPool(view.gameObject);
			        }
		        });
	        });
	        _lifetime.Lifetime.AddAction(() => { prefab.Release(this); });
	        // Holds the prefab until the lifetime ends, when the action above releases it.
	        prefab.Retain(this);
        }

        public void Dispose()
        {
			_lifetime.Terminate();
        }
    }
}
