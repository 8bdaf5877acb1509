/*
 * Popup for choosing a new alliance rank for one member. Show takes a UserInfoCropped as data; for
 * anything else it returns early and never calls base.Show. It seeds the selection with the
 * member's current rank, rebinds the name and influence fields, and builds one toggle row per
 * eligible rank. Toggles report back through SelectValue, which maps the row's transform to its
 * rank via _toggles. ChangeRank sends a request only when the selection differs from the current
 * rank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class AllianceChangeMemberRankContent : PopupContent
    {
        [SerializeField] private Transform _itemsContainer;
        [SerializeField] private Transform _itemPrefab;

        private UserInfoCropped _user;
        private Action<AllianceMemberRank> _onSelectAction;
        private AllianceMemberRank _selectedRank;
        /// <summary>
        /// Keyed by each row's transform so SelectValue can find the rank of the toggle that fired;
        /// cleared and rebuilt on every FillList.
        /// </summary>
        private Dictionary<Transform, AllianceMemberRank> _toggles = new Dictionary<Transform, AllianceMemberRank>();

        [Binding.Bindable]
        private UserInfoCropped UserInfo
        {
            get { return _user; }
        }

        [Binding.Bindable]
        private string UserName
        {
            get { return _user == null ? string.Empty : _user.UserName; }
        }

        [Binding.Bindable]
        private string Influence
        {
            get { return _user == null ? string.Empty : _user.Influence.ToCommaString(); }
        }

        protected override void Show(object data)
        {
            _user = data as UserInfoCropped;
            if (_user == null) return;

            _selectedRank = _user.Rank;
            MakeBindReadyAndRebindAll();
            FillList();
            
            base.Show(data);
        }

        private void FillList()
        {
            ClearContainer();
            _toggles.Clear();
            // Distinct drops repeated values, so enum names sharing one underlying value give a
            // single row.
            var ranks = Enum.GetValues(typeof(AllianceMemberRank)).Cast<AllianceMemberRank>().Distinct().ToList();
            // Walks the list backwards, so rows appear in reverse of the order GetValues returns.
            for (int i = ranks.Count - 1; i >= 0; i--)
            {
                var rank = ranks[i];
                // UndefinedRank and NotAMember are never offered here.
                if (rank == AllianceMemberRank.UndefinedRank || rank == AllianceMemberRank.NotAMember) continue;
                // Only ranks whose underlying value is strictly below the viewer's own rank are
                // listed; the viewer's rank and anything above it are skipped.
                if (rank >= Game.State.StartUserInfo.Rank) continue;
                
                // The clone copies the prefab's active state, so it is activated explicitly;
                // SetParent with false keeps its local layout values.
                var rankRow = GameObject.Instantiate(_itemPrefab);
                rankRow.transform.SetParent(this._itemsContainer, false);
                rankRow.gameObject.SetActive(true);

                // Pre-checks the target's current rank. Show sets _selectedRank to that rank,
                // and SelectValue updates it when a toggle fires.
                rankRow.GetComponentInChildren<UnityEngine.UI.Toggle>().isOn = rank == _user.Rank;
                
                var wgt = rankRow.GetComponent<GenericBindableWidget>();
                wgt.SetValue("Image", IconPreloader.LoadAllianceRankIcon(rank));
                // The localization key is the rank's name plus "_NameSingle".
                wgt.SetValue("RankName", ScriptLocalization.Get(rank + "_NameSingle"));
                wgt.MakeBindReadyAndRebindAll();

                _toggles.Add(rankRow.transform, rank);
            }
        }

        private void ClearContainer()
        {
            // Destroy takes effect at the end of the frame, so the old rows are still children
            // while FillList adds the new ones.
            foreach (Transform child in this._itemsContainer)
            {
                GameObject.Destroy(child.gameObject);
            }
        }

        public void SelectValue(UnityEngine.UI.Toggle sender)
        {
            // Ignores toggles turning off and toggles not created by the last FillList.
            if(sender.isOn && _toggles.ContainsKey(sender.transform))
                _selectedRank = _toggles[sender.transform];
        }

        public void ChangeRank()
        {
            // Choosing the member's current rank again sends nothing and just closes.
            if (_user.Rank != _selectedRank)
            {
                Game.Rpc.ChangeAllianceMemberRank(new ChangeMemberRankRequest
                {
                    NewRank = _selectedRank,
                    UserId = _user.UserId
                }).Then(ack =>
                {
                    // Runs only once the server answers; the acknowledgement's contents are not
                    // checked.
                    Game.UI.Manager.CloseAllPopups(this);
                });
            }
            else
            {
                Game.UI.Popups.CloseAll(this);
            }
        }
    }
}
