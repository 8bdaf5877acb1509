/*
 * Popup describing one inventory gem: its icon, name, count, rarity and the boosts of its current
 * level. The caller's GemInfoData sets the mode. An InsertAction makes it an insert dialog;
 * failing that, a RemoveAction makes it a remove dialog; otherwise it shows plain info. Show
 * builds the boost rows before binding. The insert and remove buttons step back through UI history
 * before calling the caller's callback.
 */
using System;
using BelneVo.Flibustiers.Common.Api;
using Binding;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using UnityEngine;
using I2.Loc;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine.Events;

public class GemInfoContent : PopupContent
{
    public class GemInfoData
    {
        public InventoryItem Gem;
        public UnityAction RemoveAction;
        public UnityAction<GemId> InsertAction;
    }
    
    [SerializeField] private Transform _itemsContainer;
    
    [SerializeField] private BoostItemWidget _itemPrefab;
    private GemInfoData _data;

    private GemInfoPopupState _state;

    [Bindable]
    private AsyncSprite GemIcon
    {
        get { return  IconPreloader.LoadIcon(_data.Gem);  }
    }

    [Bindable]
    private string GemName
    {
        get { return _data.Gem.GetLocalizedName(); }
    }

    [Bindable]
    private string GemCount
    {
        get { return "x" + _data.Gem.Count; }
    }

    [Bindable]
    private bool CanFuse
    {
        // Fusing needs at least four gems of a kind: a count of 3 gives false, 4 gives true.
        get { return _data.Gem.Count >= 4; }
    }

    [Bindable(ReturnType = typeof(ItemRarityKind))]
    private Enum Rarity
    {
        get { return _data.Gem.Rarity; }
    }

    [Bindable(ReturnType = typeof(GemInfoPopupState))]
    private Enum WindowState { get { return _state; } }

    protected override void Show(object data)
    {
        _data =data as GemInfoData;
        if (_data == null)
        {
            return;
        }
        // Insert wins when both callbacks are set.
        if (_data.InsertAction != null)
        {
            _state = GemInfoPopupState.Insert;
        }
        else if (_data.RemoveAction != null)
        {
            _state = GemInfoPopupState.Remove;
        }
        else
        {
            _state = GemInfoPopupState.Info;
        }

        _title = _data.Gem.GetLocalizedName();

        FillBonuses();
        MakeBindReadyAndRebindAll();
        base.Show(data);
    }

    private void FillBonuses()
    {
        // Old rows are deactivated first because Destroy only removes objects at the end of the
        // frame.
        foreach (Transform child in _itemsContainer)
        {
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }

        GemDescriptor gemInfo = Game.Data.GetGemDescriptor(_data.Gem.CroppedId);
        // Picks the level whose GemId equals this item's id; with no match, no rows are created.
        GemLevelDescriptor currLevel = gemInfo.Levels.Find(g => g.GemId == _data.Gem.Itemid);

        if (currLevel != null)
        {
            foreach (SimpleBoostValue value in currLevel.Boosts)
            {
                BoostItemWidget b = Instantiate(_itemPrefab);
                // Passing false keeps the prefab's local layout instead of preserving its world
                // position.
                b.transform.SetParent(_itemsContainer, false);
                b.gameObject.SetActive(true);

                b.Initialize(value);
            }
        }
    }

    public void Fuse()
    {
    }

    public void  Remove()
    {
        Game.UI.Manager.Back(true);
        _data.RemoveAction();
    }

    public void Insert()
    {
        // Steps back twice before calling InsertAction with the gem's item id, where Remove steps
        // back once.
        Game.UI.Manager.Back(true);
        Game.UI.Manager.Back(true);
        _data.InsertAction(new GemId {Id = _data.Gem.Itemid});
    }
}
