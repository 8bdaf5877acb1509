/*
 * Shows one pair of hero skins, a male and a female variant, and reports clicks to the caller.
 * Init derives both skin ids from a prefab index and binds the icons. A click passes the chosen id
 * and this item's group index to the callback, and the owner then calls UpdateState with the
 * selected id so each item can mark which one is chosen.
 */
using UnityEngine;

#region Usings

using System.Collections.Generic;
using Binding;

#endregion

public class SkinClassItem : APropertyBindableBehaviour
{
    private uint _maleItem;
    private uint _femaleItem;

    private uint _choosenIndex;
    private int _groupIndex;

    private System.Action<uint, int> _onClickAction;

    [Bindable]
    AsyncSprite CategoryIcon => Flibustiers.Client.System.Scripts.IconPreloader.LoadHeroClassIcon((Flibustiers.Client.System.Scripts.HeroKind)_maleItem);

    [Bindable]
    AsyncSprite MaleIcon => Flibustiers.Client.System.Scripts.IconPreloader.LoadHeroAvatar((Flibustiers.Client.System.Scripts.HeroKind)_maleItem);

    [Bindable]
    AsyncSprite FemaleIcon => Flibustiers.Client.System.Scripts.IconPreloader.LoadHeroAvatar((Flibustiers.Client.System.Scripts.HeroKind)_femaleItem);

    /// <summary>
    /// An id outside this pair leaves both flags false.
    /// </summary>
    [Bindable]
    private bool IsMaleSkinChoosen => _choosenIndex == _maleItem;
    
    [Bindable]
    private bool IsFemaleSkinChoosen => _choosenIndex == _femaleItem;

    [Bindable]
    private string GroupIndex => _groupIndex.ToString();

 

    public void Init(uint prefabIndex, List<AsyncSprite> sprites, System.Action<uint, int> onClickAction, int groupIndex)
    {
        _groupIndex = groupIndex;
        // Ids come in pairs: prefab index 3 gives male id 6 and female id 7.
        _maleItem = prefabIndex * 2;
        _femaleItem = _maleItem + 1;
        _onClickAction = onClickAction;
        MakeBindReadyAndRebindAll();
    }

    public void OnClick(uint index)
    {
        _onClickAction(index, _groupIndex);
    }

    public void UpdateState(uint index)
    {
        _choosenIndex = index;
        RebindAll();
    }

    public void OnFemaleClick()
    {
        OnClick(_femaleItem);
    }

    public void OnMaleClick()
    {
        OnClick(_maleItem);
    }
}
