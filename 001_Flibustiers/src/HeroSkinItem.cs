/*
 * Shows one hero kind's avatar as a selectable list entry: Init stores the kind, click callback
 * and prefab index and binds, OnClick reports kind and index back, and UpdateState marks the entry
 * chosen when the passed kind matches its own.
 */
using System;
using Binding;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Shared;
using UnityEngine;
using UnityEngine.UI;

public class HeroSkinItem : APropertyBindableBehaviour
{
    private uint _item;
    private uint _choosenKind;
    private int _prefabIndex;

    private Action<uint, int> _onClickAction;

    [Bindable]
    private AsyncSprite Icon => Flibustiers.Client.System.Scripts.IconPreloader.LoadHeroAvatar((Flibustiers.Client.System.Scripts.HeroKind)_item);

    [Bindable]
    private bool IsChoosen => _choosenKind == _item;

    public void Init(uint heroKind, AsyncSprite sprite, Action<uint, int> onClickAction, int prefabIndex)
    {
        _item = heroKind;
        _prefabIndex = prefabIndex;
        _onClickAction = onClickAction;
        MakeBindReadyAndRebindAll();
    }

    public void OnClick()
    {
        // Init must run first, or the callback field is still null.
        _onClickAction(_item, _prefabIndex);
    }

    public void UpdateState(uint index)
    {
        _choosenKind = index;
        RebindAll();
    }
}
