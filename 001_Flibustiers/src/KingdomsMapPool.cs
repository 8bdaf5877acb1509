/*
 * Recycles map tile instances. Add deactivates a tile and stacks it. Get pops the most recently
 * added tile, or instantiates a fresh copy of the tile prefab when the stack is empty. The
 * constructor creates an empty "Pool" child under the given parent, and Dispose destroys every
 * stacked tile and that child.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KingdomsMapPool : IDisposable
{
    private Transform _parentTransform;
    private Transform _poolTransform;
    
    private KingdomsMapTilePrefab _mapTile;
    private Stack<KingdomsMapTilePrefab> _pooledObjects;
    
    public KingdomsMapPool(Transform parent, KingdomsMapTilePrefab mapTile)
    {
        _parentTransform = parent;
        _mapTile = mapTile;
        _pooledObjects = new Stack<KingdomsMapTilePrefab>();
        InitPool();
    }

    void InitPool()
    {
        GameObject poolGameObject = new GameObject("Pool");
        _poolTransform = poolGameObject.transform;
        _poolTransform.SetParent(_parentTransform);
        _poolTransform.localPosition = Vector3.zero;
        _poolTransform.localScale = Vector3.one;
    }

    public void Add(KingdomsMapTilePrefab obj)
    {
        // Null tiles are ignored, so they never come back from Get.
        if(obj == null) return;
        obj.gameObject.SetActive(false);
        _pooledObjects.Push(obj);
    }

    public KingdomsMapTilePrefab Get()
    {
        if (_pooledObjects.Count > 0)
        {
            // Popped tiles stay inactive and keep their old parent and position; callers must
            // reposition, init and activate them, as AddNewTile does.
            return _pooledObjects.Pop();
        }

        return GameObject.Instantiate(_mapTile);
    }

    void ClearPool()
    {
        // Only stacked tiles are destroyed; tiles handed out by Get are not tracked here.
        foreach (KingdomsMapTilePrefab mapTile in _pooledObjects)
        {
            GameObject.Destroy(mapTile.gameObject);
        }
        _pooledObjects.Clear();

        if (_poolTransform != null)
        {
            GameObject.Destroy(_poolTransform.gameObject);
        }
    }

    public void Dispose()
    {
        ClearPool();
    }
}
