/*
 * Lists booster categories, one row per BoostKind, in an infinite scroll that this class fills as
 * its IContentFiller. FillBoosters builds the kind list from enabled booster shop items, placing
 * kinds that have an active booster ahead of the rest. _openedCategory holds the expanded kind, or
 * -1 when none is expanded; clicking a row toggles it. _scrollData holds a scroll position saved
 * on apply, deactivation or a shown popup. The next FillBoosters restores that position and clears
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class BoostersShopCategoriesTab : AnItemsTab, IContentFiller
{
    public BoostersShopCategoriesTab()
    {
    }

    [SerializeField]
    InfiniteScroll _infiniteScroll;

    [SerializeField]
    BoostersShopCategoriesItem _categoryPrefab;
    
    ScrollData _scrollData;

    /// <summary>
    /// Row order as last built by FillBoosters. GetItemCount and GetListItem index straight into
    /// this list.
    /// </summary>
    readonly List<BoostKind> _categories = new List<BoostKind>();

    /// <summary>
    /// Holds the expanded kind cast to int, or -1 for none.
    /// </summary>
    int _openedCategory = -1;

    public void Open()
    {
        // Clears the expanded row and any saved position so a fresh open starts from a rebuilt,
        // collapsed list.
        this._openedCategory = -1;
        this._scrollData = null;
        this.OpenWindow(null);
    }

    protected override void ActivateCore(object data)
    {
        // The list is rebuilt only on forward navigation; returning through history keeps the
        // existing rows. The marker subscription rebuilds it on booster changes for as long as the
        // tab is active.
        if (this.HistoryMovingForward)
        {
            this.FillBoosters();
        }
        Game.State.Boosters.SubscribeMarkerChanged(Lifetime, a => this.FillBoosters());
        this._infiniteScroll.RefreshContent();
    }

    void FillBoosters()
    {
        var activeIndex = 0;
        var boostKind = -1;
        // Records the kind at the saved scroll index before the list is cleared, so the position
        // can be mapped to that kind's new row afterwards.
        if (this._scrollData != null && _categories.Count > _scrollData.scrolToIndex)
        {
            boostKind = (int)_categories[_scrollData.scrolToIndex];
        }
        this._categories.Clear();
        foreach (var shopItem 
            in Game.Data.GetAllShopItems().Where(a => a.IsEnabled && (new ItemId(a.Id)).Kind == ItemKind.Booster))
        {
            var kind = Game.Data.GetBooster(shopItem.Id).Value.Kind;
            var activeBooster = Game.State.Boosters.GetActiveBooster(kind);
            // Several shop items can share a kind; only the first one adds a row.
            if (_categories.Contains(kind))
            {
                continue;
            }
            // Active kinds go to the front. Start with [A,B] and active C: C is inserted at 0,
            // giving [C,A,B] and activeIndex 1. Then active D is inserted at 1, giving [C,D,A,B].
            // When the list holds only active kinds, Add places the kind directly after them.
            if (activeBooster != null && _categories.Count > activeIndex)
            {
                this._categories.Insert(activeIndex++, kind);
                continue;
            }
            this._categories.Add(kind);
        }
        if (this._scrollData != null)
        {
            if (boostKind != -1)
            {
                // IndexOf gives -1 if the remembered kind no longer has a row.
                this._scrollData.scrolToIndex = this._categories.IndexOf(
                (BoostKind)boostKind);
            }
            // With a saved position the content is refreshed at that spot. Without one it is
            // rebuilt from scratch.
            this._infiniteScroll.RefreshContent(_scrollData);
            this._scrollData = null;
        }
        else
        {
            this._infiniteScroll.RebuildContent();
        }
        this._scrollData = null;
    }

    #region IContentFiller
    public GameObject GetListItem(int index, int itemType, GameObject obj)
    {
        // Reuses the row object the scroll hands back, or instantiates the prefab when it passes
        // null.
        obj = obj ?? UnityEngine.Object.Instantiate(this._categoryPrefab.gameObject);
        var boostersShopCategoriesItem = obj.GetComponent<BoostersShopCategoriesItem>();
        var boostKind = this._categories[index];
        boostersShopCategoriesItem.Init(index, boostKind, (int)boostKind == this._openedCategory, OnCategoryClick, OnApplyBoost);
        boostersShopCategoriesItem.gameObject.SetActive(true);
        // Each row's height is set from the item's own reported size.
        boostersShopCategoriesItem.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, boostersShopCategoriesItem.GetItemSize());
        return obj;
    }

    void OnCategoryClick(int itemIndex, BoostKind boostKind)
    {
        // Clicking the expanded kind collapses it, and clicking any other kind expands that one
        // instead. Only one kind is open at a time.
        this._openedCategory = this._openedCategory == (int)boostKind ? -1 : (int)boostKind;
        if (this._openedCategory != -1)
        {
            this.StartCoroutine(this.RefreshAndScroll(itemIndex));
        }
        else
        {
            this._infiniteScroll.RefreshContent();
        }
    }

    IEnumerator RefreshAndScroll(int itemIndex)
    {
        this._infiniteScroll.RefreshContent();
        // Waits one frame after the refresh before scrolling, so the scroll runs against the
        // refreshed content.
        yield return null;
        this._infiniteScroll.ScrollToListItem(itemIndex, InfiniteScroll.ListAnchor.Beginning);
    }

    /// <summary>
    /// Saves the scroll position so the next FillBoosters can restore it. If the kind has no active
    /// booster yet, the target becomes this row with zero offset, and after the rebuild that kind's
    /// new index is scrolled to.
    /// </summary>
    void OnApplyBoost(int itemIndex, BoostKind boostKind)
    {
        var activeBooster = Game.State.Boosters.GetActiveBooster(boostKind);
        if (activeBooster != null)
        {
            this._scrollData = this._infiniteScroll.SaveScrollPosition().ToScrollData();
            return;
        }
        this._scrollData = this._infiniteScroll.SaveScrollPosition().ToScrollData();
        this._scrollData.scrolToIndex = itemIndex;
        this._scrollData.contentOffset = 0f;
    }

    public int GetItemCount()
    {
        return this._categories.Count;
    }

    public int GetItemType(int index)
    {
        // Every row uses the same item type.
        return 0;
    }
    #endregion

    protected override void DeactivateCore()
    {
        // Keeps the scroll position across deactivation. The next FillBoosters uses it.
        this._scrollData = this._infiniteScroll.SaveScrollPosition().ToScrollData();
        base.DeactivateCore();
    }

    public override void PopupWillShown()
    {
        this._scrollData = this._infiniteScroll.SaveScrollPosition().ToScrollData();
    }
}
