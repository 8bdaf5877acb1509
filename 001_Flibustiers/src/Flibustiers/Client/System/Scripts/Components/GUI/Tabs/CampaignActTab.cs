/*
 * Shows the campaign's current act as a single act item and keeps it updated through act-changed
 * and chapter-completed subscriptions tied to the tab Lifetime. PopupWillShown sets a flag; the
 * next activation then only subscribes again to act changes and keeps the existing item instead of
 * rebuilding. The tab can be shown only while the campaign is not finished.
 */
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
	using Core = global::Flibustiers.Client.Assets.System.Core;

	public class CampaignActTab : AnItemsTab
	{
		[SerializeField]
		private CampaignActItem _actPrefab;

		private CampaignActItem       currentItem;
		private CampaignActState currentEntry;

		[Binding.Bindable]
		private bool IsCampaignFinished
		{
			get
			{
				// Finished means there is no current act, or the current act has status Issued.
				return Core.Game.State.CampaignManager.CurrentAct == null || Core.Game.State.CampaignManager.CurrentAct.Status == CampaignItemStatus.Issued;
			}
		}

		private bool _introMiniPopupIsVisible;
		private bool _isPopupActive;
		private int  _chapterIndex;

		protected override void ActivateCore(object data)
		{
			// An int payload is stored as the chapter index and clamped to be at least 0. Any
			// other data keeps the previous index.
			if (data is int)
			{
				_chapterIndex = (int)data;
			}

			_chapterIndex = Mathf.Clamp(_chapterIndex, 0, int.MaxValue);
			SetTitleKey("C_Campaign_Name");
			// The short path returns before the rebuild and before MakeBindReadyAndRebindAll, and
			// clears the flag so the next activation rebuilds.
			if (_isPopupActive)
			{
				_isPopupActive = false;
				Core.Game.State.CampaignManager.SubscribeOnActChanged(Lifetime, OnActUpdated);
				return;
			}

			currentEntry = null;
			currentItem  = null;
			ClearContainer(_itemsContainer);
			_itemsContainer.localPosition = Vector3.zero;
			SetCampaignState(Core.Game.State.CampaignManager.CurrentAct);
			Core.Game.State.CampaignManager.SubscribeOnActChanged(Lifetime, OnActUpdated);
			Core.Game.State.CampaignManager.SubscribeOnChapterCompleted(Lifetime, OnChapterCompleted);
			MakeBindReadyAndRebindAll();
		}

		public override bool AvailableToShow(object data)
		{
			return !IsCampaignFinished;
		}

		private void OnChapterCompleted()
		{
			RebindAll();
		}

		private void SetCampaignState(CampaignActState act)
		{
			// No item is made when there is no act or the tab's Lifetime has already ended.
			if (act == null || Lifetime.IsTerminated)
			{
				return;
			}

			currentEntry = act;
			UpdateActItem(act);
		}

		private void NotifyTutorial()
		{
			Core.Game.UI.Manager.NotifyOnTutorialAction(this);
		}

		private void CreateActItem(CampaignActState act)
		{
			currentItem        = Instantiate(_actPrefab, _itemsContainer);
			currentItem.gameObject.SetActive(true);
			currentItem.Init(act, Lifetime);
			currentItem.OpenFullView();
		}

		private void UpdateActItem(CampaignActState act)
		{
			if (act == null)
			{
				return;
			}

			// The first act creates the item and opens its full view. Later acts reuse the same
			// item through OnActUpdated.
			if (currentItem == null)
			{
				CreateActItem(act);
			}
			else
			{
				currentItem.OnActUpdated(act, false, false);
			}
		}

		private void OnActUpdated(CampaignActState act)
		{
			if (act == null)
			{
				// A null act only rebinds, which refreshes IsCampaignFinished.
				RebindAll();
				return;
			}

			UpdateActItem(act);
		}

		protected override void DeactivateCore()
		{
			// Stores 0 for the Quests window and tells the act item its tab is closing. The popup
			// flag is cleared, so only a PopupWillShown call after this point makes the next
			// activation take the short path.
			Core.Game.UI.Manager.AddDataToWindowStorage(WindowId.Quests, 0);
			if (currentItem != null)
			{
				currentItem.OnParentTabDeactivated();
			}

			_isPopupActive = false;
		}

		public override uint GetCompletedNotificationsCount()
		{
			// The manager's counts are cast to uint for the notification badges.
			return (uint)Core.Game.State.CampaignManager.GetCompletedQuestsCount();
		}

		public override uint GetNotificationsCount()
		{
			return (uint)Core.Game.State.CampaignManager.GetAllTasksCount();
		}

		public override void PopupWillShown()
		{
			_isPopupActive = true;
		}
	}
}
