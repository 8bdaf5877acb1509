/*
 * Places one pooled tornado effect at the centre of a tornado cell after its prefab loads, and
 * hands it back to the pool when the cell's lifetime ends.
 */
using Map.Converters;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.View.Cells
{
    public class MapViewTornadoCell
    {
	    private LifetimeDefinition _lifetime;
        public void SetContent(MapViewContext context, MapTornadoConverter converter, Point point)
        {
	        // A child lifetime of the view, so either Dispose or the end of the view runs the
	        // release actions registered below.
	        _lifetime = Lifetimes.Define(context.LifeTime);
	        AsyncPrefab prefab = context.PrefabProvider.GetPrefab(context.EffectsPrefabPathProvider.GetTornadoPrefabPath());
	        prefab.OnReady(_lifetime.Lifetime, result =>
	        {
		        var provider = context.TransformProvider;
		        Transform view = provider.FromPool<Transform>(result.Prefab.Instantiate<Transform>(provider.TornadoTransform));
		        Transform view2 = view.transform;
		        // Uses ToWorld(point) plus half the width along x and half the height toward -z,
		        // and keeps the instance's own height.
		        view2.localPosition = (converter.ToWorld(point) +
		                              new Vector3(converter.Width / 2, 0, -converter.Height / 2)).SetY(view2.localPosition.y);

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
	        // Pairs with the Release action registered just above.
	        prefab.Retain(this);
        }

        public void Dispose()
        {
            _lifetime.Terminate();
        }
    }
}
