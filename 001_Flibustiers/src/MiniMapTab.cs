/*
 * Drives a zoomable, scrollable mini map tab. ActivateCore builds the map once per enable: it
 * spawns markers for the player's city, alliance halls, alliance members and watch-tower objects,
 * with the last two arriving through asynchronous RPC replies. It then sizes the watch zone around
 * the player's city and starts an intro zoom toward that city. Every marker goes into
 * _objectsList, which zoom updates and the sorting toggles walk to rescale, show or hide markers.
 * Zoom tweens scale _itemToZoom around the pointer, and each tween step calls OnMapZoomed, which
 * fires _onMapZoomedSignal for the zoomed background. Any user scroll or zoom kills the intro
 * sequence, and a click on the map asks to jump to that kingdom location.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Binding;

using DG.Tweening;

using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;


using Map.Objects;
using Map.Utils;

using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using BelneVo.Flibustiers.Common.Utils;

using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

using Utils;

using static MiniMapSortingItem;

public class MiniMapTab : AnItemsTab
{
    [Space]
    [SerializeField]
    private MiniMapAnimationController animController;

    [SerializeField]
    private TrapezeBound bounds;

    [SerializeField]
    private MiniMapObject _miniMapObjectPrefab;

    [SerializeField]
    private RectTransform _mapRectTransform;

    [SerializeField]
    private Image _watchTowerZone;

    [SerializeField]
    private CanvasGroup _watchTowerCanvasGroup;

    /// <summary>
    /// Divides the watch zone's height, turning its circle into an ellipse: with coefficient 2 and
    /// a radius of 100, the zone is 200 wide and 100 tall.
    /// </summary>
    [SerializeField]
    [Range(1f, 3f)]
    private float _widthToHeightCoef;

    [SerializeField]
    private MiniMapBackZoomedController zoomedBackController;

    [Header("ObjectsRoots")]
    [SerializeField]
    private RectTransform _navigationCornersRoot;

    [SerializeField]
    private RectTransform _watchTowerObjects;

    [SerializeField]
    private RectTransform _allianceMembersRoot;

    [SerializeField]
    private RectTransform _allianceHallsRoot;

    [SerializeField]
    private RectTransform _userCityRoot;

    [Header("Sorting")]
    [SerializeField]
    private RectTransform _sortingItemsParent;

    [SerializeField]
    private MiniMapSortingItem _sortingPrefab;

    [SerializeField]
    private RectTransform _sortingButtonArrow;

    [SerializeField]
    private CanvasGroup _sortingGroupCanvas;

    private bool _isSortingButtonsOpened;

    [Header("Zoom")]
    [Range(0f, 1f)]
    [SerializeField]
    private float _initZoomValueFrom;

    [Range(0f, 1f)]
    [SerializeField]
    private float _initZoomValueTo;

    /// <summary>
    /// Allowed overscroll past the normalized 0..1 range. OnScrollRectValueChanged divides it by
    /// twice the current scale, so the map may drift further when zoomed out than when zoomed in.
    /// </summary>
    [Range(0f, 5f)]
    [SerializeField]
    private float _scrollLimitX;

    [Range(0f, 5f)]
    [SerializeField]
    private float _scrollLimitY;

    [SerializeField]
    private RectTransform _itemToZoom;

    [SerializeField]
    private float _scaleSpeed;

    /// <summary>
    /// _minScale and _maxScale clamp every zoom. _minScale is also the scale at which markers have
    /// size one, and the watch-tower threshold is measured against it.
    /// </summary>
    [SerializeField]
    private float _minScale;

    [SerializeField]
    private float _maxScale;

    [Header("InfoPanel")]
    [SerializeField]
    private CanvasGroup _infoPanel;

    [SerializeField]
    private RectTransform _staticItemToZoom;

    /// <summary>
    /// Every marker spawned since the last activation, including those added later by RPC replies;
    /// zoom rescaling and the sorting filters act on this list.
    /// </summary>
    private List<MiniMapObject> _objectsList;

    private bool _isInfoPanelOpened;

    /// <summary>
    /// Set on the first activation and cleared only in OnDisable, so a repeated activation
    /// re-creates the zoom signal but not the markers.
    /// </summary>
    private bool _opened;

    private MiniMapObject _userCity;

    private MapBackgroundCell[,] _mapBackDatas;

    private Signal<float> _onMapZoomedSignal;

    /// <summary>
    /// Owns the FpsManager registration of _itemToZoom. It lives from OnEnable until OnDisable or
    /// the next OnEnable, and nulls this field when terminated.
    /// </summary>
    private BelneVo.Flibustiers.Client.Api.Lifetimes.LifetimeDefinition _scrollLifetimeDefinition;

    /// <summary>
    /// Intro zoom started by MoveToUserCity; user scrolling or zooming kills it so the animation
    /// does not fight the input.
    /// </summary>
    private Sequence _initZoomSeq;

    /// <summary>
    /// -1 means the sorting group's resting X has not been captured yet. InitSortingGroup records
    /// it once, and later slides are offsets from it.
    /// </summary>
    private float _iniSortingGroupX = -1;

    [Bindable]
    private AsyncSprite BackImage
    {
        get
        {
            var resultSprite = IconPreloader.LoadExternalSprite("mini_map_background");
            if (resultSprite != null)
            {
                // Notifies animController at once if the sprite is already ready or there is no
                // live Lifetime to subscribe with; otherwise it notifies when the load completes
                // within Lifetime.
                if (resultSprite.IsReady || Lifetime == null || Lifetime.IsTerminated)
                {
                    animController.OnImageLoaded();
                }
                else
                {
                    resultSprite.SubscribeOnLoaded(Lifetime, _ =>
                                                             {
                                                                 animController.OnImageLoaded();
                                                             });
                }
            }

            return resultSprite;
        }
    }

    [Bindable]
    private AsyncSprite BackZoomedImage => IconPreloader.LoadExternalSprite("mini_map_background_zoomed");

    /// <summary>
    /// Wraps the current hall list in a new Collection on each read.
    /// </summary>
    [Bindable]
    private Collection AllianceHallsInfoList => new Collection(Game.State.AllianceHallManager.AllianceHalls);

    protected override void OnEnable()
    {
        base.OnEnable();
        // Ends any previous scroll lifetime before defining a new one, so only one registration
        // lifetime is alive at a time.
        if (_scrollLifetimeDefinition != null)
        {
            _scrollLifetimeDefinition.Terminate();
        }

        _scrollLifetimeDefinition = BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetimes.Define(EternalLifetime.Instance);
        // Clearing the field on termination lets OnDisable and OnEnable tell whether a live
        // definition exists.
        _scrollLifetimeDefinition.Lifetime.AddAction(() =>
                                                     {
                                                         _scrollLifetimeDefinition = null;
                                                     });
        if (Game.FpsManager != null)
        {
            // The registration is bound to the scroll lifetime, so it ends when OnDisable
            // terminates that lifetime.
            Game.FpsManager.RegisterTransformChange(_scrollLifetimeDefinition.Lifetime, _itemToZoom);
        }
    }

    private void OnDisable()
    {
        if (_scrollLifetimeDefinition != null)
        {
            _scrollLifetimeDefinition.Terminate();
        }

        _opened = false;
    }

    protected override void ActivateCore(object data)
    {
        // The signal and the zoomed background controller are rebuilt on every activation, before
        // the _opened guard, and both take the current Lifetime.
        _onMapZoomedSignal = new Signal<float>(Lifetime);
        zoomedBackController.Init(Lifetime, _onMapZoomedSignal, bounds);

        // Markers built by an earlier activation are kept until the tab is disabled.
        if (_opened)
        {
            return;
        }

        _opened = true;

        Game.CoroutineProvider.StartCoroutine(FitContentSize());

        animController.Init();

        // The list must exist before any spawn below, and the RPC callbacks also add to it.
        _objectsList = new List<MiniMapObject>();
        var mapBackDatas = Resources.Load<TextAsset>("Data/backgrounds");

        _mapBackDatas = MapBackgroundCellSerializer.FromBytes(mapBackDatas.bytes);

        ClearContainer(_navigationCornersRoot);
        ClearContainer(_watchTowerObjects);
        ClearContainer(_allianceMembersRoot);
        ClearContainer(_allianceHallsRoot);
        ClearContainer(_userCityRoot);

        // Each call sends its own request and spawns markers when its reply arrives. The last call
        // asks for monster-hideout generators, which the sorting filters treat as lairs rather
        // than resources.
        SpawnWatchTowerObject(KingdomCellObjectType.UnloadedRuins, KingdomCellGeneratorType.Monster);
        SpawnWatchTowerObject(KingdomCellObjectType.PassiveRuins, KingdomCellGeneratorType.Monster);
        SpawnWatchTowerObject(KingdomCellObjectType.ResourceGenerator, KingdomCellGeneratorType.Bonus);
        SpawnWatchTowerObject(KingdomCellObjectType.ResourceGenerator, KingdomCellGeneratorType.Tavern);
        SpawnWatchTowerObject(KingdomCellObjectType.ResourceGenerator, KingdomCellGeneratorType.Siniestro);
        SpawnWatchTowerObject(KingdomCellObjectType.ResourceGenerator, KingdomCellGeneratorType.Fleet);
        SpawnWatchTowerObject(KingdomCellObjectType.ResourceGenerator, KingdomCellGeneratorType.Navy);
        SpawnWatchTowerObject(KingdomCellObjectType.ResourceGenerator, KingdomCellGeneratorType.Binnacle);
        SpawnWatchTowerObject(KingdomCellObjectType.ResourceGenerator, KingdomCellGeneratorType.Monster, true);

        if (Game.State.AlliancesManager.UserAllianceId != null)
        {
            // Alliance members arrive asynchronously. The player's own entry is skipped, since the
            // player's city gets its own marker below.
            Game.Rpc.GetAllianceMembers(Game.State.AlliancesManager.UserAllianceId).Then(result =>
                           {
                               if (result == null)
                               {
                                   return;
                               }

                               foreach (var member in result.Members
                                                            .Where(m => !m.UserId.IsPlayer()))
                               {
                                   SpawnObject(member.UserLocation, _allianceMembersRoot)
                                       .Init(Lifetime, new MiniMapObject.MiniMapObjectInfo
                                                       {
                                                           location = member.UserLocation,
                                                           type = KingdomCellObjectType.UserCity,
                                                           userCityRelation = MiniMapObject.UserCityRelation.Ally,
                                                           name = member.CityName
                                                       });
                               }
                           });
        }

        // Halls are read synchronously from the current state, and each marker carries its hall id
        // and localized name.
        foreach (var nz in Game.State.AllianceHallManager.AllianceHalls)
        {
            SpawnObject(nz.Info.Location, _allianceHallsRoot).Init(Lifetime,
                                                                   new MiniMapObject.MiniMapObjectInfo
                                                                   {
                                                                       location = nz.Info.Location,
                                                                       type = KingdomCellObjectType.AllianceHall,
                                                                       ahId = nz.Info.HallId.Id,
                                                                       name = nz.Info.GetLocalizedName()
                                                                   });
        }

        // Kept in a field because the watch zone and MoveToUserCity position themselves from this
        // marker.
        _userCity = SpawnObject(Game.State.MapManager.Context.User.Location, root: _userCityRoot)
           .Init(Lifetime, new MiniMapObject.MiniMapObjectInfo
                           {
                               location = Game.State.MapManager.Context.User.Location,
                               type = KingdomCellObjectType.UserCity,
                               name = Game.State.StartUserInfo.CityName,
                               userCityRelation = MiniMapObject.UserCityRelation.My
                           });

        // Init circle zone.
        var radius = BoostBagEx.GetWatchRadius(Game.State.BoostsBag) *
                     bounds.GetTrapezeWidthAtGivenHeight(Game.State.MapManager.Context.User.Location.Y) /
                     512f;
        // The watch radius is scaled by the trapeze width at the player's row over 512, then
        // widened by a tenth. For example, radius 50 with width 1024 gives 100, then 110, so the
        // zone below becomes 220 wide.
        radius *= 1.1f;
        var radiusSize = new Vector2(radius * 2, radius * 2 / _widthToHeightCoef);
        _watchTowerZone.rectTransform.sizeDelta = radiusSize;
        // Centers the zone on the player's city marker.
        _watchTowerZone.rectTransform.anchoredPosition = _userCity.GetComponent<RectTransform>().anchoredPosition;

        // Resets the zoom to its minimum. OnMapZoomed below then brings markers that were spawned
        // at the previous scale back to scale one.
        _itemToZoom.localScale = new Vector3(_minScale, _minScale);
        _itemToZoom.pivot = new Vector2(0.5f, 0.5f);
        // The info panel starts transparent at zero scale until InfoButtonClick grows it.
        _infoPanel.alpha = 0f;
        _infoPanel.transform.localScale = Vector3.zero;

        _sortingItemsParent.ClearChilds();
        // Creates one toggle per sorting type, each reporting through OnSortingChanged.
        foreach (MiniMapSortingType type in Enum.GetValues(typeof(MiniMapSortingType)))
        {
            var item = Instantiate(_sortingPrefab, _sortingItemsParent);
            item.Init(type, OnSortingChanged);
            item.gameObject.SetActive(true);
        }

        InitSortingGroup();

        // Applies the marker scale, the watch-tower fade and the first signal value for the reset
        // zoom.
        OnMapZoomed();

        Game.CoroutineProvider.StartCoroutine(MoveToUserCity());

        // Raising the change makes the binding reread BackImage, which starts the background load
        // and its loaded notification.
        RaisePropertyChanged(nameof(BackImage));
    }

    private IEnumerator MoveToUserCity()
    {
        // Runs after the frame ends, once ActivateCore and that frame's layout have completed.
        yield return new WaitForEndOfFrame();

        Transform current = transform;
        Canvas canvas = null;

        // Walks to the top of the hierarchy and keeps the last Canvas found, which is the
        // outermost one; its worldCamera is used for the screen conversions below.
        while (current != null)
        {
            Canvas canvasInCurrent = current.GetComponent<Canvas>();
            if (canvasInCurrent != null)
            {
                canvas = canvasInCurrent;
            }

            current = current.parent;
        }

        // Moving the content by minus the city's position centers the city, and the clamp then
        // keeps that position within the overscroll limits.
        _itemToZoom.anchoredPosition = -_userCity.GetComponent<RectTransform>().anchoredPosition;
        OnScrollRectValueChanged();

        Vector2 mousePos = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, _userCity.transform.position);

        // Both tweens are built immediately, focused on the city's screen point. The first has
        // zero duration, and the second waits one second and eases in and out over 1.5 seconds.
        _initZoomSeq = DOTween.Sequence()
                              .Append(OnScrollRectZoom(_initZoomValueFrom, mousePos, canvas.worldCamera, 0))
                              .Append(OnScrollRectZoom(_initZoomValueTo, mousePos, canvas.worldCamera, 1.5f)
                               .SetDelay(1)
                               .SetEase(Ease.InOutQuad));
    }

    private MiniMapObject SpawnObject(KingdomLocation location, Transform root)
    {
        var prefabCopy = Instantiate(_miniMapObjectPrefab);
        prefabCopy.transform.SetParent(root);
        prefabCopy.GetComponent<RectTransform>().anchoredPosition = bounds.KingdomLocationToLocalPos(location);
        // Cancels out the current zoom so that markers look the same size at any zoom: with
        // _minScale 0.5 and content scale 1.5, a new marker gets scale 1/3. Late RPC markers
        // therefore match the markers already rescaled by OnMapZoomed.
        prefabCopy.transform.localScale = Vector2.one * _minScale / _itemToZoom.localScale.x;
        prefabCopy.gameObject.SetActive(true);
        // Registering here is what lets zoom and sorting reach every marker.
        _objectsList.Add(prefabCopy);
        return prefabCopy;
    }

    private void SpawnWatchTowerObject(KingdomCellObjectType type, KingdomCellGeneratorType generatorType, bool invadersLair = false)
    {
        // Asks for objects of one cell type and generator kind, within levels 0 to 6.
        Game.Rpc
             .GetWatchTowerObjects(new WatchTowerRequest
                                   {
                                       GeneratorKind = (int) generatorType,
                                       ObjectType = (int) type,
                                       GeneratorIsMonsterHideout = invadersLair,
                                       Range = new ObjectLevelRange
                                               {
                                                   MinimalLevel = 0,
                                                   MaximalLevel = 6
                                               }
                                   })
             .Then(result =>
                   {
                       if (result == null)
                       {
                           return;
                       }

                       foreach (var resource in result.Objects)
                       {
                           // Owner-less objects stay Neutral. Owned ones start as Other and become
                           // Ally for the player's alliance, and My is checked last so it wins
                           // when the owner is the player.
                           var relationToCurrentUser = MiniMapObject.UserCityRelation.Neutral;
                           if (resource.UserInfo != null)
                           {
                               relationToCurrentUser = MiniMapObject.UserCityRelation.Other;
                               if (resource.UserInfo.AllianceInfo.IsMyAlliance())
                               {
                                   relationToCurrentUser = MiniMapObject.UserCityRelation.Ally;
                               }

                               if (resource.UserInfo.UserId.IsPlayer())
                               {
                                   relationToCurrentUser = MiniMapObject.UserCityRelation.My;
                               }
                           }

                           // Markers fade in to full opacity, but the whole watch-tower layer
                           // stays invisible while the zoom is at or below three times _minScale.
                           SpawnObject(resource.Location, _watchTowerObjects)
                              .Init(Lifetime,
                                    new MiniMapObject.MiniMapObjectInfo
                                    {
                                        location = resource.Location,
                                        type = type,
                                        generatorType = generatorType,
                                        isWatchTowerObject = true,
                                        isMonsterLair = invadersLair,
                                        userCityRelation = relationToCurrentUser
                                    })
                              .DoAlpha(1);
                       }
                   });
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        var localPos = default(Vector2);
        // Converts the click into _mapRectTransform's local space, which bounds then maps to a
        // kingdom location.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_mapRectTransform,
                                                                eventData.position,
                                                                eventData.enterEventCamera,
                                                                out localPos);

        KingdomLocation location = bounds.LocalPosToKingdomLocation(localPos);
        Game.UI.OpenPopup(PopupId.GoToCoordinatesConfirmPopup, new GoToCoordinatesConfirmContent.Data
                                                                {
                                                                    Location = location,
                                                                    SuccessCallback = () =>
                                                                                      {
                                                                                          // Runs only after the player confirms: all UI closes
                                                                                          // before the map view loads the chosen location.
                                                                                          Game.UI.Manager.CloseAll();
                                                                                          Game.State.MapManager.View.Load(location);
                                                                                      }
                                                                });
    }

    public void OnScrollRectValueChanged()
    {
        // Any user scroll cancels the intro zoom.
        _initZoomSeq.Kill();
        Vector2 anchoredPosition = _scrollRect.normalizedPosition;
        // Allowed overscroll shrinks as zoom grows: a limit of 1 at scale 2 gives 0.25, so each
        // axis is clamped to -0.25..1.25. Both axes use the X scale, which zoom keeps equal to Y.
        var maxDeltaX = _scrollLimitX / _itemToZoom.localScale.x / 2;
        var maxDeltaY = _scrollLimitY / _itemToZoom.localScale.x / 2;
        // Writes back only when the position is out of range, so an in-range position is left
        // untouched and the corrected value lands inside the range.
        if (anchoredPosition.x < 0 - maxDeltaX || anchoredPosition.y < 0 - maxDeltaY ||
            anchoredPosition.x > 1 + maxDeltaX || anchoredPosition.y > 1 + maxDeltaY)
        {
            _scrollRect.normalizedPosition = new Vector2(Mathf.Clamp(anchoredPosition.x, 0 - maxDeltaX,
                                                                     1 + maxDeltaX),
                                                         Mathf.Clamp(anchoredPosition.y, 0 - maxDeltaY,
                                                                     1 + maxDeltaY));
        }
    }

    public void OnScrollRectZoom(float delta, Vector2 focusPosition, Camera eventCamera)
    {
        // Input-driven zoom cancels the intro and animates over a quarter second.
        _initZoomSeq.Kill();
        OnScrollRectZoom(delta, focusPosition, eventCamera, 0.25f);
    }

    public Tweener OnScrollRectZoom(float delta, Vector2 focusPosition, Camera eventCamera, float duration)
    {
        // A zero delta does nothing and returns no tweener.
        if (Mathf.Abs(delta) <= float.Epsilon)
        {
            return null;
        }

        // Scale grows in proportion to itself: at scale 1, with _scaleSpeed 0.5 and delta 0.2, the
        // target is 1.1. It is then clamped to _minScale.._maxScale, with Z kept at 1.
        var scale = _itemToZoom.localScale.x + _itemToZoom.localScale.x * _scaleSpeed * delta;

        var scaleVector = (Vector3.one * Mathf.Clamp(scale, _minScale, _maxScale))
                         .SetZ(1);

        // Stops the running scale tween, so the new one starts from the current scale.
        _itemToZoom.DOKill();
        var tweener = _itemToZoom.DOScale(scaleVector, duration)
                                 .OnUpdate(OnMapZoomed);

        Vector2 mouseDelta;
        // The focus point is read in the non-scaling _staticItemToZoom, then remapped from the
        // content's size to 0..1 so that the pivot sits under the pointer and scaling grows around
        // it.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_staticItemToZoom, focusPosition, eventCamera, out mouseDelta);
        Vector2 pivot
            = new Vector2(Math2.Remap01(mouseDelta.x, 0 - _itemToZoom.sizeDelta.x / 2, _itemToZoom.sizeDelta.x / 2),
                          Math2.Remap01(mouseDelta.y, 0 - _itemToZoom.sizeDelta.y / 2, _itemToZoom.sizeDelta.y / 2));
        _itemToZoom.SetPivot(pivot);
        return tweener;
    }

    public float GetNormalizedScale()
    {
        // Gives the current scale relative to the _minScale.._maxScale range, which
        // _onMapZoomedSignal carries.
        return Math2.Remap01(_itemToZoom.localScale.x, _minScale, _maxScale);
    }

    private void OnMapZoomed()
    {
        // Watch-tower markers show only beyond three times the minimum scale, for example above
        // 1.5 when _minScale is 0.5.
        bool showWatchTowerObjects = _itemToZoom.localScale.x / _minScale > 3;
        _watchTowerCanvasGroup.DOFade(showWatchTowerObjects ? 1 : 0, 0.5f)
                              .SetEase(Ease.OutQuad);
        // Gives each marker the inverse of the zoom, so it keeps its screen size.
        _objectsList.ForEach(o =>
                             {
                                 o.SetScale(_minScale / _itemToZoom.localScale.x);
                             });

        // This signal was passed to zoomedBackController in ActivateCore.
        _onMapZoomedSignal.Fire(GetNormalizedScale());
    }

    private void OnSortingChanged(bool value, MiniMapSortingType type)
    {
        // Each sorting type picks markers by their info. Only watch-tower markers can match,
        // because city and hall markers carry other types and no lair flag. Resources leaves out
        // hideout generators, which MonsterLairs handles.
        switch (type)
        {
            case MiniMapSortingType.Monsters:
                _objectsList.Where(o => o.Info.type == KingdomCellObjectType.UnloadedRuins).ForEach(a =>
                                                                                                    {
                                                                                                        a.SetShown(value);
                                                                                                    });
                break;
            case MiniMapSortingType.MonsterLairs:
                _objectsList.Where(o => o.Info.isMonsterLair).ForEach(a =>
                                                                      {
                                                                          a.SetShown(value);
                                                                      });
                break;
            case MiniMapSortingType.Resources:
                _objectsList.Where(o => o.Info.type == KingdomCellObjectType.ResourceGenerator && !o.Info.isMonsterLair).ForEach(a =>
                                                                                                    {
                                                                                                        a.SetShown(value);
                                                                                                    });
                break;
            case MiniMapSortingType.Ruins:
                _objectsList.Where(o => o.Info.type == KingdomCellObjectType.PassiveRuins).ForEach(a =>
                                                                                            {
                                                                                                a.SetShown(value);
                                                                                            });
                break;
        }
    }

    public void InfoButtonClick()
    {
        // Opening grows the panel to full scale with an overshoot. Closing shrinks it to 0.75
        // while it fades out, and the earlier fade is killed first.
        _isInfoPanelOpened = !_isInfoPanelOpened;
        _infoPanel.DOKill();
        _infoPanel.transform.DOScale(_isInfoPanelOpened ? 1f : 0.75f, 0.15f)
                  .SetEase(_isInfoPanelOpened ? Ease.OutBack : Ease.OutQuad);
        _infoPanel.DOFade(_isInfoPanelOpened ? 1 : 0, 0.15f);
    }

    /// <summary>
    /// Waits for the end of this frame and one more frame, then, on the PC build, widens the
    /// content to 3400 while keeping its height.
    /// </summary>
    public IEnumerator FitContentSize()
    {
        yield return new WaitForEndOfFrame();
        yield return null;
        if (Game.IsPCVersion)
        {
            _itemToZoom.sizeDelta = new Vector2(3400, _itemToZoom.sizeDelta.y);
        }
    }

    private void InitSortingGroup()
    {
        _isSortingButtonsOpened = false;
        // Captures the resting X only once, so a later activation does not take the already
        // shifted position as home.
        if (_iniSortingGroupX == -1)
        {
            _iniSortingGroupX = _sortingItemsParent.anchoredPosition.x;
        }

        // Applies the closed state instantly: 40 units left of home, transparent, not
        // interactable, with the arrow unrotated.
        _sortingItemsParent.DOAnchorPosX(_isSortingButtonsOpened ? _iniSortingGroupX : _iniSortingGroupX - 40f, 0f);
        _sortingGroupCanvas.alpha = 0f;
        _sortingGroupCanvas.interactable = _isSortingButtonsOpened;
        _sortingButtonArrow.DORotate(Vector3.forward * 0, 0);
    }

    public void OpenSortingButtons()
    {
        // Each click toggles the group, sliding it home or 40 units left over 0.4 seconds, fading
        // it, and turning the arrow to 180 or 0 degrees. Earlier tweens are killed first so that
        // rapid clicks do not stack.
        _isSortingButtonsOpened = !_isSortingButtonsOpened;

        _sortingItemsParent.DOKill();
        _sortingItemsParent.DOAnchorPosX(_isSortingButtonsOpened ? _iniSortingGroupX : _iniSortingGroupX - 40f, 0.4f)
                           .SetEase(Ease.OutExpo);
        _sortingGroupCanvas.DOKill();
        _sortingGroupCanvas.DOFade(_isSortingButtonsOpened ? 1 : 0, 0.2f);
        _sortingGroupCanvas.interactable = _isSortingButtonsOpened;

        _sortingButtonArrow.DOKill();
        _sortingButtonArrow.DORotate(Vector3.forward * (_isSortingButtonsOpened ? 180 : 0), 0.2f);
    }

    /// <summary>
    /// Fills one widget's Image and Name values from an AllianceHallEssentialInfo item; data of any
    /// other type is ignored.
    /// </summary>
    public void SetupAllianceHallsInfo(GameObject obj, object data, bool isNew)
    {
        var info = data as AllianceHallEssentialInfo;
        if (info == null)
        {
            return;
        }

        var widget = obj.GetComponent<GenericBindableWidget>();
        widget.SetValue("Image", IconPreloader.LoadMiniMapIcon(info.Info));
        widget.SetValue("Name", info.Info.GetLocalizedName());
    }

    /// <summary>
    /// Only notifies the animation controller; the markers and _opened persist until OnDisable.
    /// </summary>
    protected override void DeactivateCore()
    {
        animController.OnClose();
    }
}
