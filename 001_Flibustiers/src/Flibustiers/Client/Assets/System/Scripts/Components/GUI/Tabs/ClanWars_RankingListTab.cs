/*
 * Lists the user's alliance members ranked by clan-wars points inside an infinite scroll, acting
 * as its IContentFiller. Activation chains two requests, first the member list and then the points
 * breakdown, and the ranking is built only after both have arrived. The scroll then pulls rows by
 * index from that sorted list.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
	public class ClanWars_RankingListTab : ATab, IContentFiller
	{
		[SerializeField] private InfiniteScroll _infiniteScroll;
		[SerializeField] private CvCUserPointItem _itemPrefab;

		private List<CvCUserPointsByCategories> _usersDataList;
		private List<UserInfoCropped> _usersInfoList;
		private List<CvCUserPointsContainer> _usersPointsList = new List<CvCUserPointsContainer>();

		protected override void ActivateCore(object data)
		{
			Rpc.GetAllianceMembers(Game.State.AlliancesManager.UserAllianceId).Then(responce =>
			{
				_usersInfoList = responce.Members;
				ClanWarsManager.GetMyAllianceMembersPoints().Then(res =>
				{
					_usersDataList = res.UserPointsBreakDown;
					CreateUsersPointsList();
					_infiniteScroll.RebuildContent();
					MakeBindReadyAndRebindAll();
				});
			});
			ClanWarsManager.SubscribeOnUserInfoCvCChanged(Lifetime, () =>
			{
				if (!ClanWarsManager.UserIsParticipantClanWars)
				{
					UI.Manager.CloseAll();
				}
			});
		}

		/// <summary>
		/// Passed to every container as its change callback, so a single member's update redraws
		/// the visible rows without rebuilding the list.
		/// </summary>
		private void OnStateChanged()
		{
			_infiniteScroll.RefreshContent();
		}

		private void CreateUsersPointsList()
		{
			_usersPointsList = new List<CvCUserPointsContainer>();
			// Members without a matching breakdown still get a container, with a null breakdown.
			// The list is sorted highest total first, so list position is the rank.
			_usersPointsList = _usersInfoList.Select(userInfo =>
			{
				var userFullInfo = _usersDataList.FirstOrDefault(i => i.UserId.Equals(userInfo.UserId.Id));
				return new CvCUserPointsContainer(userFullInfo, userInfo, OnStateChanged);
			}).OrderByDescending(pl => pl.TotalPoints).ToList();
		}

		/// <summary>
		/// A row the scroll is recycling arrives as obj and is reused; a new one is instantiated
		/// only when obj is null. Rank is shown 1-based.
		/// </summary>
		public GameObject GetListItem(int index, int itemType, GameObject obj)
		{
			if (obj == null)
			{
				obj = Instantiate(_itemPrefab).gameObject;
			}
			var item = obj.GetComponent<CvCUserPointItem>();
			item.Init(_usersPointsList[index], index + 1);
			return obj;
		}

		public int GetItemCount()
		{
			return _usersPointsList.Count;
		}

		/// <summary>
		/// All rows share a single layout, so every index reports type 0.
		/// </summary>
		public int GetItemType(int index)
		{
			return 0;
		}
	}
}
