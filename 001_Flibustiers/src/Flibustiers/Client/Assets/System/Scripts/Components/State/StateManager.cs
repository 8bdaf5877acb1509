/*
 * Switches the game between login, city, kingdom and kingdoms-map views by toggling root objects,
 * and infers the current state from whichever root is active. SwitchState starts a coroutine that
 * covers the screen with a swap screen, closes all UI, unloads the login root, swaps the active
 * root, fades back out, sets the active scene and then notifies registered listeners.
 * PreloadScenes must load the UI, HUD and city scenes additively before those roots exist. The
 * swap screen is spawned lazily and shared by switching and the public preloader fade methods.
 */
namespace Flibustiers.Client.Assets.System.Scripts.Components.State
{
	using global::System;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using AssetRefUtil;
	using Flibustiers.Client.Assets.System.Core;
	using Flibustiers.Client.System;
	using Flibustiers.Client.System.Scripts.Analytics;
	using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
	using BelneVo.Flibustiers.Client.Api.Lifetimes;
	using UnityEngine;
	using UnityEngine.SceneManagement;

	public class StateManager : MonoBehaviour
	{
		[SerializeField] private string _citySceneName;

		[SerializeField] private string _kingdomSceneName;

		[SerializeField] private string _loginSceneName;

		[SerializeField]
		[AssetType(typeof(SwapSceneScreen))]
		private AssetRef _swapSceneScreenRef;

		private SwapSceneScreen _swapSceneScreen;

		/// <summary>
		/// Callbacks run once at the end of each completed switch, registered through
		/// ListenStateChanged.
		/// </summary>
		private List<Action> _stateChangeListeners = new List<Action>();

		/// <summary>
		/// Set true when a switch starts and cleared only by the fade-out callback, so it stays
		/// true while the screen is still fading after the new root is active.
		/// </summary>
		public bool SwitchInProcess { get; private set; }

		/// <summary>
		/// Roots are checked in a fixed order, Login, City, Map, KingdomsMap, and the first active
		/// one wins; None when all are null or inactive.
		/// </summary>
		public GameState CurrentState
		{
			get
			{
				if (Game.LoginRoot != null && Game.LoginRoot.gameObject.activeSelf)
				{
					return GameState.Login;
				}
				if (Game.CityRoot != null && Game.CityRoot.gameObject.activeSelf)
				{
					return GameState.City;
				}
				if (Game.MapRoot != null && Game.MapRoot.gameObject.activeSelf)
				{
					return GameState.Kingdom;
				}
				if (Game.KingdomsMapRoot != null && Game.KingdomsMapRoot.gameObject.activeSelf)
				{
					return GameState.KingdomsMap;
				}
				return GameState.None;
			}
		}

		/// <summary>
		/// Uses the same order as CurrentState, so the two always agree; null matches
		/// GameState.None.
		/// </summary>
		public RootBase ActiveRoot
		{
			get
			{
				if (Game.LoginRoot != null && Game.LoginRoot.gameObject.activeSelf)
				{
					return Game.LoginRoot;
				}
				if (Game.CityRoot != null && Game.CityRoot.gameObject.activeSelf)
				{
					return Game.CityRoot;
				}
				if (Game.MapRoot != null && Game.MapRoot.gameObject.activeSelf)
				{
					return Game.MapRoot;
				}
				if (Game.KingdomsMapRoot != null && Game.KingdomsMapRoot.gameObject.activeSelf)
				{
					return Game.KingdomsMapRoot;
				}
				return null;
			}
		}

		public IEnumerator PreloadScenes(Action<float> progressCallback)
		{
			// Yields one frame before loading, then two after each scene.
			yield return null;
			foreach (var sceneName in new[] { "Scene_UI", GetHudSceneName(), "Scene_City" })
			{
				// The scene's bundle is loaded before LoadSceneAsync asks for the scene.
				BundleManager.LoadSceneBundle(sceneName);
				yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
				if (progressCallback != null)
				{
					// Passes a fixed 0.05 after each of the three scenes.
					progressCallback.Invoke(0.05f);
				}
				yield return null;
				yield return null;
			}	
		}

		/// <summary>
		/// Shared by PreloadScenes and ClearSceneCache, so both act on the same HUD scene.
		/// </summary>
		private string GetHudSceneName()
		{
			return "Scene_Hud_Mobile";
		}

		private string GetHudForDebug()
		{
			// Sets Game.IsPCVersion as a side effect for Mobile and Standalone; WebGl leaves it
			// unchanged, and any other kind falls back to the Standalone HUD.
			switch (Game.DebugHudKind)
			{
			case HudKind.Mobile:
				Game.IsPCVersion = false;
				return "Scene_Hud_Mobile";

			case HudKind.Standalone:
				Game.IsPCVersion = true;

				return "Scene_Hud_Standalone";

			case HudKind.WebGl:
				return "Scene_Hud_WebGl";
			}

			return "Scene_Hud_Standalone";
		}

