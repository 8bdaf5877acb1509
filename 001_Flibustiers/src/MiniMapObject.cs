/*
 * Shows one marker on the minimap. Init stores the lifetime and info, sizes the image by object
 * type, rebinds the bindable properties (icon, label, flag) and sets the starting alpha:
 * watchtower objects start transparent and all others start opaque. The sprite name is picked from
 * the info by GetSpriteName. Clicking closes all UI and moves the map view to the object's
 * location. What the image shows depends on two things: the requested alpha in _alpha and the
 * _isShown switch. DoAlpha fades to the alpha only while the marker is shown, and fades to 0
 * otherwise.
 */
using System;
using Binding;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.System.Scripts;
using Utils;
using Object = UnityEngine.Object;
using Flibustiers.Client.Assets.System.Core;

public class MiniMapObject : APropertyBindableBehaviour
{
    [SerializeField] private Image _image;
    private Lifetime _lifetime;
    /// <summary>
    /// When false, every fade targets 0 whatever _alpha holds, so SetShown can hide and restore a
    /// marker without losing its alpha.
    /// </summary>
    private bool _isShown;
    /// <summary>
    /// Last alpha requested through DoAlpha. It is kept apart from the image colour so SetShown can
    /// fade back to it.
    /// </summary>
    private float _alpha = 0.123456f;

    [Bindable]
    private AsyncSprite Icon
    {
        // For Object cells the image is made fully transparent before the sprite is returned. In
        // both branches the sprite name comes from GetSpriteName.
        get
        {
            if (Info.type == KingdomCellObjectType.Object)
            {
                _image.color = Color.white.WithAlpha(0f);
                return IconPreloader.LoadExternalSprite(GetSpriteName());
            }
            
            return IconPreloader.LoadExternalSprite(GetSpriteName());
        }
    }

    [Bindable]
    private bool ShowLabel => !StringUtil.IsNullOrEmpty(LabelText);

    /// <summary>
    /// A flag appears only on watchtower objects whose relation is anything but Neutral.
    /// </summary>
    [Bindable]
    private bool ShowFlag => Info.isWatchTowerObject && Info.userCityRelation != UserCityRelation.Neutral;

    /// <summary>
    /// Exposed as Enum, with ReturnType giving the binding the concrete enum type.
    /// </summary>
    [Bindable(ReturnType = typeof(UserCityRelation))]
    private Enum UserCityRelationFlag => Info.userCityRelation;

    [Bindable]
    private string LabelText => Info.name;

    public MiniMapObjectInfo Info { get; set; }


    /// <summary>
    /// Info must be assigned before SetSize and MakeBindReadyAndRebindAll, because both read it.
    /// Passing needUpdate as true makes DoAlpha apply even when _alpha already equals the target.
    /// Returns this so callers can chain the call.
    /// </summary>
    public MiniMapObject Init(Lifetime lifetime, MiniMapObjectInfo info)
    {
        _lifetime = lifetime;
        Info = info;
        _isShown = true;
        SetSize();
        MakeBindReadyAndRebindAll();
        DoAlpha(info.isWatchTowerObject ? 0 : 1, true, true);
        return this;
    }

    public void OnClick()
    {
        Game.UI.Manager.CloseAll();
        Game.State.MapManager.View.Load((Point)Info.location);
    }

    private void OnImageLoaded()
    {
        // Stops any running tween on the image, so the 0.2 s fade is not overridden by an earlier
        // one.
        _image.DOKill();
        _image.DOFade(_isShown ? 1 : 0, 0.2f);
    }

