/*
 * Entry point that sets up logging, keeps the _static object across scene loads, records the app
 * launch and then runs a coroutine. The coroutine initialises the bundle manager and loads four
 * asset bundles one after another before switching to the splash screen scene.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Analytics;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;

public class GameInit : MonoBehaviour
{
	[SerializeField]
	private GameObject _static;

	private void Awake()
	{
		Debug.unityLogger.logHandler = new LogHandler();
		UnityEngine.Object.DontDestroyOnLoad(_static);
		Game.SetInitDone();
		Profiler.maxNumberOfSamplesPerFrame = -1;
		AnalyticsContext.LogAppLaunchedEvent();
		StartCoroutine(LoadGameAsync());
	}

	private IEnumerator LoadGameAsync()
	{
		yield return AssetRefUtil.BundleManager.Init();
		yield return AssetRefUtil.BundleManager.LoadBundleAsync("preloader");
		yield return AssetRefUtil.BundleManager.LoadBundleAsync("music");
		yield return AssetRefUtil.BundleManager.LoadBundleAsync("scene_login");
		yield return AssetRefUtil.BundleManager.LoadBundleAsync("scene_splash_screen");
		SceneManager.LoadScene("Scene_Splash_Screen");
	}
}
