/*
 * Lists an alliance's online members in an InfiniteScroll, grouped under rank header rows.
 * Activation requests the member list over RPC and, when the reply arrives, rebuilds an
 * index-to-row map and refreshes the scroll. As the IContentFiller, the tab answers the scroll's
 * count, type and item requests from that map, creating a member widget or a rank header depending
 * on the row type. Being expelled from the alliance closes all UI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class Alliance_MembershipTab : AnItemsTab, IContentFiller
    {
        [SerializeField] private InfiniteScroll _infiniteScroll;
        [SerializeField] private GenericAllianceMemberWidget MemberPrefab;
        [SerializeField] private AllianceRankItem RankPrefab;
        private bool _isMyAlliance;

        /// <summary>
        /// Keys are row indexes 0..Count-1 in display order; each value is either an
        /// AllianceMemberRank for a header row or a UserInfoOnlineStatus for a member row.
        /// </summary>
        private readonly Dictionary<int, object> _data = new Dictionary<int, object>();

        public void Open(AllianceInfo info)
        {
            OpenWindow(info);
        }

        protected override void ActivateCore(object data)
        {
            // Content is rebuilt only when history moves forward; otherwise the existing scroll
            // content is kept until the member reply refreshes it.
            if (HistoryMovingForward)
            {
                _infiniteScroll.RebuildContent();
            }
            Game.State.AlliancesManager.SubscribeOnExpelFromAlliance(Lifetime, () => { Game.UI.Manager.CloseAll(); });
            var info = (AllianceInfo)data;
            // Passed to every member widget so rows can differ between the user's own alliance and
            // a foreign one.
            _isMyAlliance = Game.State.AlliancesManager.IsMyAlliance(info);
            ParentWindow.SetLocalizedTitle(info.AllianceName);
            Game.Rpc.GetAllianceMembers(info.AllianceId).Then(OnMembersInfoChanged);
        }

        private void OnMembersInfoChanged(AllianceMembersList list)
        {
            // Fill the dictionary with data.
            _data.Clear();
            // Each Add uses the current Count as its key, so rows append in order. With one owner
            // and two barons, the keys are owner header 0, owner 1, baron header 2, barons 3 and
            // 4. A header is added even when no member has that rank, and within a rank members
            // are sorted by descending influence.
            _data.Add(_data.Count, AllianceMemberRank.ALLIANCE_OWNER);
            list.MembersOnline.Where(x => x.MembersInfo.Rank == AllianceMemberRank.ALLIANCE_OWNER)
                              .OrderByDescending(user => user.MembersInfo.Influence)
                              .ForEach(user => _data.Add(_data.Count, user));

            _data.Add(_data.Count, AllianceMemberRank.MERCHANT_BARON);
            list.MembersOnline.Where(x => x.MembersInfo.Rank == AllianceMemberRank.MERCHANT_BARON)
                              .OrderByDescending(user => user.MembersInfo.Influence)
                              .ForEach(user => _data.Add(_data.Count, user));

            _data.Add(_data.Count, AllianceMemberRank.CAPTAIN);
            list.MembersOnline.Where(x => x.MembersInfo.Rank == AllianceMemberRank.CAPTAIN)
                              .OrderByDescending(user => user.MembersInfo.Influence)
                              .ForEach(user => _data.Add(_data.Count, user));

            _data.Add(_data.Count, AllianceMemberRank.BUCCANEER);
            list.MembersOnline.Where(x => x.MembersInfo.Rank == AllianceMemberRank.BUCCANEER)
                              .OrderByDescending(user => user.MembersInfo.Influence)
                              .ForEach(user => _data.Add(_data.Count, user));
            
            // The scroll is refreshed only after the map is complete, because it reads rows back
            // through GetItemCount, GetItemType and GetListItem.
            _infiniteScroll.RefreshContent();
        }

        /// <summary>
        /// A null obj means the scroll has no pooled object for this row, so the prefab matching
        /// the type is instantiated; a reused object is re-initialised with the row's data. Types 0
        /// and 1 follow GetItemType.
        /// </summary>
        public GameObject GetListItem(int index, int itemType, GameObject obj)
        {
            if (obj == null)
            {
                if (itemType == 0)
                {
                    obj = Instantiate(MemberPrefab.gameObject);
                }

                if (itemType == 1)
                {
                    obj = Instantiate(RankPrefab.gameObject);
                }
            }

            if (itemType == 0)
            {
                GenericAllianceMemberWidget widget = obj.GetComponent<GenericAllianceMemberWidget>();
                widget.Init((UserInfoOnlineStatus)_data[index], _isMyAlliance);
            }

            if (itemType == 1)
            {
                AllianceRankItem widget = obj.GetComponent<AllianceRankItem>();
                widget.Init((AllianceMemberRank)_data[index]);
            }

            return obj;
        }

        public int GetItemCount()
        {
            return _data.Count;
        }
        
        /// <summary>
        /// Returns 0 for a member row, 1 for a rank header, and -1 for any other value.
        /// </summary>
        public int GetItemType(int index)
        {
            object info = _data[index];
            
            if (info is UserInfoOnlineStatus)
                return 0;
                      
            if (info is AllianceMemberRank)
                return 1;
            
            return -1;
        }
    }
}
