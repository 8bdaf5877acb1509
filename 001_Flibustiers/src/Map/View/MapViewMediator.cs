/*
 * Connects the map prefab instance (Target) with a view context for the current kingdom. Mediate
 * sizes the prefab's grid, builds and initializes a new context and zoom helper, and ties camera
 * touch updates to the GUI. StartLook then places the camera, asks the request controller for the
 * visible area and marks the context loaded. UnMediate disposes the context so the next Mediate
 * can build a fresh one.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine.SceneManagement;
using UnityEngine;
using Utils;
using Map;
using Map.View.Controllers;
using Map.Converters;
using Map.Objects;
using Map.Utils;

namespace Map.View
{
  public class MapViewMediator : IDisposable
  {
    private readonly MapContext _context;

    private readonly MapViewManager _viewManager;
    
    private MapViewContext _viewContext;

    public MapViewMediator(MapContext context, MapViewManager viewManager)
    {
      _context = context;
      _viewManager = viewManager;
    }

    public MapViewContext Context
    {
      get { return _viewContext; }
    }

    /// <summary>
    /// Does nothing while no prefab is attached.
    /// </summary>
    public void MoveTo(Point cell)
    {
      if (Target != null)
      {
        DVector3 cellWorldPosition = _context.Converter.MapToWorld(cell);
        Target.MoveTo(cellWorldPosition);
      }
    }

    public void MoveToImmediately(Point cell)
    {
      if(Target != null)
      {
        DVector3 cellWorldPosition = _context.Converter.MapToWorld(cell);
        Target.MoveToImmediately(cellWorldPosition);
      }
    }

    public void Mediate()
    {
      var gameProvider = _context.GameProvider;
      // The cell size is set before the context and its controllers are created.
      Target.SetCellSize(gameProvider.MapSize, gameProvider.MapCellSize);
      _viewContext = new MapViewContext(_context.Lifetime, gameProvider, _viewManager, Target);
      Zoom = new MapViewZoom(Target);
      // Clears Zoom when the context's lifetime ends, so Zoom reads null after UnMediate.
      _viewContext.LifeTime.AddAction(() => Zoom = null);

      _viewContext.Initialize();

      // The touch camera's delegate returns true only while the GUI provider reports no active
      // controller.
      Target.TouchCamera.NeedUpdate = () => !_context.GameProvider.GuiProvider.HasActiveController;
    }

    public float DistanceToUser
    {
      // Needs a MapViewLookController registered in the context.
      get { return _viewContext.Get<MapViewLookController>().DistanceToUser; }
    }

    public void StartLook()
    {
      if (_viewManager.ViewKingdomManager.IsPlayerKingdom)
      {
        KingdomLocation location = _context.User.Location;
        DVector3 userWorldPosition = _context.Converter.MapToWorld(new Point(location.X, location.Y));
        Target.MoveToImmediately(userWorldPosition);
        RequestArea();
      }
      else
      {
        // Other kingdoms open on the center cell. Example: a 1000 by 800 map gives cell (500,
        // 400), and integer division rounds odd sizes down.
        MapSize mapSize = _context.GameProvider.MapSize;
        DVector3 mapCenter= _context.Converter.MapToWorld(new Point(mapSize.Width / 2, mapSize.Height / 2));
        Target.MoveToImmediately(mapCenter);
        RequestArea();
      }

      // PostInitialize comes after the first area request, so loaded listeners run with the camera
      // already placed.
      _viewContext.PostInitialize();
    }

    public void StartLook(Point cell)
    {
      DVector3 worldPosition = _context.Converter.MapToWorld(cell);
      Target.MoveToImmediately(worldPosition);
      RequestArea();
      _viewContext.PostInitialize();
    }

    private void RequestArea()
    {
      _viewContext.Get<MapViewRequestController>().RequestArea();
    }

    public void UnMediate()
    {
      // Calling this again when no context exists does nothing.
      if(_viewContext != null)
      {
        _viewContext.Dispose();
        _viewContext = null;
      }
    }

    public MapViewPrefab Target
    {
      get;
      set;
    }

    public MapViewZoom Zoom
    {
      get;
      private set;
    }

    public Vector3 WorldPosition
    {
      get { return Target.CameraPosition; }
    }

    public void Dispose()
    {
      UnMediate();
    }
  }
}
