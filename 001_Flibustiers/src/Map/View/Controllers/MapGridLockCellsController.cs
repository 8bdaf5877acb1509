/*
 * Holds the kingdom map's grid of locked cells, which is loaded once asynchronously, and lets
 * other view code query it and change single cells. Preinitialize creates the signals, and
 * Initialize then starts the load. When the grid arrives, it is stored and the loaded signal
 * fires. SetLock writes one cell and notifies the add or remove listeners and then the change
 * listeners. GetArea collects the locked cells inside a viewport.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Map.Utils;
using Map.Objects;
using Map;

namespace Map.View.Controllers
{
  public class MapGridLockCellsController : MapViewController
  {
    private BitArea _lockCells;

    /// <summary>
    /// These signals are created in Preinitialize rather than Initialize, so they already exist
    /// when the grid request starts.
    /// </summary>
    private Signal _onLoaded;
    private Signal<Point> _onChange;
    private Signal<Point> _onAdd;
    private Signal<Point> _onRemove;

    protected override void Preinitialize()
    { 
      _onLoaded = new Signal(LifeTime);
      _onChange = new Signal<Point>(LifeTime);
      _onAdd = new Signal<Point>(LifeTime);
      _onRemove = new Signal<Point>(LifeTime);
    }

    protected override void Initialize()
    {
      GameContextProvider.LockCellProvider.GetGridAsync(LifeTime, result =>
      {
        _lockCells = result;
        _onLoaded.Fire();
      });
    }

    public void SubscribeOnChange(Lifetime lifetime, Action<Point> listener)
    {
      _onChange.Subscribe(lifetime, listener);
    }

    public void SubscribeOnAdd(Lifetime lifetime, Action<Point> listener)
    {
      _onAdd.Subscribe(lifetime, listener);
    }

    public void SubscribeOnRemove(Lifetime lifetime, Action<Point> listener)
    {
      _onRemove.Subscribe(lifetime, listener);
    }

    public void SubscribeOnLoaded(Lifetime lifetime, Action listener)
    {
      // A listener that arrives after the grid has loaded is called at once, because the loaded
      // signal has already fired and would not fire again.
      if(_lockCells != null)
      {
        listener();
      }
      else
      {
        _onLoaded.Subscribe(lifetime, listener);
      }
    }

    public BitArea Data
    {
      get { return _lockCells; }
    }

    public bool Loaded
    {
      get { return _lockCells != null; }
    }

    public bool IsLocked(int x, int y)
    {
      return _lockCells[x, y];
    }

    public bool IsLocked(Point point)
    {
      return _lockCells[point.x, point.y];
    }

    public void SetLock(Point point, bool value)
    {
      bool oldValue = _lockCells[point.x, point.y];

      // Writing the value a cell already has fires nothing. A real change fires add (for true) or
      // remove (for false) first, then change.
      if (value != oldValue)
      {
        _lockCells[point.x, point.y] = value;

        if (value)
        {
          _onAdd.Fire(point);
        }
        else
        {
          _onRemove.Fire(point);
        }

        _onChange.Fire(point);
      }
    }

    public void Lock(Point point)
    {
      SetLock(point, true);
    }

    public void UnLock(Point point)
    {
      SetLock(point, false);
    }

    /// <summary>
    /// An existing list is appended to without being cleared, and null makes a new list. Example:
    /// viewport X 10, Y 5, width 2, height 3 checks x 10 to 11 against y 5 to 7, which is six
    /// cells, scanned column by column.
    /// </summary>
    public List<Point> GetArea(MapViewport viewport, List<Point> result)
    {
      if(result == null)
      {
        result = new List<Point>();
      }

      for (int i = 0; i < viewport.Width; i++)
      {
        for (int j = 0; j < viewport.Height; j++)
        {
          int viewX = i + viewport.X;
          int viewY = j + viewport.Y;
          if (IsLocked(viewX, viewY)) 
          {
            result.Add(new Point(viewX, viewY));
          }
        }
      }

      return result;
    }
  }
}
