/*
 * Shows the reinforcements stationed in a hall held by the player's alliance. Activation takes an
 * AllianceHallInfoCropped, looks up the essential info by HallId and titles the window with the
 * hall's name. It then subscribes, for the tab's Lifetime, to capture and reinforcement-change
 * events. If the manager has no cached reinforcement list, activation only requests one; otherwise
 * it builds rows at once. AvailableToShow limits the tab to halls whose CapturedBy is the player's
 * own alliance.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Scripts;
using System.Collections.Generic;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Core;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class AllianceHallReinforcementTab : AnItemsTab
    {
        [SerializeField] private AllianceHallReinforcementTabItem _itemPrefab;

        private AllianceHallEssentialInfo _info;
        private List<AHReinforcementEntry> _items;
        private ulong _armyCount;

        [Bindable]
        private AllianceBanner AllianceBanner => _info.Info.AllianceInfoCropped.AllianceBanner;

        [Bindable]
        private string AllianceName => _info.Info.AllianceInfoCropped.GetNameWithTag();

        [Bindable]
        private string ArmyCount => _armyCount.ToCommaString();

        [Bindable]
        private bool HasArmy => _armyCount != 0;
        
        /// <summary>
        /// The send button is hidden while this hall's shield is up.
        /// </summary>
        [Bindable]
        private bool ShowSendReinforcement => !Game.State.AllianceHallManager.ShieldIsUp(_info.HallId);

        protected override void ActivateCore(object data)
        {
            var info = (AllianceHallInfoCropped)data;
            _info = Game.State.AllianceHallManager.GetAllianceHallInfo(info.HallId);
            ParentWindow.SetLocalizedTitle(info.GetLocalizedName());

            Game.State.AllianceHallManager.SubscribeOnAHCaptured(Lifetime, OnAhCaptured);
            // The handler ignores the event's hall id and list and rereads this hall's
            // reinforcements on any change.
            Game.State.AllianceHallManager.SubscribeOnAHReinforcementsChanged(Lifetime, (id, list) => UpdateReinforcements() );
            // Only a null cached list triggers a request. An empty list counts as loaded and is
            // shown directly.
            if (Game.State.AllianceHallManager.GetAllianceHallReinforcements(_info.Info.HallId) == null)
                Game.State.AllianceHallManager.UpdateAHReinforcement(_info.Info.HallId);
            else
                UpdateReinforcements();
            ResetScrollPosition();
            MakeBindReadyAndRebindAll();
        }

        private void FillInfo()
        {
            this.ClearContainer(_itemsContainer);
            for (int i = 0; i < _items.Count; i++)
            {
                var reinforcement = Instantiate(_itemPrefab, _itemsContainer);
                // Positions shown to the player start at 1, so the first entry is numbered 1.
                reinforcement.Init(_items[i], i + 1);
                reinforcement.gameObject.SetActive(true);
            }
        }

        private void UpdateReinforcements()
        {
            _items = Game.State.AllianceHallManager.GetAllianceHallReinforcements(_info.Info.HallId);
            FillInfo();
            // Sums the army sizes of all entries; for example, entries of 300 and 1200 give 1500,
            // which ArmyCount formats with ToCommaString.
            _armyCount = 0;
            foreach (var item in _items)
            {
                _armyCount += item.ReinforcementArmy.Count;
            }
            // Rebinding after the sum updates ArmyCount and HasArmy, which read _armyCount.
            RebindAll();
        }

        public override bool AvailableToShow(object data)
        {
            var info = (AllianceHallInfoCropped)data;
            return Game.State.AlliancesManager.IsMyAlliance(info.CapturedBy);
        }
        
        private void OnAhCaptured(AllianceHallId hallId)
        {
            // Reacts only when this hall was captured and its captor is no longer the player's
            // alliance, switching to the hall's info view.
            if (Equals(_info.Info.HallId, hallId) && !Game.State.AlliancesManager.IsMyAlliance(_info.Info.CapturedBy))
                _info.Info.ShowInfo();
        }

        public void SendReinforcement()
        {
            // Opens the army chooser aimed at this hall's location and id.
            UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy).OpenReinforcementAllianceHall(_info.Info.Location, _info.HallId);
        }
    }
}
