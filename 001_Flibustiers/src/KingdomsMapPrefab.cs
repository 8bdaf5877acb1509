/*
 * On Start, asks the kingdoms map manager for the kingdom list. When the request completes, it
 * arranges the list into a tile grid with KingdomsMapTools and passes the grid to the map view.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityTools.Threading;

public class KingdomsMapPrefab : MonoBehaviour
{
    [SerializeField] KingdomsMapView _mapView;

    void Start()
    {
        InitMap();
    }

    void InitMap()
    {
        Game.State.KingdomsMapManager.GetKingdomsList().Then((KingdomsList res) =>
        {
            KingdomTileInfo[,] tileInfoMap = KingdomsMapTools.GetTileInfoMap(res.List);
            _mapView.Init(tileInfoMap);
        });
    }
}