		public void ListenStateChanged(BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime lifetime, Action action)
		{
			// The listener's lifetime is the intersection of the game's and the caller's, so it
			// ends when either ends.
			var combinedLifetime = Lifetimes.CreateIntersection(Game.Lifetime, lifetime).Lifetime;
			LifetimeUtls.Add(_stateChangeListeners, combinedLifetime, action);
		}

		private void NotifyStateChanged()
		{
			// Iterates over a copy, so listeners that register others while running don't break
			// the loop.
			foreach (var listener in _stateChangeListeners.ToList())
			{
				Action capturedListener = listener;
				Catch.Error(() => capturedListener(), "Exception while firing event StateManager->NotifyStateChanged: {0}");
			}
		}

		public void SwitchToFirstState()
		{
			// Falls back to City when no preferred first state is set.
			SwitchState(Game.PreferredFirstState != GameState.None ? Game.PreferredFirstState : GameState.City);
			AnalyticsContext.LogCityOpenedFirstTimeEvent();
		}

		public void SwitchState(GameState targetState)
		{
			// Login and None have no case below, so requesting them does nothing.
			if (CurrentState == targetState) return;
			switch (targetState)
			{
				case GameState.City:
					StartCoroutine(EnableSceneAsync(Game.CityRoot, "Scene_City"));
					// Music starts at once, before the coroutine's fade has finished.
					Game.Audio.PlayCityTheme();
					break;

				case GameState.Kingdom:
					StartCoroutine(EnableSceneAsync(Game.MapRoot, "Scene_UI"));
					Game.Audio.PlayWorldTheme();
					break;

				case GameState.KingdomsMap:
					StartCoroutine(EnableSceneAsync(Game.KingdomsMapRoot, "Scene_UI"));
					Game.Audio.PlayWorldTheme();
					break;
			}
		}

		private string GetSceneName(GameState state)
		{
			switch (state)
			{
				case GameState.City:
					return _citySceneName;

				case GameState.Kingdom:
					return _kingdomSceneName;

				case GameState.Login:
					return _loginSceneName;

				default:
					// Throws for KingdomsMap and None.
					throw new ArgumentException("state must be known: " + state);
			}
		}

		private IEnumerator EnableSceneAsync(RootBase root, string activateScene = null)
		{
			// An already active target ends here without touching SwitchInProcess.
			if (root.gameObject.activeInHierarchy)
				yield break;

			SwitchInProcess = true;

			if (_swapSceneScreen == null)
			{
				SpawnPreloader();
			}
			// Cleared by the FadeIn callback; the loop waits one frame at a time until the screen
			// is covered.
			var wait = true;
			_swapSceneScreen.FadeIn(() => wait = false);
			while (wait)
				yield return null;

			Game.UI.Manager.CloseAll();
			if (Game.LoginRoot != null)
				yield return Game.LoginRoot.UnloadAsync();

			// Read after the login unload.
			if (ActiveRoot != null)
				ActiveRoot.Deactivate();
			root.Activate();

			// Fade-out is not awaited: the scene activation and listener notification below happen
			// while the screen is still fading.
			_swapSceneScreen.FadeOut(() => SwitchInProcess = false);

			if (activateScene != null)
			{
				// City passes "Scene_City"; both map states pass "Scene_UI".
				var scene = SceneManager.GetSceneByName(activateScene);
				SceneManager.SetActiveScene(scene);
			}

			NotifyStateChanged();
		}


		private void SpawnPreloader()
		{
			var preloaderPrefab = _swapSceneScreenRef.GetOrLoad<SwapSceneScreen>();
			// Instantiated as a child of this object, and reused for every later switch and fade
			// call.
			_swapSceneScreen = Instantiate(preloaderPrefab, transform, false);
		}

		public void PreloaderFadeIn(Action callback = null)
		{
			if (_swapSceneScreen == null)
			{
				SpawnPreloader();
			}
			_swapSceneScreen.FadeIn(callback);
		}

		public void PreloaderFadeOut(Action callback = null)
		{
			if (_swapSceneScreen == null)
			{
				SpawnPreloader();
			}
			_swapSceneScreen.FadeOut(callback);
		}

		public void ClearSceneCache()
		{
			// Names are lowercase, so the HUD scene name is lowercased to match.
			Caching.ClearAllCachedVersions("scene_login");
			Caching.ClearAllCachedVersions("scene_city");
			Caching.ClearAllCachedVersions("scene_ui");
			Caching.ClearAllCachedVersions(GetHudSceneName().ToLowerInvariant());
		}
	}
}