    /// <summary>
    /// The monster-lair flag is checked before the type, so it wins over it: a Monster cell with
    /// isMonsterLair set gets the nest icon. An unknown relation falls back to green, an unknown
    /// generator to food, and any other type to the gray city.
    /// </summary>
    private string GetSpriteName()
    {
        if (Info.isMonsterLair)
        {
            return "minimap_icon_monster_nest";
        }
        switch (Info.type)
        {
            case KingdomCellObjectType.PassiveRuins:
                return "minimap_icon_ruin";
            case KingdomCellObjectType.Monster:
                return "minimap_icon_monster";
            case KingdomCellObjectType.UserCity:
                switch (Info.userCityRelation)
                {
                    case UserCityRelation.My:
                        return "minimap_icon_city_blue";
                    case UserCityRelation.Neutral:
                        return "minimap_icon_city_gray";
                    case UserCityRelation.Ally:
                        return "minimap_icon_city_green";
                    case UserCityRelation.Other:
                        return "minimap_icon_city_red";
                    default:
                        return "minimap_icon_city_green";
                }
            case KingdomCellObjectType.ResourceGenerator:
                switch (Info.generatorType)
                {
                    case KingdomCellGeneratorType.WoodGenerator:
                        return "minimap_icon_wood";
                    case KingdomCellGeneratorType.FoodGenerator:
                        return "minimap_icon_food";
                    case KingdomCellGeneratorType.GoldGenerator:
                        return "minimap_icon_gold";
                    case KingdomCellGeneratorType.IronGenerator:
                        return "minimap_icon_steel";
                    case KingdomCellGeneratorType.StoneGenerator:
                        return "minimap_icon_stone";
                    case KingdomCellGeneratorType.SilverGenerator:
                        return "minimap_icon_silver";
                    default:
                        return "minimap_icon_food";
                }
            case KingdomCellObjectType.AllianceHall:
                // The sprite name carries the hall id, e.g. ahId 3 gives "minimap_icon_ah_3".
                return $"minimap_icon_ah_{Info.ahId}";
            default:
                return "minimap_icon_city_gray";
        }
       
    }

    /// <summary>
    /// Side of the square icon: 200 for alliance halls, 100 for ruins and the player's own city,
    /// and the default 75 for everything else, including other users' cities.
    /// </summary>
    private void SetSize()
    {
        var size = 75f;
        switch (Info.type)
        {
            case KingdomCellObjectType.AllianceHall:
                size = 200;
                break;
            case KingdomCellObjectType.PassiveRuins:
                size = 100f;
                break;
            case KingdomCellObjectType.UserCity when Info.userCityRelation == UserCityRelation.My:
                size = 100f;
                break;
        }
        
        _image.rectTransform.sizeDelta = Vector2.one * size;
    }

    public void SetScale(float value)
    {
        transform.localScale = Vector3.one * value;
    }

    /// <summary>
    /// Requests within 0.1 of the current alpha are ignored unless needUpdate is set; e.g. _alpha
    /// 0.95 and value 1 returns at once. The marker takes raycasts, and so clicks, only at value 1
    /// or more. The immediate path uses a zero-length fade.
    /// </summary>
    public void DoAlpha(float value, bool isImmidiate = false, bool needUpdate = false)
    {
        if (Math.Abs(_alpha - value) < 0.1f && !needUpdate)
        {
            return;
        }

        _image.raycastTarget = value >= 1;
        _alpha = value;
        if (isImmidiate)
        {
            _image.DOFade(_isShown ? value : 0, 0f);
            return;
        }

        _image.DOKill();
        _image.DOFade(_isShown ? value : 0, 0.3f).SetEase(Ease.InOutQuad);
    }

    /// <summary>
    /// Re-applies the stored alpha with the animated fade. needUpdate is true because the value
    /// itself has not changed.
    /// </summary>
    public void SetShown(bool isShown)
    {
        _isShown = isShown;
        DoAlpha(_alpha, false, true);
    }

    public struct MiniMapObjectInfo
    {
        public KingdomLocation location;
        public KingdomCellObjectType type;
        public KingdomCellGeneratorType generatorType;
        public int ahId;
        public UserCityRelation userCityRelation;
        public string name;
        public bool isMonsterLair;
        public bool isWatchTowerObject;
    }

    /// <summary>
    /// How a city relates to the player. Neutral is the default value of the field.
    /// </summary>
    public enum UserCityRelation
    {
        Neutral,
        My,
        Ally,
        Other,
    }
}
