/*
 * Lists alliance submission requests of one type, either received invitations or sent ones, in an
 * infinite scroll that pulls its rows through the IContentFiller methods. Open stores the type
 * before opening the window, because activation and GetRequests both read it for the title, the
 * empty text and the server request. Forward navigation clears the list and fetches it again,
 * while going back keeps the cached _list. Each reply replaces _list and refreshes the scroll and
 * the bindings.
 */
using static Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Alliance_InvitationsTab : AnItemsTab, IContentFiller
{
	[SerializeField]
	private Alliance_InvitationItem _itemPrefab;

	[SerializeField]
	private InfiniteScroll _infiniteScroll;

	private SubmissionType _requestsType;

	private List<AllianceSubmissionRequest> _list = new List<AllianceSubmissionRequest>();

	[Binding.Bindable]
	private bool HaveRequests
	{
		get;
		set;
	}

	[Binding.Bindable]
	private string NoRequestsText
	{
		get;
		set;
	}

	public void Open(SubmissionType type)
	{
		// Has to be set before OpenWindow, because ActivateCore reads it.
		_requestsType = type;
		OpenWindow();
	}

	protected override void ActivateCore(object data)
	{
		// On forward navigation, assumed true until the first reply, so the empty text does not flash.
		HaveRequests = UI.Manager.GetHistoryDirection() == Flibustiers.Client.Assets.System.Scripts.Components.GUI.UIHistoryMoveDirection.Forward || _list.Count > 0;
		ParentWindow.SetTitle((_requestsType == SubmissionType.ReceivedInvitation) ? "Al_IncomingRequests" : "Al_InvitationsSent");
		NoRequestsText = ((_requestsType == SubmissionType.ReceivedInvitation) ? I2.Loc.ScriptLocalization.No_IncomingRequests : I2.Loc.ScriptLocalization.No_InvitationsSent);
		MakeBindReadyAndRebindAll();
		if (UI.Manager.GetHistoryDirection() == Flibustiers.Client.Assets.System.Scripts.Components.GUI.UIHistoryMoveDirection.Forward)
		{
			// Clearing the list and rebuilding the scroll hides old rows until the new reply
			// arrives.
			_list.Clear();
			_infiniteScroll.RebuildContent();
			_infiniteScroll.horizontalNormalizedPosition = 1f;
			GetRequests();
		}
		// This runs on every activation and is bound to Lifetime; an invite change refetches using
		// the current _requestsType.
		State.AlliancesManager.SubscribeAllianceInvitesChanged(Lifetime, GetRequests);
	}

	private void GetRequests()
	{
		GetAllianceSubmissionsRequest getAllianceSubmissionsRequest = new GetAllianceSubmissionsRequest
		{
			SubmissionType = _requestsType
		};
		Rpc.GetAllianceSubmissionRequests(getAllianceSubmissionsRequest).Then(delegate(AllianceSubmissionRequestList res)
		{
			HaveRequests = res.SubmissionRequests.Count > 0;
			_list = res.SubmissionRequests;
			_infiniteScroll.RefreshContent();
			RebindAll();
		});
	}

	public GameObject GetListItem(int index, int itemType, GameObject obj)
	{
		// obj is null when the scroll has no spare row; otherwise a reused object is initialized
		// again with the data at this index.
		if (obj == null)
		{
			obj = UnityEngine.Object.Instantiate(_itemPrefab.gameObject);
		}
		Alliance_InvitationItem invitationItem = obj.GetComponent<Alliance_InvitationItem>();
		invitationItem.Initialize(_list[index], _requestsType);
		RectTransform rowRect = obj.GetComponent<RectTransform>();
		// Row height is fixed at 300 and the prefab's width is kept.
		rowRect.sizeDelta = new Vector2(rowRect.sizeDelta.x, 300f);
		return obj;
	}

	public int GetItemCount()
	{
		return _list.Count;
	}

	public int GetItemType(int index)
	{
		// All rows share type 0, so any recycled object fits any index.
		return 0;
	}
}
