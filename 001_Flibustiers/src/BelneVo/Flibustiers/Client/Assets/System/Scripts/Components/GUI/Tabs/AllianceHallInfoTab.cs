/*
 * Shows one alliance hall: background, name, location, descriptions, boosts and the owning
 * alliance if the hall is captured. Open passes the hall info to OpenWindow and sets the tab icon.
 * ActivateCore casts that data, sets the window title, fills the boost panel, makes the banner
 * clickable and subscribes to capture events. When a capture event names this hall and the stored
 * capturer is not the player's alliance, the hall's info is shown again through ShowInfo.
 * GotoCoordinate opens the hall's location.
 */
using System;
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class AllianceHallInfoTab : ATab
    {
        [SerializeField] private UpgradeBoostsPanel _boostPanel;
        [SerializeField] private GenericAllianceBannerWidget _allianceBannerWidget;

        private AllianceHallInfoCropped _ahInfoCropped;

        [Bindable]
        private AsyncSprite HallBackgroundImage => IconPreloader.LoadBackground(_ahInfoCropped);

        /// <summary>
        /// AllianceName and AllianceBanner read AllianceInfoCropped and are only meaningful while this
        /// is true; an uncaptured hall gives an empty name and no banner.
        /// </summary>
        [Bindable]
        private bool IsCaptured => _ahInfoCropped.AllianceInfoCropped != null;

        [Bindable]
        private string HallName => _ahInfoCropped.GetLocalizedName();

        [Bindable]
        private string Location => _ahInfoCropped.Location.ToString();

        [Bindable]
        private string HallDescription => _ahInfoCropped.GetLocalizedDescription();

        [Bindable]
        private string HallCommonDescription => _ahInfoCropped.GetLocalizedCommonDescription();

        [Bindable]
        private string AllianceName => _ahInfoCropped.AllianceInfoCropped == null ? string.Empty : _ahInfoCropped.AllianceInfoCropped.GetNameWithTag();

        /// <summary>
        /// Null when the hall is uncaptured, leaving the banner binding empty.
        /// </summary>
        [Bindable]
        private AllianceBanner AllianceBanner => _ahInfoCropped.AllianceInfoCropped == null ? null : _ahInfoCropped.AllianceInfoCropped.AllianceBanner;

        public void Open(AllianceHallInfoCropped info)
        {
            OpenWindow(info);
            SetIconKey(IconPreloader.GetTabIconName(info));
        }

        protected override void ActivateCore(object data)
        {
            // The cast throws if activation data is not an AllianceHallInfoCropped.
            _ahInfoCropped = (AllianceHallInfoCropped)data;
            ParentWindow.SetLocalizedTitle(_ahInfoCropped.GetLocalizedName());
            List<SimpleBoostValue> boosts = _ahInfoCropped.GetAllianceHallBoost();
            _boostPanel.Initialize(boosts);
            // The banner is made clickable only for a captured hall and only when the widget is
            // assigned.
            if (_ahInfoCropped.AllianceInfoCropped != null && _allianceBannerWidget != null)
            {
                _allianceBannerWidget.SetBannerClickable(_ahInfoCropped.AllianceInfoCropped.AllianceId);
            }
            // Tied to Lifetime.
            Game.State.AllianceHallManager.SubscribeOnAHCaptured(Lifetime, OnAhCaptured);
            MakeBindReadyAndRebindAll();
        }

        private void OnAhCaptured(AllianceHallId hallId)
        {
            // Reacts only to events for this hall, and checks CapturedBy on the stored info rather
            // than on freshly fetched data.
            if(_ahInfoCropped.HallId.Equals(hallId) && !Game.State.AlliancesManager.IsMyAlliance(_ahInfoCropped.CapturedBy))
            {
                _ahInfoCropped.ShowInfo();
            }
        }

        public void GotoCoordinate()
        {
            // Opens the hall's stored location.
            _ahInfoCropped.Location.Open();
        }
    }
}
