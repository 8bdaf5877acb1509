/*
 * Builds the service container for the offline map editor. The constructor registers providers
 * with Map, and the overridden properties fetch them back by type with Get, while fixed values
 * such as cell size, prefab paths and delays are returned directly. Registration order matters
 * because later constructors pull earlier services from the container.
 */
using System;
using AsyncBundles;
using Flibustiers.Client.Assets.System.Core.Timers;
using Map.MapEditor.ViewControllers;
using Map.Providers;
using Map.Utils;
using Map.View;
using Map.View.Controllers;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.ResourceSystem;
using UnityEngine;
using UnityTools.Threading;
using Utils;
using Utils.AsyncImage;
using Utils.Storage;

namespace Map
{
	public class MapEditorContextProvider : GameContextProvider
	{
		/// <summary>
		/// Kept outside the container and served through PrefabProvider and ResourcePathProvider.
		/// Both values come from the same resources provider.
		/// </summary>
		private IPrefabProvider _prefabProvider;
		private IResourcePathProvider _resourcePathProvider;

		/// <summary>
		/// The passed dispatcher reaches only the RPC client and the resources provider. The
		/// Dispatcher property returns the UnityDispatcher created here instead.
		/// </summary>
		public MapEditorContextProvider(IDispatcher dispatcher, MapSize size)
		{
			// Registered first because MapDecorProvider and StorageManager below fetch it with
			// Get. Each construction creates a new GameObject for it.
			Map(new GameObject("UnityDispatcher").AddComponent<UnityDispatcher>());
			Map(new MapEditorRpc(dispatcher));
			// Must come before MapDecorProvider, ResourceManager and the bundle manager, which all
			// fetch it.
			Map(new CoroutineProvider(new GameObject("CoroutineProvider").AddComponent<EmptyMonoBehaviour>()));
			Map(new MapDecorProvider(Get<UnityDispatcher>(), Get<CoroutineProvider>()));
			Map(new MapPopupEditorProvider());
			// The clock is seeded with the current local time in ticks.
			Map(new TimeSource(DateTime.Now.Ticks));
			Map(new GameObject("MapRoot").transform);
			Map(new StorageManager(Application.persistentDataPath, EternalLifetime.Instance, Get<UnityDispatcher>(), Debug.unityLogger));
			Map(new GameStateProvider());
			Map(new MapBackgroundProvider());
			Map(new TimerManager(EternalLifetime.Instance));
			Map(new LocalizationProvider());
			Map(new GameSettingsProvider());
			// Receives the whole context rather than individual services.
			Map(new MapLockCellProvider(this));
			// Registering the size here is what makes the MapSize property return it.
			Map(size);
			Map(new GameGUIProvider());
			Map(new ResourceManager(Get<CoroutineProvider>()));
			Map(new GameConnectionProvider());
			Map(new MapWaterCellProvider(this));

			// Both loaders live for the eternal lifetime and share the registered coroutine
			// provider.
			var bundleManager = new AsyncBundleManager(EternalLifetime.Instance, Get<CoroutineProvider>());
			var resourcesProvider = new GameAsyncResourcesProvider(EternalLifetime.Instance, bundleManager, Get<CoroutineProvider>(), dispatcher);
			_prefabProvider = resourcesProvider;
			_resourcePathProvider = resourcesProvider.PathProvider;
		}

		/// <summary>
		/// Requests go to MapEditorRpc, whose Send has an empty body.
		/// </summary>
		public override ActionServiceClient Rpc => Get<MapEditorRpc>();
		public override ILogger Logger => Debug.unityLogger;
		public override Lifetime Lifetime => EternalLifetime.Instance;
		public override MapSize MapSize => Get<MapSize>();
		public override string MapPrefabPath => "Prefabs/Map";
		public override float MapCellSize => 2f;
		public override IDispatcher Dispatcher => Get<UnityDispatcher>();
		public override ICoroutineProvider CoroutineProvider => Get<CoroutineProvider>();
		public override int MoveRequestDelay => 1000;
		public override Transform MapRoot => Get<Transform>();
		/// <summary>
		/// A new 30 by 20 MapSize is built on every read.
		/// </summary>
		public override MapSize MapSubscribeArea => new MapSize(30, 20);
		public override string MapUIPrefabPath => "Prefabs/MapUI";
		public override StorageManager StorageManager => Get<StorageManager>();
		public override GameStateProvider StateProvider => Get<GameStateProvider>();
		public override MapBackgroundProvider BackgroundProvider => Get<MapBackgroundProvider>();
		public override MapDecorProvider DecorProvider => Get<MapDecorProvider>();
		public override float SelectCellDuration => 0.2f;
		/// <summary>
		/// Fetched by its concrete editor type and returned as the base popup provider type.
		/// </summary>
		public override MapPopupProvider PopupProvider => Get<MapPopupEditorProvider>();
		public override TimeSource TimeSource => Get<TimeSource>();
		public override bool NeedLoadUI => false;
		public override TimerManager Timers => Get<TimerManager>();
		public override LocalizationProvider LocalizationProvider => Get<LocalizationProvider>();
		public override float CitadelFireLifetimeSeconds => 30f;
		public override ResourceManager ResourceManager => Get<ResourceManager>();
		public override IPrefabProvider PrefabProvider => _prefabProvider;
		public override IResourcePathProvider ResourcePathProvider => _resourcePathProvider;
		public override MapWaterCellProvider WaterCellsProvider => Get<MapWaterCellProvider>();
		public override GameSettingsProvider SettingsProvider => Get<GameSettingsProvider>();
		public override MapLockCellProvider LockCellProvider => Get<MapLockCellProvider>();
		public override GameGUIProvider GuiProvider => Get<GameGUIProvider>();
		public override bool MapEditor => true;
		public override GameConnectionProvider ConnectionProvider => Get<GameConnectionProvider>();
		public override bool GameIsPreloading => false;
		public override IGameDataStorage GD => null;

		public override int RayCountPerUnit
		{
			// Stored in PlayerPrefs under the key "RCPU" and defaults to 10 when nothing is
			// stored. The setter writes straight through.
			get => PlayerPrefs.GetInt("RCPU", 10);
			set => PlayerPrefs.SetInt("RCPU", value);
		}

		public override GameDebugProvider DebugProvider => Get<GameDebugProvider>();
		public override bool ShowDebugAreaLines => false;

		/// <summary>
		/// Every read builds a new array of fresh controller instances, so two reads never share
		/// controllers.
		/// </summary>
		public override MapViewController[] ControllersFactory => new MapViewController[]
		{
			new MapViewLookController(),
			new MapGridLockCellsController(),
			new MapViewGridDecorController(),
			new MapViewWaterController(),
			new MapViewCellController(),
			new MapViewControlController(),
			new MapViewRandomFillController(),
			new MapViewRequestController(),
			new MapViewCellLockController(),
			new MapViewBackgroundCellController(),
			new MapViewSkyController(),
			new MapViewFilledDecorCellsController(),
			new MapViewSnowController(),
			new MapViewRaysController(),
			new MapViewWindController(),
			new MapViewTornadoController(),
			new MapViewCollectCellsByTextureMaskController(),
			new MapViewTextureMaskActionController(),
			new MapViewPreviewCellsController(),
			new MapViewTestController()
		};
	}
}
