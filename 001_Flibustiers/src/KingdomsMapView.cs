/*
 * Shows the kingdoms map as a grid of 10×10 pooled tiles under a touch camera, creating tiles only
 * for cells in view. Init stores the grid, places the tile holding the player's native kingdom,
 * sets camera bounds and, after half a second, moves the camera to that kingdom. After that,
 * LateUpdate watches the camera's local position and zoom. When either changes, it recomputes the
 * visible cell range and reassigns used tiles to those cells, pulling more from the pool when
 * needed. Kingdom anchor positions are collected for focusing, and tooltips are cached per kingdom
 * id.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using BitBenderGames;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Core.Extensions;

public partial class KingdomsMapView : MonoBehaviour
{
    [SerializeField] KingdomsMapTilePrefab _mapTile;
    [SerializeField] KingdomTooltip _tooltip;
    [SerializeField] Camera _camera;
    [SerializeField] MobileTouchCamera _touchCamera;
    [SerializeField] Canvas _canvas;
    [SerializeField] Collider _collider;

    public MobileTouchCamera TouchCamera { get { return _touchCamera; } }

    public Camera Camera { get { return _camera; } }

    public Canvas Canvas { get { return _canvas; } }

    public KingdomTooltip Tooltip { get { return _tooltip; } }
    KingdomsMapPool _pool;
    Vector2 _tileSize = new Vector2(10f, 10f);

    LifetimeDefinition _lifetimeDefinition;

    List<KingdomsMapTilePrefab> _usedTiles = new List<KingdomsMapTilePrefab>();
    List<KingdomTooltip> _kingdomTooltips = new List<KingdomTooltip>();
    KingdomTileInfo[,] _mapInfo;
    Dictionary<int, Vector3> _kingdomsDictionary;

    private float _lastZoom;
    private Vector3 _lastPosition;

    void Awake()
    {
        _pool = new KingdomsMapPool(transform, _mapTile);
        // Derived from the eternal lifetime, so only the Terminate in OnDestroy ends the FPS
        // manager registration.
        _lifetimeDefinition = Lifetimes.Define(EternalLifetime.Instance);
        Game.FpsManager.RegisterTransformChange(_lifetimeDefinition.Lifetime, TouchCamera.Transform);
    }

    void OnDestroy()
    {
        _lifetimeDefinition.Terminate();
    }

    public void Init(KingdomTileInfo[,] mapInfo)
    {
        _mapInfo = mapInfo;
        // InitKingdomTile must run first: it creates _kingdomsDictionary before any tile is added,
        // and InitBoundary needs _mapInfo set.
        InitKingdomTile();
        InitBoundary();
        ReZoom();
    }
    void InitKingdomTile()
    {
        _kingdomsDictionary = new Dictionary<int, Vector3>();

        for (int x = 0; x <= _mapInfo.GetUpperBound(0); x++)
        {
            for (int y = 0; y <= _mapInfo.GetUpperBound(1); y++)
            {
                // Every cell is non-null and empty cells have an empty list, so Find is always
                // callable. break leaves only the inner loop, so each column can still contribute
                // one tile.
                if (_mapInfo[x, y].KingdomsList.Find(k => k.Info.KingdomId == Game.State.StartUserInfo.NativeKingdomId) != null)
                {
                    AddNewTile(_mapInfo[x, y], x, y);
                    break;
                }
            }
        }

        // If the id is not in the dictionary after FocusKingdom's half-second wait, the camera
        // stays where it is.
        StartCoroutine(FocusKingdom(Game.State.StartUserInfo.NativeKingdomId));
    }

    public IEnumerator FocusKingdom(int kingdomId)
    {
        yield return new WaitForSeconds(0.5f);

        if (_kingdomsDictionary.ContainsKey(kingdomId))
        {
            Vector3 v = _kingdomsDictionary[kingdomId];
            // Keeps the camera's current z, so only x and y move to the stored world position of
            // the kingdom's anchor.
            Vector3 pos = new Vector3(v.x, v.y, _touchCamera.Cam.transform.position.z);
            TouchCamera.MoveTo(pos);
        }
    }

    void ReZoom()
    {
        _touchCamera.CamZoom += 0.1f;
        _touchCamera.CamZoom -= 0.1f;
    }

    void LateUpdate()
    {
        Transform camTransform = TouchCamera.Cam.transform;
        var position = camTransform.localPosition;
        var zoom = TouchCamera.CamZoom;

        // Exact comparison: any change, however small, triggers a full tile refresh, while an
        // unmoved camera costs nothing per frame.
        if (position != _lastPosition ||
            zoom != _lastZoom)
        {
            _lastPosition = position;
            _lastZoom = zoom;
            UpdateTiles();
        }
    }

    void UpdateTiles()
    {
        Rect rect;
        if (GetCameraBounds(out rect) && _mapInfo != null)
        {
            // Cell i covers [10i - 5, 10i + 5), and floor((x - 5) / 10) + 1 picks the cell
            // containing x. For example, rect.x = 23 gives floor(1.8) + 1 = 2, whose cell spans 15
            // to 25. The maximum indices are clamped to the grid's upper bounds.
            Vector2 minPoint = new Vector2(Convert.ToSingle(Math.Floor((rect.x - _tileSize.x / 2) / _tileSize.x) + 1),
                                                                                                                                                                                Convert.ToSingle(Math.Floor((rect.y - _tileSize.y / 2) / _tileSize.y) + 1));
            Vector2 maxPoint = new Vector2(Math.Min(Convert.ToSingle(Math.Floor((rect.x + rect.width - _tileSize.x / 2) / _tileSize.x) + 1), _mapInfo.GetUpperBound(0)),
                                                 Math.Min(Convert.ToSingle(Math.Floor((rect.y + rect.height - _tileSize.y / 2) / _tileSize.y) + 1), _mapInfo.GetUpperBound(1)));
            FillMap(minPoint, maxPoint);
        }
    }

    void FillMap(Vector2 minPoint, Vector2 maxPoint)
    {
        // Visible cells are listed column by column.
        List<Point> visiblePoints = new List<Point>();
        for (int i = Convert.ToInt32(minPoint.x); i <= Convert.ToInt32(maxPoint.x); i++)
        {
            for (int j = Convert.ToInt32(minPoint.y); j <= Convert.ToInt32(maxPoint.y); j++)
            {
                visiblePoints.Add(new Point(i, j));
            }
        }
        int pointIterator = 0;
        for (int i = 0; i < _usedTiles.Count; i++)
        {
            KingdomsMapTilePrefab tile = _usedTiles[i];
            if (pointIterator < visiblePoints.Count)
            {
                int x = visiblePoints[pointIterator].x;
                int y = visiblePoints[pointIterator].y;

                // Finds a used tile already initialised with this exact cell object. If one
                // exists, it is swapped into slot i so it keeps its content and position without a
                // new Init.
                KingdomsMapTilePrefab mapTile = _usedTiles.Find(t => t.KingdomInfo == _mapInfo[x, y]);

                if (mapTile != null)
                {
                    KingdomsMapTilePrefab temp = _usedTiles[_usedTiles.IndexOf(mapTile)];
                    _usedTiles[_usedTiles.IndexOf(mapTile)] = _usedTiles[i];
                    _usedTiles[i] = temp;
                    _usedTiles[i].gameObject.SetActive(true);
                }
                else
                {
                    // Otherwise the tile at slot i is moved to the cell and re-initialised in
                    // place, without going through the pool.
                    tile.transform.localPosition = new Vector3(x * _tileSize.x, 0, y * _tileSize.y);
                    tile.gameObject.SetActive(true);
                    tile.Init(_mapInfo[x, y], this);
                }


                pointIterator++;

            }
            else
            {
                // Tiles past the visible count are hidden but stay in _usedTiles for reuse on the
                // next refresh.
                tile.gameObject.SetActive(false);
            }
        }

        // Only when the visible cells outnumber used tiles are new tiles taken from the pool,
        // starting at the first unassigned cell; _usedTiles never shrinks.
        if (_usedTiles.Count < visiblePoints.Count)
        {
            for (int i = pointIterator; i < visiblePoints.Count; i++)
            {
                int x = visiblePoints[i].x;
                int y = visiblePoints[i].y;
                AddNewTile(_mapInfo[x, y], x, y);
            }
        }
    }

    public void AddKingdomToDictionary(KingdomInfoCroppedEx kingdomInfo, KingdomPrefab prefab)
    {
        if (!_kingdomsDictionary.ContainsKey(kingdomInfo.Info.KingdomId))
        {
            // The first registration of an id wins, storing the anchor's world position at that
            // moment; later slots with the same id do not overwrite it.
            _kingdomsDictionary.Add(kingdomInfo.Info.KingdomId, prefab.Anchor.position);
        }
    }

    void AddNewTile(KingdomTileInfo info, int x, int y)
    {
        var tile = _pool.Get();
        tile.transform.SetParent(transform, false);
        tile.transform.localScale = Vector3.one;
        // Cell (x, y) sits at local (10x, 0, 10y), matching the index math in UpdateTiles.
        tile.transform.localPosition = new Vector3(x * _tileSize.x, 0, y * _tileSize.y);
        tile.Init(info, this);
        tile.gameObject.SetActive(true);
        _usedTiles.Add(tile);
    }

    void InitBoundary()
    {
        int height = _mapInfo.GetUpperBound(1);
        int width = _mapInfo.GetUpperBound(0);

        Vector2 boundMin = new Vector2(_tileSize.x * 0.5f, _tileSize.y * 0.5f);
        // Bounds run from half a tile in to half a tile short of the last index. For example,
        // upper bounds 5 and 6 give min (5, 5) and max (45, 60), including the extra 5 on y.
        Vector2 boundMax = new Vector2((width-0.5f) * _tileSize.x, (height-0.5f) * _tileSize.y + 5f);

        _touchCamera.BoundaryMin = boundMin;
        _touchCamera.BoundaryMax = boundMax;
    }

    public void OnMapClick(RaycastHit hit)
    {
        if(hit.collider==null)
        {
            return;
        }

        // Only colliders carrying a KingdomPrefab open kingdom info; other hits and misses do
        // nothing.
        var kingdomPrefab = hit.collider.GetComponent<KingdomPrefab>();
        if (kingdomPrefab == null)
        {
            return;
        }
        kingdomPrefab.ShowKingdomInfo();
    }

    public KingdomTooltip GetTooltip(Transform anchor, KingdomInfoCroppedEx kingdomInfo, KingdomsMapView map)
    {
        // Tooltips are cached by kingdom id and re-initialised on reuse, so each kingdom has at
        // most one tooltip object; none are removed from the list here.
        KingdomTooltip tooltip = _kingdomTooltips.Find(t => t.KingdomInfo.KingdomId == kingdomInfo.Info.KingdomId);

        if (tooltip == null)
        {
            tooltip = KingdomsMapTools.CreateTooltip(anchor, kingdomInfo, map);
            _kingdomTooltips.Add(tooltip);
        }
        else
        {
            tooltip.Init(anchor, kingdomInfo, map);
        }

        tooltip.gameObject.SetActive(true);
        return tooltip;
    }
}
