/*
 * Locates assets inside loaded bundles through BundleManager. The static GetOrLoad tries each file
 * extension known for the requested type. An AssetRef instance stores one serialized path string,
 * splits it into asset and bundle names, and keeps the loaded object for later calls. Bundles must
 * already be loaded, since every lookup goes through BundleManager.LoadAssetFromBundle.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
namespace AssetRefUtil
{
     [Serializable]
public struct AssetRef : ISerializationCallbackReceiver
{
    [SerializeField] private string _assetPath;
    /// <summary>
    /// Not marked for serialization, so the cached object is never saved and is filled only by the
    /// first GetOrLoad call.
    /// </summary>
    private Object _asset;
    
    public string Path { get { return _assetPath; } }
    public bool Empty { get { return string.IsNullOrEmpty(_assetPath); } }
    public bool Loaded { get { return _asset != null; } }
    

    public static T GetOrLoad<T>(string bundle, string path, bool nullError = true) where T : Object
    {
        try
        {
            // Tries suffixes in table order and returns the first hit; for Texture2D, path "logo"
            // tries "logo.png" then "logo.jpg".
            foreach (var value in Extension<T>.Values)
            {
                var asset = BundleManager.LoadAssetFromBundle<T>(bundle, path + value);
                if (asset != null)
                    return asset;
            }

            if (nullError)
                Debug.LogError("[BundleManager] - Load Asset " + path + " from " + bundle + " failed!\n");

            return null;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            Debug.LogError("[AssetRef] - LoadAsset Failed: " + path);
        }

        return null;
    }

    public T GetOrLoad<T>() where T : Object
    {
        if (_asset == null)
            LoadAsset<T>();

        return (T) _asset;
    }
    
    private void LoadAsset<T>() where T : Object
    {
        if (_asset != null)
            return;

        // The path is read as asset name, '@', bundle name, '#': for "ui/icon.png@menu#x" the
        // asset is "ui/icon.png" and the bundle is "menu". A missing marker makes Substring throw,
        // which the catch below logs, leaving _asset null.
        var idxBegin = _assetPath.IndexOf('#');
        var idxEnd = _assetPath.IndexOf('@');

        try
        {
            _asset = BundleManager.LoadAssetFromBundle<T>(_assetPath.Substring(idxEnd + 1, idxBegin - idxEnd - 1), _assetPath.Substring(0, idxEnd));
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            Debug.LogError("[AssetRef] - LoadAsset Failed: " + _assetPath);
        }
    }

    void ISerializationCallbackReceiver.OnBeforeSerialize()
    {
    }

    void ISerializationCallbackReceiver.OnAfterDeserialize()
    {
    }
    
    private static class Extension<T>
    {
        private static readonly string[] _values;
        public static string[] Values => _values;

        /// <summary>
        /// A static constructor runs once per closed type, so each T gets its table built only
        /// once; GameObject and Component types share the prefab suffix.
        /// </summary>
        static Extension()
        {
            if (typeof(T) == typeof(Texture2D))
                _values = new[]
                {
                    ".png",
                    ".jpg"
                };
            else if (typeof(T) == typeof(Sprite))
                _values = new[]
                {
                    ".png",
                    ".jpg"
                };
            else if (typeof(T) == typeof(TextAsset))
                _values = new[]
                {
                    ".bytes",
                    ".xml",
                    ".txt"
                };
            else if (typeof(T) == typeof(GameObject))
                _values = new[]
                {
                    ".prefab"
                };
            else if (typeof(Component).IsAssignableFrom(typeof(T)))
                _values = new[]
                {
                    ".prefab"
                };
            else if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
                _values = new[]
                {
                    ".asset"
                };
        }
    }
}
}
