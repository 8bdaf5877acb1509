/*
 * Owns one loaded map view. It holds the controllers from the game's factory, its own lifetime, a
 * prefab provider that tracks what is loaded through it, and signals that re-emit the view
 * prefab's move, zoom and click events. The constructor only registers the controllers. Initialize
 * readies the prefab provider, runs every controller's preinitialize step before any initialize
 * step, and hooks the prefab's events. PostInitialize marks the context loaded and fires the
 * loaded signal. Most properties pass through to the view manager.
 */
using System;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;
using Map;
using Map.Converters;
using Map.Providers;

namespace Map.View
{
  public class MapViewContext : IDisposable, IEnumerable<MapViewController>
  {
    private readonly MapViewManager _viewManager;
    private readonly MapViewPrefab _view;
    private readonly LifetimeDefinition _lifetime;

    private readonly IContainer<MapViewController> _container;

    private readonly MapBackgroundConverter _backgroundConverter;

    private readonly Signal<Vector3> _onStartMove;
    private readonly Signal<Vector3> _onStopMove;
    private readonly Signal<Vector3> _onMove;
    private readonly Signal<Vector3> _onZoom;
    private readonly Signal<Vector3> _onClick;
    private readonly Signal _onLoaded;


    private MapViewPrefabProvider _prefabProvider;

    private bool _loaded;

    public MapViewContext(Lifetime lifetime, GameContextProvider gameProvider, MapViewManager viewManager, MapViewPrefab view)
    {
      _viewManager = viewManager;
      _view = view;

      // When the lifetime handed in ends, the registered action also disposes this context.
      _lifetime = Lifetimes.Define(lifetime, "mapViewContext");
      _lifetime.Lifetime.AddAction(() => Dispose());

      _backgroundConverter = new MapBackgroundConverter();
      _prefabProvider = new MapViewPrefabProvider();
      _container = new Container<MapViewController>();

      // The signals must be created after _lifetime, because LifeTime reads from it.
      _onStartMove = new Signal<Vector3>(LifeTime);
      _onStopMove = new Signal<Vector3>(LifeTime);
      _onZoom = new Signal<Vector3>(LifeTime);
      _onMove = new Signal<Vector3>(LifeTime);
      _onClick = new Signal<Vector3>(LifeTime);
      _onLoaded = new Signal(LifeTime);

      // Controllers are only registered here; none of them is set up until Initialize.
      foreach(MapViewController item in gameProvider.ControllersFactory)
      {
        Register(item);
      }
    }

    public void SubscribeOnContextLoaded(Lifetime lifetime, Action listener)
    {
      _onLoaded.Subscribe(lifetime, listener);
    }

    public void SubscribeOnStartMove(Lifetime lifetime, Action<Vector3> listener)
    {
      _onStartMove.Subscribe(lifetime, listener);
    }

    public void SubscribeOnStopMove(Lifetime lifetime, Action<Vector3> listener)
    {
      _onStopMove.Subscribe(lifetime, listener);
    }

    public void SubscribeOnMove(Lifetime lifetime, Action<Vector3> listener)
    {
      _onMove.Subscribe(lifetime, listener);
    }

    public void SubscribeOnZoom(Lifetime lifetime, Action<Vector3> listener)
    {
      _onZoom.Subscribe(lifetime, listener);
    }

    public void SubscribeOnClick(Lifetime lifetime, Action<Vector3> listener)
    {
      _onClick.Subscribe(lifetime, listener);
    }

    public void Initialize()
    {
      // The game's provider is set before any controller runs, so PrefabProvider can serve them
      // from their first step.
      _prefabProvider.Initialize(Context.GameProvider.PrefabProvider);
      
      // Two separate loops mean every controller's preinitialize call finishes before any
      // controller's initialize call.
      foreach(MapViewController item in _container)
      {
        item.PreinitializeController(this);
      }

      foreach (MapViewController item in _container)
      {
        item.InitializeController(this);
      }

      // Forwarding is hooked last and is bound to this context's lifetime.
      View.SubscribeOnStartMove(LifeTime, (x) => _onStartMove.Fire(x));
      View.SubscribeOnStopMove(LifeTime, (x) => _onStopMove.Fire(x));
      View.SubscribeOnMove(LifeTime, (x) => _onMove.Fire(x));
      View.SubscribeOnZoom(LifeTime, (x) => _onZoom.Fire(x));
      View.SubscribeOnClick(LifeTime, (x) => _onClick.Fire(x));
    }

    /// <summary>
    /// The mediator calls this after placing the camera and requesting the first area; until then
    /// Loaded stays false.
    /// </summary>
    public void PostInitialize()
    {
      _loaded = true;
      _onLoaded.Fire();
    }

    /// <summary>
    /// Looks up a registered controller by its type through the container.
    /// </summary>
    public T Get<T>() where T : MapViewController
    {
      return _container.Get<T>();
    }

    public MapViewController Get(Type type)
    {
      return _container.Get(type);
    }

    public bool Loaded
    {
      get { return _loaded; }
    }

    public MapBackgroundConverter BackgroundConverter
    {
      get { return _backgroundConverter; }
    }

    public MapViewPrefab View
    {
      get { return _view; }
    }

    public MapViewManager ViewManager
    {
      get { return _viewManager; }
    }

    public MapContext Context
    {
      get { return _viewManager.Context; }
    }

    public Lifetime LifeTime
    {
      get { return _lifetime.Lifetime; }
    }
    public ResourceManager Resources
    {
      get { return _viewManager.Resources; }
    }

    public MapTransformProvider TransformProvider
    {
      get { return _viewManager.TransformProvider; }
    }

    public MapPrefabPathProvider PrefabPathProvider
    {
      get { return _viewManager.PrefabPathProvider; }
    }

    public MapEffectsPrefabPathProvider EffectsPrefabPathProvider
    {
      get { return _viewManager.EffectsPrefabPathProvider; }
    }

    public MapConverter Converter
    {
      get { return _viewManager.Converter; }
    }

    public Managers.MapKingdomManager ViewKingdomManager
    {
      get { return _viewManager.ViewKingdomManager; }
    }

    public IPrefabProvider PrefabProvider
    {
      get { return _prefabProvider; }
    }

    public global::Utils.AsyncImage.IResourcePathProvider ResourcePathProvider
    {
      get { return Context.GameProvider.ResourcePathProvider; }
    }

    /// <summary>
    /// Ends the lifetime first, then force-unloads every prefab obtained through PrefabProvider.
    /// </summary>
    public void Dispose()
    {
      _lifetime.Dispose();

      _prefabProvider.Dispose();
    }

    /// <summary>
    /// Returns the controller it was given, so registration can be chained.
    /// </summary>
    public T Register<T>(T controller) where T : MapViewController
    {
      _container.Map(controller);
      return controller;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public IEnumerator<MapViewController> GetEnumerator()
    {
      return _container.GetEnumerator();
    }
  }
}
