/*
 * Loads content bundles from the streaming assets folder, keeps them in a lowercase-keyed
 * dictionary, and serves assets from them. Init must run first: it loads the platform bundle and
 * reads its manifest. LoadAllBundleHeadersAsync then uses that manifest to start a coroutine for
 * each missing bundle on a temporary object. Each load registers a WaitProgress in a shared
 * WaitStatus, which counts running loads and averages their progress for the caller's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.System.Core.Extensions;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace AssetRefUtil
{
public static class BundleManager
{
    private static AssetBundleManifest _manifest;
    private static int _bundlesVersion;
    private static readonly Dictionary<string, AssetBundle> LoadedBundles = new Dictionary<string, AssetBundle>(20);
    public static string BuildTarget => "Android";
    
    public static IEnumerator Init()
    {
        // The version passed to the download cache is the last dot-separated part of the build
        // version, so "1.4.23" gives 23.
        _bundlesVersion = int.Parse(SettingsHelper.BuildVersion.Substring(SettingsHelper.BuildVersion.LastIndexOf(".")+1));
        yield return LoadBundleCore(BuildTarget).Wait();
        // LoadBundleCore stores keys lowercased, so "Android" is found as "android".
        _manifest = LoadedBundles[BuildTarget.ToLower()].LoadAsset<AssetBundleManifest>("AssetBundleManifest");
    }
    public static IEnumerator LoadAllBundleHeadersAsync(Action<float> progressCallback)
    {
        _bundlesVersion = int.Parse(SettingsHelper.BuildVersion.Substring(SettingsHelper.BuildVersion.LastIndexOf(".")+1));
        var manifest = _manifest;
        var bundleNames = manifest.GetAllAssetBundles();
        foreach (string bundleName in bundleNames)
        {
            Debug.Log("[BundleManager] - Manifest has: " + bundleName);
        }

        var wait = new WaitStatus();
        var go = new GameObject("Wait");
        // The temporary object hosts the load coroutines and is destroyed once they all finish.
        var waitBehaviour = go.AddComponent<WaitBehaviour>();
        
        for (int i = 0; i < bundleNames.Length; i++)
        {
            if (!LoadedBundles.ContainsKey(bundleNames[i].ToLower()))
            {
                var waitProgress = new WaitProgress(wait);
                DoCoroutine(waitBehaviour, LoadBundleCore(bundleNames[i], waitProgress.Callback), wait);
            }
        }

        // Starting at -1 forces a report on the first frame; after that the callback fires only
        // when the number of running loads changes, not on every progress tick.
        var count = -1;
        while (!wait.Complete)
        {
            var runningLoads = wait.Count;
            if (runningLoads != count)
            {
                count = runningLoads;
                if (progressCallback != null)
                {
                    try
                    {
                        progressCallback(wait.Progress);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
            }
            yield return null;
        }
        if (progressCallback != null)
        {
            try
            {
                // Always reports 1 at the end, including when every bundle was already loaded and
                // the loop never ran.
                progressCallback(1);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
        Object.Destroy(go);
    }
    
    private static void DoCoroutine(MonoBehaviour behaviour, IEnumerator loadRoutine, WaitStatus status)
    {
        // The load coroutine starts first; DoProcess then runs up to its first yield at once, so
        // Retain has counted the load before the caller's loop checks Complete.
        behaviour.StartCoroutine(DoProcess(behaviour.StartCoroutine(loadRoutine), status));
    }
    private static IEnumerator DoProcess(Coroutine coroutine, WaitStatus status)
    {
        status.Retain();
        yield return coroutine;
        status.Release();
    }
    

    public static void LoadSceneBundle(string sceneName)
    {
        LoadBundle(sceneName.ToLower());
    }
    
    public static AssetBundle LoadBundle(string bundleName)
    {
        AssetBundle bundle;
        // The lookup uses the name as given, while keys are stored lowercase, so callers must pass
        // lowercase names, as LoadSceneBundle does.
        if (LoadedBundles.TryGetValue(bundleName, out bundle))
            return bundle;

        Debug.LogError("[BundleManager] - LoadBundle bundle " + bundleName + " does not exists :(");
        return null;
    }
    
    public static IEnumerator LoadBundleAsync(string bundleName, bool loadDependencies = true)
    {
        AssetBundle bundle;
        if (LoadedBundles.TryGetValue(bundleName.ToLower(), out bundle))
            yield break;

        yield return LoadBundleCore(bundleName).Wait();
    }
    
    public static T LoadAssetFromBundle<T>(string bundleName, string assetName) where T : Object
    {
        var bundle = LoadBundle(bundleName);
        // MonoBehaviour types are stored as prefabs, so the GameObject is loaded and the component
        // taken from it; a missing prefab returns null.
        if (typeof(MonoBehaviour).IsAssignableFrom(typeof(T)))
        {
            var go = bundle.LoadAsset<GameObject>(assetName);
            if (go != null)
                return go.GetComponent<T>();

            return null;
        }

        return bundle.LoadAsset<T>(assetName);
    }

    private static IEnumerator LoadBundleCore(string bundleName, Action<float> progressCallback = null)
    {
        var path = Application.streamingAssetsPath + "/Bundles/" + BuildTarget + "/" + bundleName;
        
        Debug.Log("[BundleManager] - Loading Bundle: " + bundleName + " from: " + path);
        // Up to ten attempts; an error logs and retries, and after ten failures nothing is added
        // to LoadedBundles.
        for (var i = 0; i < 10; i++)
        {
            var www = WWW.LoadFromCacheOrDownload(path, _bundlesVersion);
            
            while (!www.isDone)
            {
                if (progressCallback != null)
                    progressCallback(www.progress);

                yield return null;
            }
            
            // Marks this load as done for the averaged progress, even when it failed.
            if (progressCallback != null)
                progressCallback(1);

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("[BundleManager] - Loading bundle " + bundleName +" fail: "+www.error);
                www.Dispose();
                continue;
            }
            LoadedBundles.Add(bundleName.ToLower(), www.assetBundle);
            www.Dispose();
            break;
        }
    }

    private class WaitBehaviour : MonoBehaviour
    {
    }

    private class WaitProgress
    {
        public float Progress;

        private readonly WaitStatus _wait;

        public WaitProgress(WaitStatus wait)
        {
            _wait = wait;
            Progress = 0;
            wait.Add(this);
        }

        public void Callback(float ratio)
        {
            Progress = ratio;
        }
    }
    private class WaitStatus
    {
        public int Count;
        readonly List<WaitProgress> _collection = new List<WaitProgress>();
        public bool Complete { get { return Count == 0; } }
        public void Retain()
        {
            Count++;
        }
        public void Release()
        {
            Count--;
        }
        public void Add(WaitProgress waitProgress)
        {
            _collection.Add(waitProgress);
        }

        public float Progress
        {
            // Average of each load's latest ratio: two loads at 0.5 and 1 report 0.75. Entries are
            // never removed, so finished loads keep counting at their final value.
            get { return _collection.Select(s => s.Progress).Sum() / _collection.Count; }
        }
    }
}
}
