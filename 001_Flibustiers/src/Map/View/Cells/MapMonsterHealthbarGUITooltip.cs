/*
 * Places a pooled health bar GUI element over a monster on the map and keeps it aligned with the
 * monster. SetContent opens a lifetime under the context's lifetime and waits for the cell's view.
 * If that view has a monster animation component, it loads the health bar prefab, instantiates it
 * on the canvas and repositions it after each animation post-update. ReleaseView hands the
 * instance back to the prefab early; Dispose ends the lifetime and returns the view to the pool.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Map.View.Components;
using Map.View.GUI;
using UnityEngine;
using Utils;
using static Utils.ResourceManager;

namespace Map.View.Cells
{
    public class MapMonsterHealthbarGUITooltip : IDisposable
    {
        private LifetimeDefinition _lifetime;
        private MapGUIMonsterHealthbarTooltip _view;
        private bool _released;
        private ResourceResult _prefab;
        private Providers.MapTransformProvider _transformProvider;
        private Objects.MapCell _data;
        private MapViewContext _context;

        public void SetContent(MapViewCell cell, MapViewContext context, Objects.MapCell data)
        {
            _data = data;
            _context = context;
            // The view-ready subscription, the async load and the post-update subscription below
            // all take this lifetime, which both Dispose and ReleaseView terminate.
            _lifetime = BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetimes.Define(context.LifeTime);
            _released = false;
            _transformProvider = context.TransformProvider;

            cell.SubscribeOnViewReady(_lifetime.Lifetime, transform =>
            {
                var viewAnimation = transform.GetComponent<MapViewMonsterAnimationComponent>();
                // A cell whose view has no monster animation component gets no health bar.
                if (viewAnimation != null)
                {
                    var prefabPath = context.PrefabPathProvider.GetMonsterHealthbarPath();
                    if (prefabPath != null)
                    {
                        var healthBarTransform = viewAnimation.HealthBarTransform;
                        _prefab = context.Resources.GetPrefab(prefabPath);
                        _prefab.LoadAsync(_lifetime.Lifetime, loadResult =>
                        {
                            if (loadResult.IsCompleted && !loadResult.IsError)
                            {
                                _view = loadResult.Instantiate<MapGUIMonsterHealthbarTooltip>(context.View.Canvas.transform);
                                _view.FromPool();
                                _view.SetContent(data.Data);
                                _view.SetPosition(context.View.Canvas, context.View.Camera, healthBarTransform.position.SetY(0.9f));

                                // Repositioning after every post-update of the animation keeps the
                                // bar on the monster as it moves; the null check covers a view
                                // already cleared by Dispose.
                                viewAnimation.SubscribeOnPostUpdate(_lifetime.Lifetime, () =>
                                {
                                    if (_view != null)
                                    {
                                        _view.SetPosition(context.View.Canvas, context.View.Camera, healthBarTransform.position.SetY(0.9f));
                                    }
                                });
                            }
                        });
                    }
                }
            });
        }

        public void Dispose()
        {
            _lifetime.Terminate();
            if (_view != null && _prefab != null)
            {
                // After ReleaseView the instance has already been given back to the prefab, so
                // here it is only pooled if the prefab no longer counts it as instantiated;
                // otherwise it is released first and then pooled.
                if (_released)
                {
                    if (!_prefab.IsInstantiated(_view.gameObject))
                    {
                        _view.ToPool();
                    }
                }
                else
                {
                    _prefab.Release(_view.gameObject);
                    _view.ToPool();
                }
                _view = null;
            }
            _transformProvider = null;
            _prefab = null;
        }

        public void ReleaseView()
        {
            _released = true;
            // _view stays set here, so a later Dispose still reaches it and pools it.
            _lifetime.Terminate();
            if (_view != null && _prefab != null)
            {
                _prefab.Release(_view);
            }
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method outside editor builds.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        private void SetName(Point dataPoint)
        {
            _view.gameObject.name = "MonsterHealthBar " + dataPoint;
        }
    }
}
