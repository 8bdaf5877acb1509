/*
 * Loads and unloads the kingdom map view and exposes its camera state to the rest of the game. The
 * first Load instantiates the map prefab. Each kingdom switch disposes the old view context
 * through the mediator and builds a new one on the same prefab, then places the camera and fires
 * the load signal. Each new context's move, zoom and click events are re-emitted through signals
 * bound to the map context's lifetime, so outside subscribers keep them across switches. Position,
 * Camera, DistanceToUser and similar queries return sentinel values while nothing is loaded.
 */
using System;
using Flibustiers.Client.Assets.System.Scripts.Components;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;
using Map;
using Map.Converters;
using Map.Managers;
using Map.Objects;
using Map.Utils;
using Map.View.Controllers;
using Map.Providers;

namespace Map.View
{
  public class MapViewManager : IDisposable
  {
    public MapConverter Converter { get { return _context.Converter; } }
    public MapTransformProvider TransformProvider { get { return _transformProvider; } }
    public MapPrefabPathProvider PrefabPathProvider { get { return _prefabPathProvider; } }
    public MapEffectsPrefabPathProvider EffectsPrefabPathProvider { get { return _effectsPrefabPathProvider; } }
    public MapSnowGridProvider SnowGridProvider { get { return _snowGridProvider; } }
    public MapRayGridProvider RayGridProvider { get { return _rayGridProvider; } }
    public MapWindGridProvider WindGridProvider { get { return _windGridProvider; } }
    public MapTornadoGridProvider TornadoGridProvider { get { return _tornadoGridProvider; } }

    public int KingdomId { get { return _kingdomId; } }

    public ILogger Logger { get { return _context.Logger; } }

    private readonly MapContext _context;
    public MapContext Context { get { return _context; } }

    public bool Loaded { get; private set; }

    /// <summary>
    /// Holds the instantiated map prefab as Target, together with the current view context.
    /// </summary>
    private readonly MapViewMediator _mediator;

    private readonly string _prefabPath;
    private readonly string _uiPrefabPath;

    private readonly MapTransformProvider _transformProvider;
    private readonly MapPrefabPathProvider _prefabPathProvider;
    private readonly MapEffectsPrefabPathProvider _effectsPrefabPathProvider;
    /// <summary>
    /// The grid providers are built once here and refreshed through ReloadGridProviders.
    /// </summary>
    private readonly MapSnowGridProvider _snowGridProvider;
    private readonly MapRayGridProvider _rayGridProvider;
    private readonly MapWindGridProvider _windGridProvider;
    private readonly MapTornadoGridProvider _tornadoGridProvider;

    private readonly Signal _onLoad;
    private readonly Signal<Vector3> _onStartMove;
    private readonly Signal<Vector3> _onStopMove;
    private readonly Signal<Vector3> _onMove;
    private readonly Signal<Vector3> _onZoom;
    private readonly Signal<Vector3> _onClick;

    /// <summary>
    /// Id of the kingdom being shown; it is -1 after Unload.
    /// </summary>
    private int _kingdomId;

    private ResourceManager _resourceManager;
    public ResourceManager Resources
    {
      get { return _context.GameProvider.ResourceManager; }
    }

    public MapViewManager(MapManager mapManager, MapContext context)
    {
      _context = context;
      _mediator = new MapViewMediator(context, this);
      _prefabPath = _context.GameProvider.MapPrefabPath;
      _uiPrefabPath = _context.GameProvider.MapUIPrefabPath;
      _transformProvider = new MapTransformProvider(context.GameProvider);
      _prefabPathProvider = new MapPrefabPathProvider(context.GameProvider);
      _effectsPrefabPathProvider = new MapEffectsPrefabPathProvider(context.GameProvider);
      _snowGridProvider = new MapSnowGridProvider(context.GameProvider);
      _rayGridProvider = new MapRayGridProvider(context.GameProvider);
      _windGridProvider = new MapWindGridProvider(context.GameProvider);
      _tornadoGridProvider = new MapTornadoGridProvider(context.GameProvider);

      // These signals live as long as the map context, not a single view context, so subscriptions
      // survive kingdom switches.
      _onLoad = new Signal(context.Lifetime);
      _onStartMove = new Signal<Vector3>(context.Lifetime);
      _onStopMove = new Signal<Vector3>(context.Lifetime);
      _onMove = new Signal<Vector3>(context.Lifetime);
      _onZoom = new Signal<Vector3>(context.Lifetime);
      _onClick = new Signal<Vector3>(context.Lifetime);
    }

    public void ReloadGridProviders()
    {
      _snowGridProvider.Reload();
      _rayGridProvider.Reload();
      _windGridProvider.Reload();
      _tornadoGridProvider.Reload();
    }

