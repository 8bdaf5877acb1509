/*
 * Lists map objects of a chosen location type and level range around the player's watchtower,
 * fetched page by page over RPC and shown in an infinite scroll that calls back through
 * IContentFiller. Open resets the filters and paging when the type filter changes or the player
 * has moved, then opens the window at the city cell of the highest-level watchtower. ActivateCore
 * builds the filter label lists, resets paging, requests the first page and subscribes to boost
 * and march changes. Every request increments _requestId, so only the newest response is applied;
 * each applied response appends its items sorted by distance and advances _pageLoadedCount. Filter
 * changes clear the items and page counters before requesting again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core;

public class Watchtower_NavigatorTab : Flibustiers.Client.Assets.System.Scripts.Components.GUI.ATab, IContentFiller
{
    [SerializeField] private InfiniteScroll _infiniteScroll = null;
    [SerializeField] private ScrollRect _itemsScroll = null;

    [Header("items")]
    [SerializeField] private WatchtowerItemCity _itemCity = null;
    [SerializeField] private WatchtowerItemGenerator _itemGenerator = null;
    [SerializeField] private WatchtowerItemMonster _itemMonster = null;
    
    /// <summary>
    /// Index into _locationTypesList. It is cast to ELocationType when a request is built, and
    /// index 0 is treated as the city type.
    /// </summary>
    private int _selectedTypeIndex;
    /// <summary>
    /// Index into CurrentLevels, where 0 means all levels.
    /// </summary>
    private int _selectedLevelIndex;

    /// <summary>
    /// City levels are grouped in steps of 3 up to 21, giving 7 ranges. Other map objects have
    /// levels 1 to 6.
    /// </summary>
    private const int CITY_LEVEL_STEP = 3;
    private const int MAX_CITY_LEVEL = 21;
    private const int MAX_MAP_OBJECT_LEVEL = 6;

    /// <summary>
    /// Copied from _selectedTypeIndex at each request. It selects the row prefab, the row type, the
    /// filter icon and the request fields.
    /// </summary>
    private ELocationType _selectedLocationType;

    /// <summary>
    /// Items from every loaded page, appended in arrival order.
    /// </summary>
    private List<WatchTowerObject> _items = new List<WatchTowerObject>();
    private List<string> _locationTypesList;
    private List<string> _cityLevels;
    private List<string> _levels;

    /// <summary>
    /// _totalFoundCount is the server's total match count. _pageCount is the number of pages the
    /// server reported. _pageLoadedCount is the page number sent with the next request. _requestId
    /// counts requests.
    /// </summary>
    uint _totalFoundCount;
    private uint _pageCount;
    private uint _pageLoadedCount;
    private uint _requestId;

    [Bindable] public bool IsLoading { get; private set; }
    /// <summary>
    /// This filter passes every item, so ItemsList and GetItemCount cover all of _items.
    /// </summary>
    Func<WatchTowerObject, bool> _filter = item => true;

    [Bindable]
    private string LocationTypeFilterValue
    {
        get { return _locationTypesList[_selectedTypeIndex]; }
    }

    /// <summary>
    /// Player location saved at the last Open and compared on the next Open to detect movement.
    /// </summary>
    KingdomLocation _myCoordinates;

    [Bindable]
    private string LocationLevelFilterValue
    {
        get { return CurrentLevels[_selectedLevelIndex]; }
    }

    [BindableDesc("Search range: {0}")]
    [Bindable]
    private string SearchRangeValue(string localeID)
    {
        // The watch radius comes from the boosts and is wrapped in a colour tag before being
        // inserted into the localized text.
        return string.Format(I2.Loc.ScriptLocalization.Get(localeID), string.Format("<color=#F1E2B4FF>{0}</color>",BoostBagEx.GetWatchRadius(BoostsBag)));
    }

    [BindableDesc("Found: {0}")]
    [Bindable]
    private string SearchResultValue(string localeID)
    {
        return string.Format(I2.Loc.ScriptLocalization.Get(localeID), string.Format("<color=#F1E2B4FF>{0}</color>", _totalFoundCount));
    }

    [Bindable]
    Binding.Collection Items
    {
        get { return new Binding.Collection(ItemsList); }
    }

    [Bindable]
    AsyncSprite FilterIcon
    {
        get { return IconPreloader.LoadMinimapIcon(_selectedLocationType); }
    }

    List<WatchTowerObject> ItemsList
    {
        // Builds a new list on every access.
        get { return this._items.Where(_filter).ToList(); }
    }

    List<string> CurrentLevels
    {
        get { return IsCityType ? _cityLevels : _levels; }
    }

    bool IsCityType
    {
        get { return _selectedTypeIndex == 0; }
    }

    public void Open(ELocationType? filter = null)
    {
        bool reset = false;
        if (filter.HasValue)
        {
            // A type reset is only considered when a filter is passed and it differs from the
            // current index.
            reset = _selectedTypeIndex != (int)filter.Value;
        }

        var mapCoordsUpdated =
            (_myCoordinates != null && (_myCoordinates.X != Game.State.MapManager.Context.User.Location.X || _myCoordinates.Y != Game.State.MapManager.Context.User.Location.Y));

        
        if (filter.HasValue)
        {
            _selectedTypeIndex = (int) filter.Value;
        }
        _myCoordinates = Game.State.MapManager.Context.User.Location;

        if ( reset || mapCoordsUpdated )
        {
            // Only the counters and level index are reset here. The old items are replaced when
            // the first page of the next request arrives.
            ClearPageCounter();
            _selectedLevelIndex = 0;
        }
        _totalFoundCount = 0;
        var targetIndex = Game.State.City.GetCellIdOfMaxLevelBuilding(BuildingType.WatchTower);
        // Without a watchtower building the window is not opened.
        if (targetIndex == null)
        {
            return;
        }

        OpenWindow(targetIndex);
    }

    protected override void ActivateCore(object data)
    {
        IsLoading = false;
        InitFilters();
        ClearPageCounter();
        // The first page is requested before the bindings are made ready.
        this.RequestNextItems();

        MakeBindReadyAndRebindAll();

        BoostsBag.ListenBoostChange(Lifetime, OnBoostBagChanged_UpdateRadius);
        // March updates are forwarded to the rows, and boost changes may reload the list.
        Game.State.MapManager.Context.UserMarches.SubscribeOnChanged(Lifetime, OnMarchUpdated);
    }

    void OnMarchUpdated(MarchInfo data)
    {
        // Forwards the march update to every row currently under the scroll, whether or not it is
        // visible.
        var allItems = _infiniteScroll.transform.GetComponentsInChildren<WatchtowerItem>();
        foreach (WatchtowerItem item in allItems)
        {
            item.OnMarchUpdated(data);
        }
    }

    void OnBoostBagChanged_UpdateRadius(SimpleBoostsList boosts)
    {
        // Only a change to the watchtower range boost causes the list to be cleared and requested
        // again.
        var hasRadiusUpdate = boosts.Boosts.Any(boost => boost.Kind == BoostKind.WatchTowerRangeValue);
        if (hasRadiusUpdate)
        {
            RaisePropertyChanged("SearchRangeValue");
            ClearPageCounter();
            _items.Clear();
            RequestNextItems();
            RebindItems();
        }
    }

    private void InitFilters()
    {
        _locationTypesList = new List<string>();
        foreach (ELocationType locationType in Enum.GetValues(typeof(ELocationType)))
        {
            if (locationType == ELocationType.Undefined)
            {
                continue;
            }
            _locationTypesList.Add(locationType.GetLocalizedName());
        }

        // Labels are "all levels" followed by levels 1 to 6, matching the indexes GetLevelBounds
        // expects.
        _levels = new List<string>{I2.Loc.ScriptLocalization.AllLevels };
        for (var i = 1; i <= MAX_MAP_OBJECT_LEVEL; i++)
        {
            _levels.Add(string.Format(I2.Loc.ScriptLocalization.LevelValue, i));
        }

        _cityLevels = new List<string>(8){I2.Loc.ScriptLocalization.AllLevels };
        // i runs from 1 to 7: index 1 gives 1 to 3, and index 7 gives 19 to 21.
        for (var i = 1; i <= MAX_CITY_LEVEL / CITY_LEVEL_STEP; i++)
        {
            int lowerBound,upperBound;
            GetCityLevelBounds(i, out lowerBound, out upperBound);
            _cityLevels.Add(string.Format(I2.Loc.ScriptLocalization.LevelRange, lowerBound, upperBound));
        }
    }

    void GetLevelBounds(int index, out int lowerBound, out int upperBound)
    {
        // Index 0 means levels 1 to 6. Any other index selects that single level, for example 4
        // gives 4 to 4.
        lowerBound = index <= 0 ? 1 : index;
        upperBound = index <= 0 ? 6 : index;
    }

    void GetCityLevelBounds(int index, out int lowerBound, out int upperBound)
    {
        // Example: index 3 gives (3 - 1) * 3 + 1 = 7 to 3 * 3 = 9, and index 0 gives 1 to 21.
        lowerBound = index <= 0 ? 1 : (index - 1)*CITY_LEVEL_STEP + 1;
        upperBound = index <= 0 ? MAX_CITY_LEVEL : index * CITY_LEVEL_STEP;
    }

    /// <summary>
    /// get min and max levels for filtering
    /// </summary>
    void GetCurrentLevelBounds(out int lowerBound, out int upperBound)
    {
        if ( IsCityType )
            GetCityLevelBounds(_selectedLevelIndex, out lowerBound, out upperBound);
        else
            GetLevelBounds(_selectedLevelIndex, out lowerBound, out upperBound);
    }

    WatchTowerRequest CurrentWatchtowerRequest
    {
        get
        {
            var bound1 = 0;
            var bound2 = 0;
            GetCurrentLevelBounds(out bound1, out bound2);
            // The generator kind and cell type are derived from _selectedLocationType. The hideout
            // flag is true only for InvadersLair, and the page sent is the next one to load.
            return new WatchTowerRequest
            {
                GeneratorKind = (int) _selectedLocationType.ToGeneratorKind(),
                ObjectType = (int) _selectedLocationType.ToCellType(),
                GeneratorIsMonsterHideout = _selectedLocationType == global::ELocationType.InvadersLair,
                PageNumber = _pageLoadedCount,
                Range = new ObjectLevelRange
                {
                    MinimalLevel = bound1,
                    MaximalLevel = bound2
                }
            };
        }
    }

    public void SaveCurrentToFastFilter()
    {
        // Saves a request built from the current filters, including the current page counter.
        Game.State.WatchtowerNavigationManager.SaveFastRequest(CurrentWatchtowerRequest);
    }

    private void RequestNextItems(bool refresh = true)
    {
        IsLoading = true;
        RaisePropertyChanged("IsLoading");
        _requestId++;
        // The id is captured so that a response for an older request is dropped once a newer
        // request has been sent.
        var currentRequestId = _requestId;
        // Must be set before CurrentWatchtowerRequest is read, since the request is built from
        // this field.
        _selectedLocationType = (ELocationType)_selectedTypeIndex;

        var request = CurrentWatchtowerRequest;
        Rpc.GetWatchTowerObjects(request).Then(response =>
        {
            if (currentRequestId != _requestId)
            {
                return;
            }
            
            IsLoading = false;
            RaisePropertyChanged("IsLoading");
            // The first page replaces the list and scrolls back to the first row.
            if (_pageLoadedCount == 0)
            {
                _items.Clear();
                _infiniteScroll.GoToListItem(0);
            }
            
            // Sorting by distance happens within each page only. Earlier pages are not re-sorted
            // when more are appended.
            var itemsToAdd = response.Objects.OrderBy(item => Game.State.MapManager.Context.User.Location.DistanceTo(item.Location));
            _items.AddRange(itemsToAdd);
            _pageCount = response.PagesCount;

            // Advances while the counter is at most the reported page count. With 3 pages it can
            // step through 1, 2, 3 and 4.
            if (_pageLoadedCount <= _pageCount )
                _pageLoadedCount++;
            _totalFoundCount = response.TotalFound;
            // Asks the infinite scroll to redraw with the new item count.
            _infiniteScroll.MarkForRefresh = true;
            RebindItems();
        });
    }
    
    private GameObject GetTargetPrefab(ELocationType currType)
    {
        // The prefab choice must stay in step with GetTargetTypeIndex: Town is city and type 0,
        // Invader is monster and type 1, and everything else is generator and type 2.
        if (currType == global::ELocationType.Town)
        {
            return _itemCity.gameObject;
        }
        else if (currType == global::ELocationType.Invader)
        {
            return _itemMonster.gameObject;
        }
        else
        {
            return _itemGenerator.gameObject;
        }
    }
    
    private int GetTargetTypeIndex(ELocationType currType)
    {
        if (currType == global::ELocationType.Town)
        {
            return 0;
        }
        else if (currType == global::ELocationType.Invader)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    private void RebindItems()
    {
        RaisePropertyChanged("FilterIcon");
        RaisePropertyChanged("SearchResultValue");
        RaisePropertyChanged("LocationLevelFilterValue");
    }

    public void LocationTypeFilterClick()
    {
        UI.OpenPopup(PopupId.ToggleListSelectorPopup, new ToggleListSelectorContent.Data
        {
            SelectedItem = _selectedTypeIndex,
            OnSelectAction = OnLocationTypeFilterChange,
            Title = I2.Loc.ScriptLocalization.LocationType,
            Values = _locationTypesList
        });
    }

    private void OnLocationTypeFilterChange(int selectedItem)
    {
        // Re-selecting the same type is ignored. Otherwise the level index goes back to 0 because
        // city and non-city types use different level lists.
        if (_selectedTypeIndex == selectedItem)
        {
            return;
        }
        _items.Clear();
        _selectedTypeIndex = selectedItem;
        _selectedLevelIndex = 0;
        ClearPageCounter();
        RequestNextItems();
        RebindItems();
        _infiniteScroll.RebuildContent();
    }

    public void OnScrollChanged(Vector2 offset)
    {
         // Loads more only when no request is pending, more pages remain, and the ScrollRect sits
         // at its top end, where verticalNormalizedPosition is 1.
         if (!IsLoading && _pageLoadedCount < _pageCount && Math.Abs(_itemsScroll.verticalNormalizedPosition - 1.0f) < float.Epsilon)
        {
            RequestNextItems();
        }
    }

    public void LocationLevelFilterClick()
    {
        // The popup title and its values both follow the city or non-city level list.
        string title = IsCityType ? I2.Loc.ScriptLocalization.ChooseTownLevel : I2.Loc.ScriptLocalization.ChooseLocationLevel;
        UI.OpenPopup(PopupId.ToggleListSelectorPopup, new ToggleListSelectorContent.Data
        {
            SelectedItem = _selectedLevelIndex,
            OnSelectAction = OnLocationLevelFilterChange,
            Title = title,
            Values = CurrentLevels
        });
    }

    void ClearPageCounter()
    {
        _pageLoadedCount = 0;
        _pageCount = 0;
    }

    private void OnLocationLevelFilterChange(int selectedItem)
    {
        if (_selectedLevelIndex == selectedItem)
        {
            return;
        }
        _items.Clear();
        _selectedLevelIndex = selectedItem;
        ClearPageCounter();
        RequestNextItems();
        RebindItems();
        _infiniteScroll.RebuildContent();
    }

    public void SetupItem(GameObject gObj, object data, bool isNew)
    {
        // Initializes a reused row with its item data.
        gObj.GetComponent<WatchtowerItem>().Init((WatchTowerObject)data);
    }

    



    public GameObject GetListItem(int index, int itemType, GameObject obj)
    {
        // Any passed-in object is destroyed, and a fresh prefab for the current type is created on
        // every call.
        if (obj != null)
        {
            Destroy(obj);
        }
        obj = Instantiate(GetTargetPrefab(_selectedLocationType));
        if (ItemsList[index] == null )
        {
            RaisePropertyChanged("ItemsList");
        }
        var wtItem = obj.GetComponent<WatchtowerItem>();
        var itemData = ItemsList[index];
        wtItem.Init(itemData);
        // The item's position is looked up at removal time, so earlier removals do not shift it.
        wtItem.OnItemDestroy += () =>
        {
            var i = _items.IndexOf(itemData);
            if (i < 0)
                return;
            _items.RemoveAt(i);
            // The scroll is only refreshed when the removed position is among the visible rows.
            if ( _infiniteScroll.GetVisibleIndexList().Contains(i))
                _infiniteScroll.MarkForRefresh = true;

        };

        var visible = _infiniteScroll.GetVisibleIndexList();
        // Rows near the end trigger the next page. Example: with 50 items and 10 visible, any
        // index from 40 upward calls CheckForLoadNextPage.
        if (index >= ItemsList.Count - visible.Count )
        {
            CheckForLoadNextPage();
        }
        
        return obj;
    }


    public void CheckForLoadNextPage()
    {
        if (!IsLoading && _pageLoadedCount <= _pageCount)
        {
            RequestNextItems();
        }
    }

    public int GetItemCount()
    {
        return _items.Where(_filter).Count();
    }

    public int GetItemType(int index)
    {
        // Every row gets the same type, because the list shows a single location type at a time.
        return GetTargetTypeIndex(_selectedLocationType);
    }

    protected override void DeactivateCore() { }
}
