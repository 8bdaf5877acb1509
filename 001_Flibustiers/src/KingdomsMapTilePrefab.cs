/*
 * Defines the grid cell data and drives one map tile's kingdom slots. A KingdomTileInfo cell from
 * KingdomsMapTools is either empty or holds up to four kingdoms. A tile's Init hides every slot,
 * then for a non-empty cell initialises and shows one slot per kingdom in order.
 */
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;

public class KingdomTileInfo
{
    public bool IsEmpty = false;
    public List<KingdomInfoCroppedEx> KingdomsList = new List<KingdomInfoCroppedEx>();
}

public class KingdomInfo
{
    public int KingdomId;
    public string KingdomName;
}

public class KingdomsMapTilePrefab : MonoBehaviour
{
    [SerializeField] MeshRenderer _borders;
    [SerializeField] MeshRenderer _landscape;
    [SerializeField] KingdomPrefab[] _kingdoms = new KingdomPrefab[0];

    /// <summary>
    /// Returns a new list copy on each read.
    /// </summary>
    public List<KingdomPrefab> Kingdoms { get { return _kingdoms.ToList(); } }

    KingdomTileInfo _info;
    /// <summary>
    /// The exact object last passed to Init; the map view compares it by reference to find a tile
    /// already showing a cell.
    /// </summary>
    public KingdomTileInfo KingdomInfo { get { return _info; } }
    void OnDrawGizmos()
    {
        Gizmos.color = Color.white.WithAlpha(0.3f);
        Gizmos.DrawWireCube(transform.position, new Vector3(10, 10, 0.1f));
    }

    public void Init(KingdomTileInfo info, KingdomsMapView map)
    {
        _info = info;

        // A tile with no slots still records its info so it can be matched, and stops here.
        if (_kingdoms.Length == 0)
        {
            return;
        }

        foreach (var kingdom in _kingdoms)
        {
            if(kingdom==null) continue;
            kingdom.gameObject.SetActive(false);
        }

        if (!_info.IsEmpty)
        {
            for (int i = 0; i < _kingdoms.Length; i++)
            {
                // Slot i shows kingdom i. For example, with three kingdoms and four slots, slots 0
                // to 2 are initialised and shown and slot 3 stays hidden.
                if (i < _info.KingdomsList.Count)
                {
                    _kingdoms[i].Init(_info.KingdomsList[i], map);
                    _kingdoms[i].gameObject.SetActive(true);
                }
                else
                {
                    if (_kingdoms[i] == null) continue;
                    _kingdoms[i].gameObject.SetActive(false);
                }

            }
        }
    }
}
