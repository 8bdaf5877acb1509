/*
 * Owns one copy of a template placed under a parent, keeping local placement because
 * worldPositionStays is false. Release destroys the copy once, and does so immediately outside
 * play mode.
 */
using System;
using Utils;
using UnityEngine;

namespace UnityEngine
{
  public class PrefabInstance
  {
    private GameObject _instance;

    public PrefabInstance(GameObject prefab, Transform transform)
    {
      _instance = Object.Instantiate(prefab, transform, false);
    }

    public GameObject Instance
    { get { return _instance; } }

    public void Release()
    {
      if (_instance != null)
      {
        if (!Application.isPlaying)
          Object.DestroyImmediate(_instance);
        else
          Object.Destroy(_instance);

        _instance = null;
      }
    }
  }
}
