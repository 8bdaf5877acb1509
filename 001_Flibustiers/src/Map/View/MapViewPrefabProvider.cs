/*
 * Wraps the game's prefab provider for one view context and remembers every prefab handed out, so
 * Dispose can force-unload them all together.
 */
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;
using Utils;
using Utils.AsyncImage;

namespace Map.View
{
  public class MapViewPrefabProvider : IPrefabProvider
  {
    private HashSet<AsyncPrefab> _prefabs;
    private IPrefabProvider _provider;
    
    public MapViewPrefabProvider()
    {
      _prefabs = new HashSet<AsyncPrefab>();
    }

    public void Initialize(IPrefabProvider provider)
    {
      // Clears the record without unloading anything in it. GetPrefab needs this call first,
      // because it delegates to the provider set here.
      _provider = provider;
      _prefabs.Clear();
    }

    public void Dispose()
    {
      if(_prefabs != null)
      {
        foreach (var item in _prefabs)
        {
          item.ForceUnload();
        }

        _prefabs.Clear();
        _prefabs = null;
      }

      _provider = null;
    }

    public AsyncPrefab GetPrefab(string prefabName)
    {
      AsyncPrefab prefab = _provider.GetPrefab(prefabName);
      // The set ignores a prefab that is already recorded, so each one is unloaded once.
      _prefabs.Add(prefab);
      return prefab;
    }
  }
}
