/*
 * A toggle button for one minimap filter category. Init stores the type and the callback, gives
 * the icon its own copy of the material, switches the item on (which already calls the callback)
 * and rebinds the icon and the localized name. Each toggle reports the new state through the
 * callback and fades the shader's "_EffectAmount" to 0 when on and 1 when off. OnDestroy stops the
 * tweens and destroys the copied material.
 */
using System;
using Binding;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Flibustiers.Client.System.Scripts;

public class MiniMapSortingItem : APropertyBindableBehaviour
{
    [SerializeField] private Image _icon;
    
    private Action<bool, MiniMapSortingType> onChangedCallback;
    private bool _isEnabled;
    private Material _materialInstance;

    public MiniMapSortingType SortingType { get; set; }

    public bool IsEnabled
    {
        get => _isEnabled;
        // The callback is invoked without a null check, so Init assigns it before its first use of
        // this setter.
        set
        {
            _isEnabled = value;
            onChangedCallback.Invoke(_isEnabled, SortingType);
            
            _icon.material.DOKill();
            _icon.material.DOFloat(value ? 0: 1, "_EffectAmount", 0.3f);
        }
    }

    [Bindable]
    private AsyncSprite Icon => IconPreloader.LoadExternalSprite(GetSpriteName());
    [Bindable]
    private string Name => GetName();

    public enum MiniMapSortingType
    {
        Resources,
        Monsters,
        Ruins,
        MonsterLairs
    }

    public void Init(MiniMapSortingType sortingType, Action<bool, MiniMapSortingType> callback)
    {
        SortingType = sortingType;
        onChangedCallback = callback;
        
        // The copy keeps the effect tween from changing the material shared with other icons.
        _materialInstance = new Material(_icon.material);
        _icon.material = _materialInstance;
        IsEnabled = true;
        MakeBindReadyAndRebindAll();
    }

    private void OnDestroy()
    {
        if (_materialInstance != null)
        {
            _materialInstance.DOKill();
            Destroy(_materialInstance);
        }
    }
    
    public void OnClick()
    {
        IsEnabled = !IsEnabled;
    }

    /// <summary>
    /// Both the sprite name and the localization key are built from the enum name, e.g. Ruins gives
    /// "minimap_filter_Ruins" and "MiniMapSortingRuins".
    /// </summary>
    private string GetSpriteName()
    {
        return "minimap_filter_" + SortingType;
    }

    private string GetName()
    {
        return I2.Loc.ScriptLocalization.Get("MiniMapSorting" + SortingType);
    }
}
