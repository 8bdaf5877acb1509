/*
 * Lists members of the player's alliance who can receive leadership. Open stores an optional
 * callback and opens the window. ActivateCore requests the members of the user's alliance, and the
 * response drops the Leader, sorts the rest by rank and spawns one member widget each. Each widget
 * is given the stored callback, and an empty list switches on the "can't transfer" state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class Alliance_TransferPowerTab : AnItemsTab
    {
        [SerializeField] private GenericAllianceMemberWidget MemberPrefab;

        private Action _onAppointChiefCallback;

        /// <summary>
        /// True when no member besides the leader exists.
        /// </summary>
        [Bindable]
        private bool CantTransferPowerActive { get; set; }

        public void Open(Action OnAppointChiefCallback = null)
        {
            _onAppointChiefCallback = OnAppointChiefCallback;
            OpenWindow(null);
        }

        protected override void ActivateCore(object data)
        {
            Game.Rpc.GetAllianceMembers(Game.State.AlliancesManager.UserAllianceId).Then(OnMembersInfoChanged);
        }

        private void OnMembersInfoChanged(AllianceMembersList list)
        {
            // Members are sorted by ascending Rank, and the Leader is excluded because leadership
            // cannot be transferred to them.
            List<UserInfoCropped> users = list.Members.OrderBy(m => m.Rank).Where(x => x.Rank != AllianceMemberRank.Leader).ToList();
            ClearContainer(_itemsContainer);
            this.FillItems(MemberPrefab, users, (item, data) =>
            {
                item.Init(data, true);
                // Each widget receives the same callback passed to Open, which may be null.
                item.OnAppointChiefCallback = _onAppointChiefCallback;
            });
            CantTransferPowerActive = users.Count == 0;
            MakeBindReadyAndRebindAll();
        }
    }
}
