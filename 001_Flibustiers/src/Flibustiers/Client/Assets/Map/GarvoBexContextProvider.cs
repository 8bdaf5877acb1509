/*
 * Supplies the map module with this game's settings and services. The constructor registers one
 * instance of each game-specific provider through Map. Each overriding property then does one of
 * three things: it forwards to the shared Game object, returns a fixed constant, or fetches one of
 * those registered providers with Get. The map code reads its configuration through these
 * overrides, so a value changed here changes map behaviour without touching the map classes.
 * Several members build a new object on every read, notably the MapSize values and the controller
 * array.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.ResourceSystem;
using UnityEngine;
using Utils;
using Utils.AsyncImage;
using Utils.Storage;
using Map;
using Map.Providers;
using Map.Utils;
using Map.View;
using Map.View.Controllers;
using UnityTools.Threading;

namespace Flibustiers.Client.Assets.Map
{
    using System.Core;
    using System.Core.Timers;

    public class GarvoBexContextProvider : GameContextProvider
    {
        private IPrefabProvider _prefabProvider;
        private IResourcePathProvider _resourcePathProvider;
        private GameDebugProvider _debugProvider;

        public GarvoBexContextProvider()
        {
            // The decor provider receives Game.Dispatcher and Game.CoroutineProvider, the same
            // objects that the Dispatcher and CoroutineProvider overrides below return.
            Map(new MapDecorProvider(Game.Dispatcher, Game.CoroutineProvider));
            Map(new GarvoBexPopupProvider());
            Map(new GarvoBexGameStateProvider());
            Map(new MapBackgroundProvider());
            Map(new GarvoBexLocalizationProvider());
            Map(new GarvoBexGameSettingsProvider());
            // This provider receives the context itself while it is still being built, so the
            // providers mapped after this line are not yet registered when it is constructed.
            Map(new MapLockCellProvider(this));
            Map(new GarvoBexGUIProvider());
            Map(new GarvoBexConnectionProvider());
            Map(new MapWaterCellProvider(this));
            Map(new GameDebugProvider());
        }

        public override Lifetime Lifetime => Game.Lifetime;
        public override ActionServiceClient Rpc => Game.Rpc;
        /// <summary>
        /// A fresh MapSize is built on every read, 512 wide and 1024 high. Changing Width or Height
        /// on a returned instance does not affect later reads, and the same holds for
        /// MapSubscribeArea.
        /// </summary>
        public override MapSize MapSize => new MapSize(512, 1024);
        public override IDispatcher Dispatcher => Game.Dispatcher;
        public override ICoroutineProvider CoroutineProvider => Game.CoroutineProvider;
        public override Transform MapRoot => Game.MapRoot.transform;
        public override ILogger Logger => Debug.unityLogger;
        public override string MapPrefabPath => "Prefabs/Map";
        public override float MapCellSize => 2;
        
        public override int MoveRequestDelay => 1000;
        public override MapSize MapSubscribeArea => new MapSize(60, 40);
        public override string MapUIPrefabPath => "Prefabs/MapUI";
        public override StorageManager StorageManager => Game.Storage;
        /// <summary>
        /// Each Get call names the same concrete type that the constructor passes to Map, so
        /// swapping a provider means changing both places together.
        /// </summary>
        public override GameStateProvider StateProvider => Get<GarvoBexGameStateProvider>();
        public override MapBackgroundProvider BackgroundProvider => Get<MapBackgroundProvider>();
        public override MapDecorProvider DecorProvider => Get<MapDecorProvider>();
        public override float SelectCellDuration => 0.2f;
        public override MapPopupProvider PopupProvider => Get<GarvoBexPopupProvider>();
        public override TimeSource TimeSource => Game.TimeSource;
        public override bool NeedLoadUI => true;
        public override TimerManager Timers => Game.Timers;
        public override LocalizationProvider LocalizationProvider => Get<GarvoBexLocalizationProvider>();
        /// <summary>
        /// 1800 seconds is 30 minutes.
        /// </summary>
        public override float CitadelFireLifetimeSeconds => 1800;
        public override ResourceManager ResourceManager => Game.ResourceManager;
        public override IPrefabProvider PrefabProvider => Game.ResourceProvider;
        public override IResourcePathProvider ResourcePathProvider => Game.ResourceProvider.PathProvider;
        public override GameSettingsProvider SettingsProvider => Get<GarvoBexGameSettingsProvider>();
        public override MapLockCellProvider LockCellProvider => Get<MapLockCellProvider>();
        public override GameGUIProvider GuiProvider => Get<GarvoBexGUIProvider>();
        public override bool MapEditor => false;
        public override GameConnectionProvider ConnectionProvider => Get<GarvoBexConnectionProvider>();
        public override bool GameIsPreloading => Game.IsPreloading;
        public override IGameDataStorage GD => Game.Data;
        /// <summary>
        /// The setter discards the assigned value, so reads always return 6.
        /// </summary>
        public override int RayCountPerUnit
        {
            get => 6;
            set { }
        }

        public override MapWaterCellProvider WaterCellsProvider => Get<MapWaterCellProvider>();
        public override GameDebugProvider DebugProvider => Get<GameDebugProvider>();
        public override bool ShowDebugAreaLines => false;

        /// <summary>
        /// The expression body builds a new array of new controller instances on every read, so
        /// each caller gets its own set, listed in the order written here.
        /// </summary>
        public override MapViewController[] ControllersFactory => new MapViewController[]
        {
            new MapViewLookController(),
            new MapGridLockCellsController(),
            new MapViewGridDecorController(),
            new MapViewWaterController(),
            new MapViewCellController(),
            new MapViewShadowCellController(),
            new MapViewCitadelBannerColorController(),
            new MapViewMarchController(),
            new MapViewMarchEmptyCellController(),
            new MapViewSelectController(),
            new MapViewBookmarkController(),
            new MapViewRequestController(),
            new MapViewTooltipController(),
            new MapViewMonsterHealthbarTooltipController(),
            new MapViewBackgroundController(),
            new MapViewSkyController(),
            new MapViewGridLookController(),
            new MapViewCameraController(),
            new MapViewShaderQualityController(),
            new MapViewUserAllianceHallController(),
            new MapViewSnowController(),
            new MapViewRaysController(),
            new MapViewWindController(),
            new MapViewTornadoController(),
            new MapViewTeleportEffectController(),
            new MapViewActiveDepositEffectController(),
            new MapViewUserNpcTargetController(),
            new MapViewShootbackController(), 
            new MapViewLockViewerController(),
            new MapViewLockDepositCellsViewerController(),
            new MapViewMarchDepositAnimationController(),
            new MapViewGameFpsController(),
            new MapViewTestController(),
        };
    }
}
