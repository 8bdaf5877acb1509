/*
 * Places a UI tooltip for one kingdom over a fixed world point on the map canvas. It exposes
 * bindable properties for the kingdom's name, its top alliance banner and whether it is the
 * player's native kingdom. Init stores the point, the info and the map view, positions the
 * tooltip, rebinds all properties and sets up the emblem. Update then re-projects the point every
 * frame so the tooltip follows camera moves, and localization changes trigger a rebind while info
 * is set.
 */
using Binding;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Assets.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;

public class KingdomTooltip : APropertyBindableBehaviour
{
    [SerializeField] KingdomEmblemPrefab _emblemPrefab;
    RectTransform _rectTransform;

    Vector3 _position;
    
    KingdomInfoCroppedEx _info;
    [Bindable]
    string KingdomName { get { return _info.Info.KingdomId.GetKingdomLocalizedName(); } }
    [Bindable]
    bool ShowTopAllianceBanner { get { return _info.Info.TopAlliance != null; } }
    [Bindable]
    AllianceBanner TopAllianceBanner { get { return _info.Info.TopAlliance.AllianceBanner; } }
    [Bindable]
    bool IsMyKingdom { get { return Game.State.StartUserInfo.NativeKingdomId == _info.Info.KingdomId; } }

    public KingdomInfoCropped KingdomInfo { get { return _info.Info; } }

    KingdomsMapView _map;

    public void Init(Transform target, KingdomInfoCroppedEx info, KingdomsMapView map)
    {
        // Only the target's position at Init time is kept, not the transform, so later movement of
        // the target is not followed.
        _position = target.position;
        _info = info;
        _map = map;
        _rectTransform = GetComponent<RectTransform>();
        SetPosition();
        MakeBindReadyAndRebindAll();
        // Removing the handler before adding it keeps a single handler when Init runs again on a
        // reused tooltip, as GetTooltip in the map view does.
        LocalizationManager.OnLocalizeEvent -= OnLocalizationChanged;
        LocalizationManager.OnLocalizeEvent += OnLocalizationChanged;

        BindEmblem();
    }

    public void BindEmblem()
    {
        if (_emblemPrefab != null)
        {
            _emblemPrefab.Init(_info);
        }
    }

    void OnLocalizationChanged()
    {
        if (_info != null)
        {
            RebindAll();
        }
    }

    public void UpdateContent()
    {
        SetPosition();
    }

    void Update()
    {
        SetPosition();
    }

    void SetPosition()
    {
        _rectTransform.anchoredPosition = WorldToCanvas(_map.Canvas, _position, _map.Camera);
    }

    public Vector2 WorldToCanvas(Canvas canvas, Vector3 worldPosition, Camera camera)
    {
        Vector3 viewportPosition = camera.WorldToViewportPoint(worldPosition);
        RectTransform canvasRect = canvas.GetComponent<RectTransform>();

        // Maps viewport 0..1 to an offset from the canvas centre. For example, viewport x 0.75 on
        // a 1000-wide canvas gives 750 - 500 = 250.
        return new Vector2(viewportPosition.x * canvasRect.sizeDelta.x - canvasRect.sizeDelta.x * 0.5f,
                                viewportPosition.y * canvasRect.sizeDelta.y - canvasRect.sizeDelta.y * 0.5f);
    }

    void OnDestroy()
    {
        LocalizationManager.OnLocalizeEvent -= OnLocalizationChanged;
    }
}
