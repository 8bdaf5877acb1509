/*
 * Shows a cloud effect and a bird effect at the centre of one sky cell. Each prefab loads
 * asynchronously and its instance comes from the transform pool, and both instances go back to the
 * pool when the cell's lifetime ends. SetContent must run before Dispose.
 */
using Map.Converters;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.View.Cells
{
    public class MapViewSkyCell
    {
	    private LifetimeDefinition _lifetime;

        public void SetContent(MapViewContext context, MapSkyConverter converter, Point point)
        {
	        _lifetime = Lifetimes.Define(context.LifeTime);
	        
	        
	        // Both prefabs use this handler: each loaded prefab gets one instance placed at
	        // ToWorld(point) plus (Width/2, 0, -Height/2), with the instance's own height kept.
	        void SetEffect(AsyncPrefab result)
	        {
		        var provider = context.TransformProvider;
		        var view = provider.FromPool<Transform>(result.Prefab.Instantiate<Transform>(provider.SkyTransform));
		        view.localPosition = (converter.ToWorld(point) +
		                              new Vector3(converter.Width / 2, 0, -converter.Height / 2)).SetY(view.localPosition.y);

		        var particleSystem = view.GetComponent<ParticleSystem>();
		        // Stop followed by Play resets a reused particle system and starts it again.
		        particleSystem.Stop();
		        particleSystem.Play();

		        _lifetime.Lifetime.AddAction(() =>
		        {
			        // Unity's null check skips a view that was already destroyed before the
			        // lifetime ended.
			        if (view)
			        {
				        result.Prefab.Release(view);
				        context.TransformProvider.AddToPool(view.gameObject);
			        }
		        });
	        }

	     
	        AsyncPrefab cloud = context.PrefabProvider.GetPrefab(context.EffectsPrefabPathProvider.GetSkyCloudPrefabPath());
	        AsyncPrefab bird = context.PrefabProvider.GetPrefab(context.EffectsPrefabPathProvider.GetSkyBirdPrefabPath());

	        cloud.OnReady(_lifetime.Lifetime, SetEffect);
	        bird.OnReady(_lifetime.Lifetime, SetEffect);
	        _lifetime.Lifetime.AddAction(() =>
	        {
		        cloud.Release(this);
		        bird.Release(this);
	        });
	        
	        cloud.Retain(this);
	        bird.Retain(this);
        }

        public void Dispose()
        {
            _lifetime.Terminate();
        }

      
    }
}