    public void SubscribeOnLoad(Lifetime lifetime, Action listener)
    {
      _onLoad.Subscribe(lifetime, listener);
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

    /// <summary>
    /// Loads the player's own kingdom.
    /// </summary>
    public void Load()
    {
      Load((int)_context.User.KingdomId);
    }

    /// <summary>
    /// Keeps the current kingdom and only changes the cell looked at; if that kingdom is already
    /// shown, this just moves the camera.
    /// </summary>
    public void Load(Point location)
    {
      Load(Context.CurrentKingdomId, location);
    }

    public void Load(int kingdomId)
    {
      Load(kingdomId, null);
    }

    /// <summary>
    /// Example: with kingdom 3 loaded, Load(3, cell) only moves to the cell, Load(3, null) does
    /// nothing, and Load(4, null) rebuilds the view for kingdom 4.
    /// </summary>
    public void Load(int kingdomId, Point? cell)
    {
      if (!Loaded || _kingdomId != kingdomId)
      {
        // Switches the game into the Kingdom state before building the map if another state is
        // current.
        if (_context.GameProvider.StateProvider.CurrentState != GameState.Kingdom)
        {
          _context.GameProvider.StateProvider.SwitchState(GameState.Kingdom);
        }

        // A reload keeps the instantiated prefab and only disposes the old view context. The first
        // load instantiates the prefab under the root transform.
        if (Loaded)
        {
          _mediator.UnMediate();
        }
        else
        {
          _mediator.Target = Resources.GetPrefab(_prefabPath).Instantiate<MapViewPrefab>(_transformProvider.RootTransform);
        }

        // Both ids are set before StartLook, which reads ViewKingdomManager, and that property
        // looks up the kingdom by KingdomId.
        _context.CurrentKingdomId = kingdomId;
        _kingdomId = kingdomId;

        // Mediate creates the new view context, so subscribing to it has to follow.
        _mediator.Mediate();
        SubscribeMediator();

        LoadUI();

        // Without a cell, StartLook chooses between the player's location and the map center.
        if(cell.HasValue)
        {
          _mediator.StartLook(cell.Value);
        }
        else
        {
          _mediator.StartLook();
        }

        // Loaded is set before the event, so listeners that query Position, Camera or IsMoving
        // here get the freshly loaded map.
        Loaded = true;

        _onLoad.Fire();
      }
      else if(cell.HasValue)
      {
        MoveTo(cell.Value);
      }
    }

    /// <summary>
    /// Tears down in order: the view context first, then the prefab reference and the prefab
    /// resource, then a resource collection. It does nothing when no map is loaded.
    /// </summary>
    public void Unload()
    {
      if (Loaded)
      {
        UnloadUI(); 
        _mediator.UnMediate();
        _kingdomId = -1;
        _context.CurrentKingdomId = 0;
        _mediator.Target = null;
        Resources.GetPrefab(_prefabPath).Dispose();
        Resources.Collect();
        Loaded = false;
      }
    }

    public MapKingdomManager ViewKingdomManager
    {
      get { return Context.GetKingdom((KingdomId)KingdomId); }
    }

    public void MoveToUser()
    {
      _mediator.MoveTo(_context.User.Location);
    }

    public void MoveToUserImmediately()
    {
      _mediator.MoveToImmediately(_context.User.Location);
    }

    public void MoveTo(Point cell)
    {
      _mediator.MoveTo(cell);
    }

    public void MoveToImmediately(Point cell)
    {
      _mediator.MoveToImmediately(cell);
    }

    /// <summary>
    /// NaN marks the not-loaded case, so callers can test for it with float.IsNaN.
    /// </summary>
    public float DistanceToUser
    {
      get
      {
        if(Loaded)
        {
          return _mediator.DistanceToUser;
        }

        return float.NaN;
      }
    }

    /// <summary>
    /// Converts the camera's view center to a map cell, or returns (-1, -1) when nothing is loaded.
    /// </summary>
    public Point Position
    {
      get
      {
        if (Loaded)
        {
          var worldPosition = _mediator.Target.CameraCenterView;
          return Converter.WorldToMap(worldPosition);
        }

        return new Point(-1, -1);
      }
    }

    public Vector3 WorldPosition
    {
      get
      {
        if(Loaded)
        {
          return _mediator.WorldPosition;
        }
        return new Vector3(float.NaN, float.NaN, float.NaN);
      }
    }

    /// <summary>
    /// Null until a view context has been mediated, and null again once that context's lifetime
    /// ends.
    /// </summary>
    public MapViewZoom Zoom
    {
      get { return _mediator.Zoom; }
    }

    public bool IsMoving
    {
      get { return Loaded && _mediator.Target.IsMoving; }
    }

    public KingdomLocation SelectedCell
    {
      get;
      set;
    }

    public Camera Camera
    {
      get
      {
        if (Loaded)
        {
          return _mediator.Target.Camera;
        }
        return null;
      }
    }

    public Transform CameraTarget
    {
      get
      {
        if (Loaded)
        {
          return _mediator.Target.CameraTargetTransform;
        }
        return null;
      }
    }

    public MapViewContext ViewContext
    {
      get { return _mediator.Context; }
    }

    public void Dispose()
    {
      Unload();
    }

    /// <summary>
    /// Forwards the current view context's events into the manager's long-lived signals. It runs
    /// after every Mediate because each load creates a new context.
    /// </summary>
    private void SubscribeMediator()
    {
      _mediator.Context.SubscribeOnStartMove(_context.Lifetime, x => _onStartMove.Fire(x));
      _mediator.Context.SubscribeOnStopMove(_context.Lifetime, x => _onStopMove.Fire(x));
      _mediator.Context.SubscribeOnMove(_context.Lifetime, x => _onMove.Fire(x));
      _mediator.Context.SubscribeOnZoom(_context.Lifetime, x => _onZoom.Fire(x));
      _mediator.Context.SubscribeOnClick(_context.Lifetime, x => _onClick.Fire(x));
    }

    private void LoadUI()
    {

    }

    private void UnloadUI()
    {

    }
  }
}
