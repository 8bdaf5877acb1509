using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Map.View.Components {
  /// <summary>
  /// A serialized reference to an asset under a Resources folder, by path; the asset is loaded on
  /// first use. Derive a concrete [Serializable] class per asset type so Unity can store it.
  /// </summary>
  [Serializable]
  public abstract class ResourceReference<T> where T : Object {
    [SerializeField]
    private string _path;

    private T _asset;

    public T Asset {
      get {
        if ( _asset == null && !string.IsNullOrEmpty( _path ) ) {
          _asset = Resources.Load<T>( _path );
        }

        return _asset;
      }
    }
  }
}
