/*
 * Builds the events list. Activation subscribes Renew to calendar changes for the tab's Lifetime
 * and runs it once. Renew clears the container, shows or hides the single clan-wars and shield
 * widgets, fills the boost events, and then adds one header per ladder time kind, in the order
 * InProgress, Upcoming, Forever. Each header's selected index is kept in _selectedIds, which is
 * recreated only on forward navigation, so going back keeps the earlier selections.
 */
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class Events_Tab : AnItemsTab
{
	[SerializeField] private Events_TabBoostItem _itemBoostPrefab;
	[SerializeField] private Events_TabItem _itemPrefab;
	[SerializeField] private Events_TabBoostItem _shieldEventPrefab;
	[SerializeField] private Events_TabClanWarsItem _clanWarsEventPrefab;
	[SerializeField] private ScrollRect _scrollrect;
	
	[Bindable]
	private UnityEngine.Color ShadowColor => UnityEngine.Color.white.WithAlpha(
		1 - Mathf.Pow(Mathf.Clamp01(_scrollrect.verticalNormalizedPosition), _scrollrect.content.sizeDelta.y * 0.01f));

	protected override void ActivateCore(object data)
	{
		Game.State.EventsCalendarManager.ListenEventsCalendarChanged(Lifetime, Renew);

		Renew();
		if (HistoryMovingForward)
		{
			ResetScrollPosition();
		}
		MakeBindReadyAndRebindAll();
	}

	private Dictionary<LadderTimeKind, int> _selectedIds;

	private void Renew()
	{
		// Always hidden first; FillShieldEvent shows it again only when a shield event exists.
		_shieldEventPrefab.gameObject.SetActive(false);
		
		if (HistoryMovingForward)
		{
			_selectedIds = new Dictionary<LadderTimeKind, int>();
		}
		ClearContainer(_itemsContainer);

		FillClanWarsEvent();
		FillShieldEvent();
		FillEvents();
		
		FillLadders(LadderTimeKind.InProgress);
		FillLadders(LadderTimeKind.Upcoming);
		FillLadders(LadderTimeKind.Forever);
	}

	private void FillShieldEvent()
	{
		var item = Game.State.EventsCalendarManager.GetShieldEvent();

		if (item == null)
		{
			_shieldEventPrefab.gameObject.SetActive(false);
			return;
		}
		
		_shieldEventPrefab.gameObject.SetActive(true);
		_shieldEventPrefab.CalendarEvent = item;
	}
	
	private void FillClanWarsEvent()
	{
		var item = Game.State.EventsCalendarManager.GetClanWarsTournamentEvent();
		
		if (item == null)
		{
			_clanWarsEventPrefab.gameObject.SetActive(false);
			return;
		}
		
		_clanWarsEventPrefab.gameObject.SetActive(true);
		_clanWarsEventPrefab.Init();
	}

	private void FillEvents()
	{
		var events = Game.State.EventsCalendarManager.GetEvents();

		FillItems(_itemsContainer, _itemBoostPrefab, events,
			OnEventBoostFilled);
	}

	private void OnEventBoostFilled(Events_TabBoostItem item, CalendarItemData _item)
	{
		item.CalendarEvent = _item;
	}

	private void FillLadders(LadderTimeKind kind)
	{
		var ladders = Game.State.EventsCalendarManager.GetLadders(kind);

		// A kind seen for the first time starts at index 0, even when it has no ladders.
		if (!_selectedIds.ContainsKey(kind))
		{
			_selectedIds.Add(kind, 0);	
		}
		

		if (ladders != null && ladders.Count > 0)
		{
			var header = Instantiate(_itemPrefab, _itemsContainer);
			header.gameObject.SetActive(true);
			// The callback writes the choice back, so the next Renew gives the header the same
			// selection.
			header.Init(kind, _selectedIds[kind], (int newSelectedId) => { _selectedIds[kind] = newSelectedId; });
		}
	}

	public void OnScrollviewValueChanged()
	{
		// Tells the binding to recompute ShadowColor for the new scroll position.
		RaisePropertyChanged(nameof(ShadowColor));
	}

	private void OnEventsBoostChanged(KimgdomEventBoostList eventBoostList)
	{
		Renew();
	}

	public enum TaskProgressKind
	{
		NewTask,
		UpcomingTask,
		CompleteTask,
	}

	public enum TaskType
	{
		Personal,
		Clan,
		Global,
	}
}
