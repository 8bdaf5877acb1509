/*
 * Read-only view of the prefab's zoom limits and current zoom.
 */
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;
using Map;

namespace Map.View
{
  public class MapViewZoom
  {
    private readonly MapViewPrefab _target;

    public MapViewZoom(MapViewPrefab target)
    {
      _target = target;
    }

    public float Min
    {
      get { return _target.MinZoom; }
    }

    public float Max
    {
      get { return _target.MaxZoom; }
    }

    public float Current
    {
      get { return _target.Zoom; }
    }

    /// <summary>
    /// Example: min 10, max 50 and current 20 give 0.25; values outside the range clamp to 0 or 1.
    /// </summary>
    public float Normalized
    {
      get { return Mathf.Clamp01((Current - Min) / (Max - Min)); }
    }
  }
}
