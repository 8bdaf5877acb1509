/*
 * Binds one kingdom's data to its map object. Init stores the data and map, creates a tooltip at
 * the anchor and registers this object with the map. ShowKingdomInfo later opens the kingdom info
 * window.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class KingdomPrefab : MonoBehaviour
{
    private KingdomInfoCroppedEx _kingdomInfo;

    private KingdomsMapView _map;

    [SerializeField] private Transform _anchor;
    
    public Transform Anchor
    {
        get { return _anchor; }
    }

    public KingdomInfoCroppedEx KingdomInfo
    {
        get { return _kingdomInfo; }
    }

    public void Init(KingdomInfoCroppedEx kingdomInfo, KingdomsMapView map)
    {
        _kingdomInfo = kingdomInfo;
        _map = map;
        _map.GetTooltip(_anchor, kingdomInfo, map);
        _map.AddKingdomToDictionary(kingdomInfo, this);
    }

    public void ShowKingdomInfo()
    {
        // Opens tab 0 of the window with the stored data, which stays null until Init has run.
        Flibustiers.Client.Assets.System.Core.Game.UI.Manager.GetTab(WindowId.KingdomInfo, 0).Open(_kingdomInfo);
    }
}
