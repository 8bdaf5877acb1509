/*
 * Base class for map view controllers. PreinitializeController must run first: it stores the view
 * context, registers Dispose on the context lifetime, and calls Preinitialize.
 * InitializeController then calls Initialize. Every protected accessor reads through the stored
 * context, so none of them can be used before preinitialization. Dispose runs OnDispose at most
 * once.
 */
using System;
using Map.Managers;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Utils;

namespace Map.View
{
    public class MapViewController : IDisposable
    {
        private bool _disposed;
        private bool _disposeState;
        private MapViewContext _viewContext;

        public MapViewController()
        {
        }

        internal void InitializeController(MapViewContext context)
        {
            // Relies on the context already stored by PreinitializeController.
            Initialize();
        }

        internal void PreinitializeController(MapViewContext context)
        {
            _viewContext = context;
            // The controller is disposed automatically when the view context's lifetime ends.
            _viewContext.LifeTime.AddAction(Dispose);
            Preinitialize();
        }
        
        protected virtual void Initialize() { }
        protected virtual void Preinitialize() { }
        protected virtual void OnDispose() { }

        protected T Get<T>() where T : MapViewController
        {
            return ViewContext.Get<T>();
        }

        protected void SubscirbeOnContextLoaded(Lifetime lifetime, Action listener)
        {
            ViewContext.SubscribeOnContextLoaded(lifetime, listener);
        }
        
        protected MapKingdomManager KingdomManager => _viewContext.ViewKingdomManager;
        protected ILogger Logger => _viewContext.Context.Logger;
        protected Converters.MapConverter Converter => _viewContext.Context.Converter;
        protected Lifetime LifeTime => _viewContext.LifeTime;
        protected MapViewPrefab View => _viewContext.View;
        protected MapContext Context => _viewContext.Context;
        protected MapViewContext ViewContext => _viewContext;
        protected GameContextProvider GameContextProvider => Context.GameProvider;
        
        public void Dispose()
        {
            if (_disposed == false)
            {
                // _disposeState guards against OnDispose re-entering Dispose. If OnDispose throws,
                // _disposeState stays true, so a later Dispose call skips OnDispose and only marks
                // the controller disposed.
                if (_disposeState == false)
                {
                    _disposeState = true;
                    OnDispose();
                }

                _disposeState = false;
                _disposed = true;    
            }
        }
    }
}
