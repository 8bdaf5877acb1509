/*
 * Holds the compensation data sent by the server and shows the compensation popup. Initialize
 * listens for a game state change under a one-shot lifetime, and ShowPopup ends that lifetime, so
 * this listener shows the popup at most once. A new compensation notification adds the entry,
 * calls ShowPopup again and notifies the appear listeners. Cancellations only remove entries and
 * show nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

using BelneVo.Flibustiers.Common.Api;

public class ClientCompensationManager : AClientManager
{
	private CompensationsData _state;
	private readonly List<Action> _listenersOnCompensationAppear;
	/// <summary>
	/// This lifetime is defined under Game.Lifetime, not cya, and exists only to carry the first
	/// state-change subscription.
	/// </summary>
	private readonly LifetimeDefinition _onceActionLifetime;

	public ClientCompensationManager(Lifetime lifetime)
	{
		cya = lifetime;
		_onceActionLifetime = Lifetimes.Define(Game.Lifetime);
		_listenersOnCompensationAppear = new List<Action>();

	}

	public CompensationsData GetState { get { return _state; } }

	public bool HasCompensation
	{
		get
		{
			// Null state, null list and empty list all count as having no compensation.
			return _state != null && _state.CompensationList != null && _state.CompensationList.Count > 0;
		}
	}

	public override IEnumerator Initialize()
	{
		Game.Manager.ListenStateChanged(_onceActionLifetime.Lifetime, ShowPopup);
		yield return true;
	}

	public void SetState(CompensationsData state)
	{
		_state = state;
	}

	public void OnCompensationAppear(AddCompensationNotification notif)
	{
		// This requires SetState to have stored a state with a non-null list first.
		_state.CompensationList.Add(notif);
		ShowPopup();
		// The listeners are copied to an array before iterating, so a listener that changes the
		// list cannot break the loop.
		foreach (var listener in _listenersOnCompensationAppear.ToArray())
			listener();
	}

	public void OnCompensationCanceled(CancelCompensationNotification notif)
	{
		// Every entry with the cancelled id is removed; an unknown id changes nothing.
		_state.CompensationList.RemoveAll(c => c.CompensationId == notif.CompensationId);
	}

	private void ShowPopup()
	{
		// No popup is shown while a tutorial is running, but the one-shot lifetime still ends
		// below either way.
		if (HasCompensation)
			if (!Game.TutorialManager.TutorialInProgress)
				Game.Run(cya, ShowPopupDelayed());
		_onceActionLifetime.Terminate();
	}

	private IEnumerator ShowPopupDelayed()
	{
		// Opening waits two frames and then 0.1 seconds of scaled game time.
		yield return null;
		yield return null;
		yield return new UnityEngine.WaitForSeconds(0.1f);
		Game.UI.OpenPopup(PopupId.CompensationPopup, _state);
	}

	public void ListenCompensationAppear(Lifetime lifetime, Action action)
	{
		// The action is kept for the intersection of the manager's lifetime and the caller's.
		var lt = Lifetimes.CreateIntersection(cya, lifetime).Lifetime;
		_listenersOnCompensationAppear.Add(lt, action);
	}

	private AddCompensationNotification GetOldestCompensation()
	{
		var oldest = new AddCompensationNotification();
		if (_state == null || _state.CompensationList.Count == 0)
		{
			return oldest;
		}

		oldest = _state.CompensationList.First();
		foreach (AddCompensationNotification compensation in _state.CompensationList)
		{
			if (compensation.CompensationEndsAtUtcTicks < oldest.CompensationEndsAtUtcTicks)
				oldest = compensation;
		}

		return oldest;
	}
}
