// Stands in for the Unity engine: WWW, WWWForm, asset bundles and the bundle cache. Files and loopback URLs are read;
// no other host is reached. Bundles are missing here: a bundle is a blank stand-in whose assets come the way
// Resources builds them (prefabs from prefabs.txt keyed by the asset's name, blank placeholders for art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

        public Dictionary<string, string> headers { get; } = new Dictionary<string, string>();

        public void AddField(string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        /// <summary>
        /// Binary data goes in here as a Base64 text field inside the URL-encoded body, and the
        /// file name and MIME type are ignored; Unity's WWWForm sends binary fields as
        /// multipart/form-data parts.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents) { AddField(fieldName, Convert.ToBase64String(contents)); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType = null) { AddBinaryData(fieldName, contents); }

        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in _fields)
                {
                    if (sb.Length > 0)
                        sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<byte[]> _task;
        byte[] _bytes;
        string _error;
        AssetBundle _bundle;
        bool _done;

        public WWW(string url) : this(url, (byte[])null) { }

        public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        /// <summary>
        /// The headers argument is ignored and a POST carries no content type; Unity sends these
        /// headers with the request.
        /// </summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            try
            {
                Uri uri;
                if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
                {
                    // Any host that is not loopback fails at once with an error; Unity performs
                    // the request over the network.
                    if (!uri.IsLoopback)
                        Finish(null, "Cannot resolve destination host (the stand-in reaches no network)");
                    else
                        _task = postData != null
                            ? Http.PostAsync(uri, new ByteArrayContent(postData)).ContinueWith(t => t.Result.EnsureSuccessStatusCode().Content.ReadAsByteArrayAsync().Result)
                            : Http.GetByteArrayAsync(uri);
                }
                else
                {
                    string path = uri != null && uri.IsFile ? uri.LocalPath : url;
                    if (File.Exists(path))
                        Finish(File.ReadAllBytes(path), null);
                    else
                        Finish(null, "Couldn't open file " + path);
                }
            }
            catch (Exception e)
            {
                Finish(null, e.Message);
            }
        }

        WWW(string url, AssetBundle bundle)
        {
            this.url = url;
            _bundle = bundle;
            Finish(new byte[0], null);
        }

        void Finish(byte[] bytes, string error)
        {
            _bytes = bytes ?? new byte[0];
            _error = error;
            _done = true;
        }

        void Poll()
        {
            if (_done || _task == null || !_task.IsCompleted)
                return;
            if (_task.IsFaulted || _task.IsCanceled)
                Finish(null, _task.Exception != null ? _task.Exception.GetBaseException().Message : "canceled");
            else
                Finish(_task.Result, null);
        }

        /// <summary>
        /// The URL is never read and the version, CRC and hash are ignored, so every call gives a
        /// fresh blank bundle; Unity downloads or reads the bundle from its cache and checks the
        /// version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, AssetBundle.Blank(url)); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return LoadFromCacheOrDownload(url, version); }
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return LoadFromCacheOrDownload(url, 0); }
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) { return LoadFromCacheOrDownload(url, 0); }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace('+', ' ')); }

        public string url { get; private set; }
        public bool isDone { get { Poll(); return _done; } }
        /// <summary>
        /// Progress jumps from 0 to 1 when the request finishes; Unity reports fractional progress
        /// along the way.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }
        public string error { get { Poll(); return _error; } }
        public byte[] bytes { get { Poll(); return _bytes ?? new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public int bytesDownloaded { get { return bytes.Length; } }
        /// <summary>
        /// This dictionary is never filled, so response headers are always empty, unlike Unity.
        /// </summary>
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public ThreadPriority threadPriority { get; set; }

        public AssetBundle assetBundle
        {
            get
            {
                if (_bundle == null && isDone && _error == null)
                    _bundle = AssetBundle.Blank(url);
                return _bundle;
            }
        }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public Texture2D textureNonReadable { get { return texture; } }
        public AudioClip GetAudioClip() { return new AudioClip { name = url }; }
        public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(); }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(); }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }

        public override bool keepWaiting { get { return !isDone; } }

        public void Dispose() { }
    }

    public sealed class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() { return new string[0]; }
        public string[] GetAllAssetBundlesWithVariant() { return new string[0]; }
        public Hash128 GetAssetBundleHash(string assetBundleName) { return new Hash128(); }
        public string[] GetDirectDependencies(string assetBundleName) { return new string[0]; }
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
    }

    public class AssetBundleRequest : ResourceRequest
    {
        public Object[] allAssets { get { return asset != null ? new[] { asset } : new Object[0]; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public sealed class AssetBundle : Object
    {
        static readonly List<AssetBundle> LoadedBundles = new List<AssetBundle>();

        internal static AssetBundle Blank(string path)
        {
            var b = new AssetBundle { name = Path.GetFileNameWithoutExtension(path ?? "bundle").ToLowerInvariant() };
            LoadedBundles.Add(b);
            return b;
        }

        /// <summary>
        /// This is decided by the bundle name starting with "scene"; Unity decides it by what the
        /// bundle holds.
        /// </summary>
        public bool isStreamedSceneAssetBundle { get { return name != null && name.StartsWith("scene", StringComparison.OrdinalIgnoreCase); } }

        public static AssetBundle LoadFromFile(string path) { return Blank(path); }
        public static AssetBundle LoadFromFile(string path, uint crc) { return Blank(path); }
        public static AssetBundle LoadFromMemory(byte[] binary) { return Blank("memory"); }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var r = new AssetBundleCreateRequest { assetBundle = Blank(path) };
            r.Complete();
            return r;
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            var r = new AssetBundleCreateRequest { assetBundle = Blank("memory") };
            r.Complete();
            return r;
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() { return LoadedBundles.FindAll(b => b); }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in LoadedBundles.ToArray())
                b.Unload(unloadAllObjects);
        }

        /// <summary>
        /// This is true for any name, even one the bundle lacks; Unity returns false for an asset
        /// that is not in the bundle.
        /// </summary>
        public bool Contains(string assetName) { return true; }

        public Object LoadAsset(string assetName) { return LoadAsset(assetName, typeof(Object)); }
        public T LoadAsset<T>(string assetName) where T : Object { return (T)LoadAsset(assetName, typeof(T)); }

        public Object LoadAsset(string assetName, Type type)
        {
            if (type == typeof(AssetBundleManifest))
                return new AssetBundleManifest { name = assetName };
            string key = Path.GetFileNameWithoutExtension(assetName ?? "");
            return Resources.Load(key, type == typeof(Object) ? typeof(GameObject) : type);
        }

        public AssetBundleRequest LoadAssetAsync(string assetName) { return LoadAssetAsync(assetName, typeof(Object)); }
        public AssetBundleRequest LoadAssetAsync<T>(string assetName) { return LoadAssetAsync(assetName, typeof(T)); }

        public AssetBundleRequest LoadAssetAsync(string assetName, Type type)
        {
            var r = new AssetBundleRequest { _asset = LoadAsset(assetName, type) };
            r.Complete();
            return r;
        }

        /// <summary>
        /// All three overloads give an empty array, and LoadAllAssetsAsync gives a request with no
        /// asset; Unity returns every asset in the bundle.
        /// </summary>
        public Object[] LoadAllAssets() { return new Object[0]; }
        public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
        public Object[] LoadAllAssets(Type type) { return new Object[0]; }

        public AssetBundleRequest LoadAllAssetsAsync()
        {
            var r = new AssetBundleRequest();
            r.Complete();
            return r;
        }

        public string[] GetAllAssetNames() { return new string[0]; }
        public string[] GetAllScenePaths() { return new string[0]; }

        /// <summary>
        /// unloadAllLoadedObjects is ignored, so assets already loaded from the bundle stay alive;
        /// Unity destroys them when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            LoadedBundles.Remove(this);
            _destroyed = true;
        }
    }

    public struct Hash128 : IEquatable<Hash128>
    {
        readonly string _hex;

        Hash128(string hex)
        {
            _hex = hex;
        }

        public bool isValid { get { return !string.IsNullOrEmpty(_hex) && _hex.Trim('0').Length > 0; } }

        public static Hash128 Parse(string hashString) { return new Hash128((hashString ?? "").ToLowerInvariant()); }

        public bool Equals(Hash128 other) { return (_hex ?? "") == (other._hex ?? ""); }
        public override bool Equals(object obj) { return obj is Hash128 && Equals((Hash128)obj); }
        public override int GetHashCode() { return (_hex ?? "").GetHashCode(); }
        public override string ToString() { return string.IsNullOrEmpty(_hex) ? new string('0', 32) : _hex; }
        public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
        public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
        public static bool compressionEnabled { get; set; } = true;
        public static bool ClearCache() { return true; }
        public static bool CleanCache() { return true; }
        public static bool ClearAllCachedVersions(string assetBundleName) { return true; }
        public static bool ClearOtherCachedVersions(string assetBundleName, Hash128 hash) { return true; }
        public static bool ClearCachedVersion(string assetBundleName, Hash128 hash) { return true; }
        /// <summary>
        /// This is always false, and the Clear methods above return true without removing anything.
        /// </summary>
        public static bool IsVersionCached(string url, Hash128 hash) { return false; }
    }
}
