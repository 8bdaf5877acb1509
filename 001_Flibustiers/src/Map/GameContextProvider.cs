/*
 * Declares the services and settings the map code draws on as abstract properties of a
 * Container<object> subclass: game data, logging, an RPC client, a lifetime, timing, threading,
 * resources, prefabs, storage and a set of map providers, plus map sizes and tuning values. It
 * holds no state or logic of its own, so a concrete subclass decides where each value comes from
 * and whether it is computed per call or stored. Two members share the MapSize type, one for the
 * map and one for the subscribe area.
 */
using Flibustiers.Client.Assets.System.Core.Timers;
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
    public abstract class GameContextProvider : Container<object>
    {
        public abstract IGameDataStorage GD { get; }
        public abstract bool MapEditor { get; }
        public abstract ILogger Logger { get; }
        public abstract ActionServiceClient Rpc { get; }
        public abstract Lifetime Lifetime { get; }
        public abstract Map.Utils.MapSize MapSize { get; }
        public abstract string MapPrefabPath { get; }
        public abstract float MapCellSize { get; }
        public abstract IDispatcher Dispatcher { get; }
        public abstract ICoroutineProvider CoroutineProvider { get; }
        public abstract int MoveRequestDelay { get; }
        public abstract Transform MapRoot { get; }
        public abstract Map.Utils.MapSize MapSubscribeArea { get; }
        public abstract bool ShowDebugAreaLines { get; }
        public abstract Map.View.MapViewController[] ControllersFactory { get; }
        public abstract Map.Providers.MapDecorProvider DecorProvider { get; }
        public abstract float SelectCellDuration { get; }
        public abstract Map.Providers.MapPopupProvider PopupProvider { get; }
        public abstract TimeSource TimeSource { get; }
        public abstract TimerManager Timers { get; }
        public abstract bool NeedLoadUI { get; }
        public abstract string MapUIPrefabPath { get; }
        public abstract StorageManager StorageManager { get; }
        public abstract Map.Providers.GameStateProvider StateProvider { get; }
        public abstract Map.Providers.MapBackgroundProvider BackgroundProvider { get; }
        public abstract Map.Providers.LocalizationProvider LocalizationProvider { get; }
        public abstract float CitadelFireLifetimeSeconds { get; }
        public abstract ResourceManager ResourceManager { get; }
        public abstract IPrefabProvider PrefabProvider { get; }
        public abstract IResourcePathProvider ResourcePathProvider { get; }
        public abstract Map.Providers.GameSettingsProvider SettingsProvider { get; }
        public abstract Map.Providers.MapLockCellProvider LockCellProvider { get; }
        public abstract Map.Providers.GameGUIProvider GuiProvider { get; }
        public abstract Map.Providers.GameConnectionProvider ConnectionProvider { get; }
        public abstract Map.Providers.MapWaterCellProvider WaterCellsProvider { get; }
        public abstract bool GameIsPreloading { get;}
        /// <summary>
        /// The only member with a setter, so callers can change it at run time; storage is left to
        /// the subclass.
        /// </summary>
        public abstract int RayCountPerUnit { get; set; }
        public abstract Map.Providers.GameDebugProvider DebugProvider { get; }
    }
}
