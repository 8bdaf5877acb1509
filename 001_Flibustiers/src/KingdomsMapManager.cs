/*
 * Manages the kingdoms map instance and the client's kingdom-migration requests. Load instantiates
 * the map prefab from Resources and sets Loaded, and Unload destroys it. The map fetches its data
 * through GetKingdomsList. Migration prerequisites are checked against game state plus the last
 * move time stored by SetLastMigrationUTCTicks, and a successful migration notification restarts
 * the game.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.GD;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Flibustiers.Common.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using Flibustiers.Client.Assets.Scripts.Components.GUI;
using UnityTools.Threading;
using I2.Loc;
using DG.Tweening;

public class KingdomsMapManager : AClientManager
{
    private KingdomsMapPrefab _mapInstance;
    /// <summary>
    /// UTC tick count of the last kingdom move, zero until set. It is passed into the migration
    /// prerequisite check.
    /// </summary>
    private long _lastMovedUTCTicks = 0;

    /// <summary>
    /// Флаг "готовности" менеджера. Показывает, создан ли игровой объект модального окна.
    /// </summary>
    public bool Loaded
    {
        get;
        private set;
    }

    public KingdomsMapManager(Lifetime lifetime)
    {
        base.lifetime = lifetime;
    }

    public void Load()
    {
        KingdomsMapPrefab mapInstance = Resources.Load<KingdomsMapPrefab>("KingdomsMap");
        _mapInstance = GameObject.Instantiate<KingdomsMapPrefab>(mapInstance);
        // Set right after instantiation, before the prefab has fetched its kingdom list, so it
        // marks only that the object exists.
        Loaded = true;
    }

    public void Unload()
    {
        // With nothing loaded, Unload just clears the flag.
        if (_mapInstance != null)
        {
            GameObject.Destroy(_mapInstance.gameObject);
            _mapInstance = null;
        }

        Loaded = false;
    }

    public void SetLastMigrationUTCTicks(long lastMigrationTicks)
    {
        _lastMovedUTCTicks=lastMigrationTicks;
    }

    public void OnMigrationToKingdomCompletedNotification(MigrateToKingdomResult notif)
    {
        // Only success restarts the game; a failed notification is ignored here.
        if (notif.Success)
        {
            Game.Root.RestartGame();
        }
    }

    public IUnityTask<KingdomsList> GetKingdomsList()
    {
        return Game.Rpc.GetKingdomsList(BelneVo.Flibustiers.Common.Api.Void.Instance);
    }

    public void MoveToDifferentKingdom(KingdomInfoCropped kingdom)
    {
        List<CantMigrateReason> cantMigrateReasonList = GetCantMigrateReasonList(kingdom);
        BelneVo.Flibustiers.Common.Api.KingdId kingdomData = new BelneVo.Flibustiers.Common.Api.KingdId { Id = kingdom.KingdomId };
        Game.Rpc.MoveToDifferentKingdom(kingdomData).Then((BoolAck res) =>
        {
            // A false result shows the error message id returned by the server.
            if (!res.Result)
            {
                Game.UI.Manager.ShowError(res.ErrorMessageId);
            }
        });
    }

    public List<CantMigrateReason> GetCantMigrateReasonList(KingdomInfoCropped kingdom)
    {
        // Collects inventory, march count, last move ticks, current time, army, game data, and the
        // last known and native kingdom ids into one prerequisite check.
        return KingdomMigrationUtils.CheckKingdomMigrationPrerequisites(kingdom,  Game.State.Inventory, Game.State.MapManager.Context.UserMarches.Count, _lastMovedUTCTicks, Game.TimeSource.Now, Game.State.UserArmy, Game.Data, Game.State.LastKnownKingdomId, Game.State.StartUserInfo.NativeKingdomId);
    }
}
