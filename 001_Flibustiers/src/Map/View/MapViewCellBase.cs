/*
 * Base for map objects whose view is a pooled prefab instance placed by map coordinates. LoadView
 * starts loading when the prefab name changes, under a child of the view context's lifetime that
 * also holds the prefab retain. When the prefab is ready, OnViewResult instantiates it under
 * ParentTransform, takes it from the pool, calls OnSetView, then OnSetPosition, then notifies
 * SubscribeOnViewReady handlers. Terminating that lifetime, through ReleaseView,
 * ReleaseViewAndRetain, a new prefab name or Dispose, drops the retain and any pending load.
 * DisposeView gives the instance back to the prefab and the pool, and Dispose resets the object so
 * it can be reused.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using Map.View.Components;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;
using AsyncPrefab = UnityEngine.AsyncPrefab;

namespace Map.View
{
    public class MapViewCellBase : IDisposable
    {
        public void Dispose()
        {
            // Subclass cleanup runs first, while View and ViewContext are still available.
            OnDispose();
            DisposeView();
            // Reset after DisposeView, because DisposeView reads this flag to choose how the
            // instance is pooled.
            ViewReleased = false;
            ViewContext = null;
        }

        public void SubscribeOnViewReady(Lifetime lifetime, Action<Transform> handler)
        {
            // Handlers run at once if the view exists, otherwise on the next load through a signal
            // bound to the load lifetime. If no load was ever started, the handler is not called.
            if (_view != null)
            {
                handler(_view);
            }
            else if (_onViewReady != null)
            {
                _onViewReady.Subscribe(lifetime, handler);
            }
        }

        public virtual void ReleaseView()
        {
            // The view stays referenced so a later DisposeView can still return it to the pool.
            ViewReleased = true;
            if (_lifeTime != null)
            {
                _lifeTime.Terminate();
            }

            if (_view != null)
            {
                ViewContext.PrefabProvider.GetPrefab(_viewPrefab).Prefab.Release(_view);
            }
        }

        public string Prefab => _prefabName;
        public Point Position { get; set; }
        public bool ViewReleased { get; private set; }
        public Lifetime Lifetime => _lifeTime?.Lifetime;

        public bool ReleaseViewAndRetain(out string viewPrefabName, out Transform view)
        {
            ViewReleased = true;
            if (_lifeTime != null)
            {
                _lifeTime.Terminate();
            }

            // Ownership passes to the caller only when the loaded view matches the current prefab
            // name. Clearing the fields keeps a later DisposeView from pooling that view.
            if (_view != null && _viewPrefab == _prefabName)
            {
                viewPrefabName = _viewPrefab;
                view = _view;
                _prefabName = null;
                _viewPrefab = null;
                _view = null;
                return true;
            }
            
            viewPrefabName = null;
            view = null;
            return false;
        }
        
        protected bool LoadView(string prefabName)
        {
            // Returns true when the name changed, even to null, which only clears the old view.
            // False means nothing was done and the existing view stays.
            if (prefabName != _prefabName)
            {
                DisposeView();
                ViewReleased = false;
                _prefabName = prefabName;

                if (_prefabName != null)
                {
                    _lifeTime = Lifetimes.Define(ViewContext.LifeTime);
                    _onViewReady = new Signal<Transform>(_lifeTime.Lifetime);
                    var prefab = ViewContext.PrefabProvider.GetPrefab(_prefabName);
                    prefab.DoNotUnload = true;
                    if (prefab.IsReady)
                    {
                        OnViewResult(prefab);
                    }
                    else
                    {
                        prefab.SubscribeOnLoaded(_lifeTime.Lifetime, OnViewResult);
                    }
                    // Paired with the release action on the load lifetime, so the hold lasts until
                    // that lifetime ends.
                    prefab.Retain(this);
                    _lifeTime.Lifetime.AddAction(() =>
                    {
                        prefab.Release(this);
                    });
                }

                return true;
            }

            return false;
        }

        private void DisposeView()
        {
            if (_lifeTime != null)
            {
                _lifeTime.Terminate();
            }
            if (_view != null)
            {
                var asyncPrefab = ViewContext.PrefabProvider.GetPrefab(_viewPrefab);
                // If ReleaseView already released the instance, it is pooled only when the prefab
                // no longer reports it as instantiated. Otherwise it is released here and then
                // pooled.
                if (ViewReleased)
                {
                    if (!asyncPrefab.Prefab.IsInstantiated(_view.gameObject))
                        ViewContext.TransformProvider.AddToPool(_view.gameObject);
                }
                else
                {
                    asyncPrefab.Prefab.Release(_view.gameObject);
                    ViewContext.TransformProvider.AddToPool(_view.gameObject);
                }
            }
            _view = null;
            _viewPrefab = null;
            _prefabName = null;
        }

        private void OnViewResult(AsyncPrefab result)
        {
            if (result.IsReady)
            {
                var instance = result.Prefab.Instantiate<Transform>(ParentTransform);
                ViewContext.TransformProvider.FromPool(instance.gameObject);
                _view = instance;
                _viewPrefab = _prefabName;
                OnSetView();

                // OnSetPosition receives the prefab asset's own local transform, not the
                // instance's.
                var transformOriginal = result.Prefab.Prefab.transform;
                OnSetPosition(transformOriginal.localPosition, transformOriginal.localRotation, transformOriginal.localScale);
                _onViewReady.Fire(instance);
            }
        }

        protected MapViewContext ViewContext { get; set; }

        protected virtual Transform ParentTransform => ViewContext.TransformProvider.CellTransform;

        public virtual Transform View => _view;

        protected virtual void OnDispose() { }

        protected virtual void OnSetView() { }

        protected virtual void OnSetPosition(Vector3 localPosition, Quaternion localRotation, Vector3 localScale) 
        {
            // Places the view at the world position of Position, combined through YFrom with the
            // view's current local position.
            _view.localPosition = ((Vector3)ViewContext.Converter.MapToWorld(Position)).YFrom(_view.localPosition);
        }

        [Conditional("UNITY_EDITOR")]
        private void SetName()
        {
            // Editor-only. Prefixes the object name with Position and " :: ", replacing any
            // earlier prefix, and removes "(Clone)", so "Tree(Clone)" becomes "<position> ::
            // Tree".
            string pattern = " :: ";
            int index = _view.gameObject.name.IndexOf(pattern);
            if (index == -1)
            {
                _view.gameObject.name = Position + pattern + _view.gameObject.name;
            }
            else
            {
                _view.gameObject.name = Position + pattern + _view.gameObject.name.Substring(index + pattern.Length);
            }
            _view.gameObject.name = _view.gameObject.name.Replace("(Clone)", string.Empty);
        }

        private string _viewPrefab;
        private Transform _view;
        private string _prefabName;
        [CanBeNull]
        private LifetimeDefinition _lifeTime;
        private Signal<Transform> _onViewReady;
    }
}
