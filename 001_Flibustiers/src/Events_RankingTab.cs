/*
 * Shows a ladder's paged ranking list for one league at a time, with one cache per league filter.
 * ActivateCore clears all state, stores the ladder and assigns Filter. Filter either redraws a
 * cached league or calls LoadNextPage, which fetches one page over RPC and appends it to that
 * league's cache. The InfiniteScroll pulls rows through the IContentFiller methods, which tell
 * participant rows apart from a trailing loader row. The loader row is added only after a full
 * page and calls LoadNextPage when clicked.
 */
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class Events_RankingTab : AnItemsTab, IContentFiller
{
	[SerializeField] private LadderItemWidget _itemPrefab;
	[SerializeField] private InfiniteScroll _infiniteScroll;
	
	[Bindable]
	private string SelectedLeague => ScriptLocalization.Get("League" + (_activeLeagueFilter + 1));

	[Bindable]
	private string TimerInfoText => ScriptLocalization.Get((LadderTimeKind)_ladder.LadderInfo.TimeKind + "_Timer");
	
	[Bindable]
	private bool ShowTimer => _ladder.LadderInfo.TimeKind != (int)LadderTimeKind.Forever;
	
	[Bindable]
	private string TimerText => GetTimerText();

	/// <summary>
	/// TypeOfTheLeague is one-based, so league 3 matches filter 2.
	/// </summary>
	[Bindable] private bool IsMyLeague => Filter == _ladder.LadderInfo.TypeOfTheLeague - 1;

	[Bindable]
	private bool IsMyLeagueIndex(int index) => index == _ladder.LadderInfo.TypeOfTheLeague - 1;
	
	[Bindable]
	private bool NoParticipant => CurrentInfo.CacheList.Count == 0 && !IsMyLeague;

	[Bindable] private string Points => _ladder.MyPoints.ToCommaString();

	[Bindable]
	private string RankingPosition
	{
		get
		{
			// Position is shown only while viewing the player's own league; every other filter
			// shows "-".
			if (Filter != _ladder.LadderInfo.TypeOfTheLeague - 1)
			{
				return "-";
			}

			_position = _myLadderInfo == null ? 0 : _myLadderInfo.MyPosition;
			_totalCount = _myLadderInfo == null ? 0 : _myLadderInfo.TotalParticipants;

			// Missing ladder info leaves both values at 0, which also yields "-".
			return _position == 0 || _totalCount == 0 ? "-" : string.Format(ScriptLocalization.RankingPositionOverAll, _position, _totalCount);
		}
	}

	[Bindable]
	public int Filter
	{
		get => _activeLeagueFilter;
		set
		{
			// ActivateCore resets the filter to -1 first, so the first real assignment never
			// returns here.
			if (_activeLeagueFilter == value)
			{
				return;
			}

			// Saves the scroll position of the league being left, so coming back to it restores
			// that position.
			if (_participantCache.ContainsKey(_activeLeagueFilter))
			{
				_participantCache[_activeLeagueFilter].ScrollPosition =
					_infiniteScroll.verticalNormalizedPosition;
			}

			_activeLeagueFilter = value;
			_activeLeague = (LeagueType)(_activeLeagueFilter + 1);

			// Collapses any expanded row when the league changes.
			_restoredItemId = -1;

			// A cached league is redrawn without a request. Otherwise LoadNextPage creates the
			// cache entry through CurrentInfo, so the lookup below finds a key on both paths.
			if (_participantCache.ContainsKey(_activeLeagueFilter))
			{
				RefreshInfiniteScroll();
				RebindAll();
			}
			else
			{
				LoadNextPage();
			}

			_infiniteScroll.verticalNormalizedPosition = _participantCache[_activeLeagueFilter].ScrollPosition;
		}
	}

	private int _activeLeagueFilter = -1;

	private LeagueType _activeLeague;

	private int _position;
	private int _totalCount;

	private LadderLeagueCache CurrentInfo
	{
		get
		{
			// Reading this property has a side effect: it adds an empty cache for an unseen
			// filter.
			if (!_participantCache.ContainsKey(_activeLeagueFilter))
			{
				_participantCache.Add(_activeLeagueFilter, new LadderLeagueCache());
			}

			return _participantCache[_activeLeagueFilter];
		}
	}
	
	[SerializeField] protected PageLoader _loaderPrefab;

	protected PageLoader _loader;
	protected virtual int ItemsPerPage => 20;

	private MyLadderLeagueInfo _ladder;

	private MyLadderInfo _myLadderInfo;

	private int _restoredItemId = -1;

	/// <summary>
	/// Keyed by the zero-based filter and cleared on every activation and on close.
	/// </summary>
	private Dictionary<int, LadderLeagueCache> _participantCache = new Dictionary<int, LadderLeagueCache>();

	protected override void ActivateCore(object data)
	{
		// Forward navigation installs a back callback that restores the window title; backward
		// navigation removes it.
		if (HistoryMovingForward)
		{
			if (_ladder != null)
			{
				Game.UI.Manager.SetBackCallback(() =>
				{
					ParentWindow.SetLocalizedTitle(_ladder.LadderInfo.ParentLadderId.DescriptorId.GoalKind.GetLocalizedName());

					return false;
				});
			}
		}
		else
		{
			Game.UI.Manager.SetBackCallback(null);
		}

		_position = 0;
		_totalCount = 0;
		// Set to -1 so the Filter assignment below always counts as a change and loads data.
		_activeLeagueFilter = -1;
		_infiniteScroll.RebuildContent();
		ResetScrollPosition();
		_participantCache.Clear();
		_myLadderInfo = null;

		if (data != null && data is MyLadderLeagueInfo)
		{
			_ladder = (MyLadderLeagueInfo) data;
			ClearContainer(_itemsContainer);
			// A ClanWars league is shown under the Granite filter; any other type is used as it
			// is.
			_activeLeague = (LeagueType) (_ladder.LadderInfo.TypeOfTheLeague == (int) LeagueType.ClanWars
				                              ? (int) LeagueType.Granite
				                              : _ladder.LadderInfo.TypeOfTheLeague);
			ParentWindow.SetLocalizedTitle(_ladder.LadderInfo.ParentLadderId.DescriptorId.GoalKind
				                              .GetLocalizedName());

		  Filter = (int) _activeLeague - 1;

			MakeBindReadyAndRebindAll();
		}
	}

	private string GetTimerText()
	{
		if (_ladder == null || _ladder.LadderInfo == null)
		{
			return string.Empty;
		}

		// The stored UTC ticks are read as spans, so the timer is the start (Upcoming) or end
		// (InProgress) minus the current UTC time; other kinds show nothing.
		if (_ladder.LadderInfo.TimeKind == (int) LadderTimeKind.Upcoming)
		{
			var startTicks = new System.TimeSpan(_ladder.LadderInfo.UTCStartTicks);
			return startTicks.Subtract(new System.TimeSpan(System.DateTime.UtcNow.Ticks)).ToTimerStr(true);
		}

		if (_ladder.LadderInfo.TimeKind == (int) LadderTimeKind.InProgress)
		{
			var endTicks = new System.TimeSpan(_ladder.LadderInfo.UTCEndTicks);
			return endTicks.Subtract(new System.TimeSpan(System.DateTime.UtcNow.Ticks)).ToTimerStr(true);
		}

		return string.Empty;
	}

	protected void LoadNextPage()
	{
		// Upcoming ladders fetch nothing; only the loader row is removed.
		if (_ladder.LadderInfo.TimeKind == (int)LadderTimeKind.Upcoming)
		{
		  AddLoaderIfNeeded(false);
		  return;
    }

		if (_loader != null)
		{
			_loader.SetLoadingState(true);
		}

		var limit = ItemsPerPage;
		// The cache is captured before the async call, so the reply fills the league that asked
		// for it even if Filter changes meanwhile.
		var cache = CurrentInfo;
		// CurrentPage starts at 1, so page 1 starts at offset 0 and page 3 at offset 40.
		var startOffset = cache.CurrentPage * ItemsPerPage - ItemsPerPage;

		var request = new LadderParticipantsRangeRequest
		              {
			              LadderId = _ladder.LadderInfo.ParentLadderId,
			              LeagueType = _activeLeague,
			              Limit = limit,
			              StartOffset = startOffset
		              };

		Game.Rpc.GetLadderParticipants(request).Then(info =>
		{
			if (info.MyLadderInfo != null)
			{
				_myLadderInfo = info.MyLadderInfo;
			}

			var lst = new List<object>();
			info.Participants.ForEach(item => lst.Add(item));
			// The old loader marker is dropped before appending, so it can only ever sit at the
			// end.
			cache.CacheList.RemoveAll(o => o.GetType() == typeof(PageLoader.PageLoaderData));
			cache.CacheList.AddRange(lst);

			RebindAll();

			// The page number advances only when a reply arrives.
			cache.CurrentPage++;

			// Only a full page of 20 suggests more may exist; a shorter page ends the list.
			if (info.Participants.Count == ItemsPerPage)
			{
				cache.CacheList.Add(new PageLoader.PageLoaderData());
			}
			RefreshInfiniteScroll();
		});
	}

	private void RefreshInfiniteScroll()
	{
		_infiniteScroll.RefreshContent();
	}

	private void AddLoaderIfNeeded(bool need)
	{
		CurrentInfo.CacheList.RemoveAll(o => o.GetType() == typeof(PageLoader.PageLoaderData));

		if (need)
		{
			CurrentInfo.CacheList.Add(new PageLoader.PageLoaderData());
		}
	}
	
	#region IContentFiller

    public GameObject GetListItem(int index, int itemType, GameObject obj)
    {
	    // Type 0 is a participant row whose rank is index + 1; any other type is the loader row.
	    if (itemType == 0)
	    {
		    if (obj == null)
		    {
			    obj = Instantiate(_itemPrefab.gameObject);
		    }

		    var widget = obj.GetComponent<LadderItemWidget>();

		    widget.Init((LadderParticipantInfo) CurrentInfo.CacheList[index],
			    index + 1, _ladder.LadderInfo.ParentLadderId.DescriptorId.ParticipantKind, index + 1 == _restoredItemId);

		    widget.OnClickAction = (ind) =>
		                           {
			                           // Clicking the expanded row collapses it; clicking another
			                           // row expands only that one, and the refresh resizes the
			                           // rows.
			                           _restoredItemId = ind == _restoredItemId ? -1 : ind;
		                           	
			                           _infiniteScroll.RefreshContent();
		                           };

		    var rt = obj.GetComponent<RectTransform>();
		    // Expanded rows are 208 high and all other rows are 128.
		    rt.sizeDelta = new Vector2(rt.sizeDelta.x, index + 1 == _restoredItemId ? 208 : 128);

		    return obj;
	    }

	    if (obj == null)
	    {
		    obj = Instantiate(_loaderPrefab.gameObject);
	    }

	    var loader = obj.GetComponent<PageLoader>();
	    loader.InitForce();
	    loader.OnClick = LoadNextPage;
	    return obj;
    }

    public int GetItemCount()
	{
		return CurrentInfo.CacheList.Count;
	}

	public int GetItemType(int index)
	{
		// Out of range gives -1, a participant gives 0, and anything else (the loader marker)
		// gives 1.
		if (index >= CurrentInfo.CacheList.Count)
		{
			return -1;
		}

		return CurrentInfo.CacheList[index].GetType() == typeof(LadderParticipantInfo) ? 0 : 1;
	}
	
	#endregion

	protected override void OnClose()
	{
		ClearContainer(_itemsContainer);
		_participantCache.Clear();
	}

	private class LadderLeagueCache
	{
		/// <summary>
		/// Mixes participant infos with at most one trailing loader marker.
		/// </summary>
		public List<object> CacheList = new List<object>();
		public int CurrentPage = 1;
		public float ScrollPosition = 1f;
	}
}
