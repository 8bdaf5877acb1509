/*
 * Lets the player pick a banner shield skin, logo skin and color, with the bound widget showing a
 * preview. ActivateCore must receive a BannerEditorData. In edit mode it also shows the
 * banner-change card, whose apply action hands the banner to OnEndEdit and closes the tab. Tab
 * toggles switch between editing the back and color or the logo, and the next and previous buttons
 * cycle the matching 1-based skin number with wrap-around. An inventory listener tied to the tab's
 * lifetime refreshes the card and the bindings when relevant items change.
 */
using System;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;


namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class Alliance_BannerEditorTab : ATab
    {
        #region itnernal data
        /// <summary>
        /// Passed in as the activation data; OnEndEdit receives the banner when it is saved.
        /// </summary>
        public class BannerEditorData
        {
            public AllianceBanner Banner;
            public bool IsEditMode;
            public Action<AllianceBanner> OnEndEdit;
        }

        /// <summary>
        /// The values follow the tab toggle order, because _activeTab, which is an index into
        /// _tabToggles, is cast to this enum.
        /// </summary>
        private enum BannerEditMode
        {
            BackAndColor,
            Logo
        }
        #endregion
        #region settings
        private int _activeTab = 0;
        #endregion
        #region ui
        [SerializeField] private Toggle[] _tabToggles = null;
        [SerializeField] private Toggle[] _colorToggles = null;
        [SerializeField] private GenericAllianceBannerWidget _bannerWidget = null;
        [SerializeField] private RectTransform _cardContainer = null;
        [SerializeField] private GenericItemWidget _cardWidget = null;
        #endregion
        #region logic
        private BannerEditorData _data;
        private AllianceBanner _banner;
        #endregion

        #region binding
        [Bindable]
        private AllianceBanner _allianceBanner => _banner;

        [Bindable]
        public bool TabIsActive(int id) => _activeTab == id;

        /// <summary>
        /// Compares against the color code, which is also the index of the color toggle and of
        /// Game.UI.bannerColors.
        /// </summary>
        [Bindable]
        public bool ColorIsActive(int id) => _banner.AllianceColorCode == id;

        [Bindable]
        public Color GetColor(int id) => Game.UI.bannerColors[id];

        [Bindable(ReturnType = typeof(BannerEditMode))]
        public Enum CurrentEditMode => (BannerEditMode) _activeTab;
        public int ActiveTab => _activeTab;

        [Bindable]
        public bool IsEditMode => _data.IsEditMode;
        #endregion
        #region init
        protected override void ActivateCore(object data)
        {
            // This is a direct cast, so any other data type throws.
            _data = (BannerEditorData) data;
            _banner = _data.Banner;
            if (_data.IsEditMode)
                InitCard();

            Game.State.Inventory.OnListenInventoryChanged(Lifetime, items =>
            {
                // Only color or banner-card item changes rebuild the card, but every change
                // triggers a rebind.
                if (items.Items.Any(item => item.Kind == ItemKind.ClnFlagColor || item.Kind == ItemKind.CardChangeAllianceBanner))
                {
                    InitCard();
                }

                RebindAll();
            });
            // The banner's color code must be a valid index into _colorToggles.
            _colorToggles[_banner.AllianceColorCode].isOn = true;
            MakeBindReadyAndRebindAll();
        }
        #endregion

        #region public
        public void SetActiveTab(Toggle toggle)
        {
            // Toggles report both turning on and turning off; only the one that was turned on is
            // used.
            if (toggle.isOn)
            {
                _activeTab = Array.IndexOf(_tabToggles, toggle);
                RebindAll();
            }
        }

        public void SetActiveColor(Toggle toggle)
        {
            if (toggle.isOn)
            {
                _banner.AllianceColorCode = Array.IndexOf(_colorToggles, toggle);
                RebindAll();
            }
        }

        public void SetNext()
        {
            switch ((BannerEditMode) _activeTab)
            {
                case BannerEditMode.BackAndColor:
                    _banner.AllianceShieldSkin++;
                    // Skins run from 1 to the widget's count; with 5 backs, skin 5 goes to 6 and
                    // wraps to 1.
                    _banner.AllianceShieldSkin = _banner.AllianceShieldSkin > _bannerWidget.GetBannerBacksCount()
                        ? 1
                        : _banner.AllianceShieldSkin;
                    break;
                case BannerEditMode.Logo:
                    _banner.AllianceLogoSkin++;
                    _banner.AllianceLogoSkin = _banner.AllianceLogoSkin > _bannerWidget.GetBannerLogosCount()
                        ? 1
                        : _banner.AllianceLogoSkin;
                    break;
            }
            RaisePropertyChanged(nameof(_allianceBanner));
        }

        public void SetPrev()
        {
            switch ((BannerEditMode) _activeTab)
            {
                case BannerEditMode.BackAndColor:
                    _banner.AllianceShieldSkin--;
                    // Going below 1 wraps to the last skin; with 5 backs, skin 1 goes to 0 and
                    // becomes 5.
                    _banner.AllianceShieldSkin = _banner.AllianceShieldSkin <= 0
                        ? _bannerWidget.GetBannerBacksCount()
                        : _banner.AllianceShieldSkin;
                    break;
                case BannerEditMode.Logo:
                    _banner.AllianceLogoSkin--;
                    _banner.AllianceLogoSkin = _banner.AllianceLogoSkin <= 0
                        ? _bannerWidget.GetBannerLogosCount()
                        : _banner.AllianceLogoSkin;
                    break;
            }
            RaisePropertyChanged(nameof(_allianceBanner));
        }
        #endregion
        #region private
        private void InitCard()
        {
            var item = Game.State.Inventory.GetEx(ItemKind.CardChangeAllianceBanner.ToString());

            // Old cards are removed first, so repeated calls from the inventory listener leave
            // only one card.
            foreach (Transform child in _cardContainer.transform)
            {
                Destroy(child.gameObject);
            }

            var card = Instantiate(_cardWidget, _cardContainer);
            var rectTransform = card.GetComponent<RectTransform>();
            // Anchors of 0 and 1 with zero offsets stretch the card to fill the container.
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
            card.gameObject.SetActive(true);
            var itemWidget = card.GetComponent<GenericItemWidget>();
            itemWidget.Init(item, false, true);
            // Apply saves the banner, while buy only rebinds the widget. The buy option shows only
            // when no card is owned.
            itemWidget.ApplyAction = itemId =>
            {
                SaveAllianceBanner();
            };
            itemWidget.BuyAction = itemId =>
            {
                itemWidget.MakeBindReadyAndRebindAll();
            };
            itemWidget.AutoApply = false;
            itemWidget.BuyVisible = item.Count == 0;
            itemWidget.MakeBindReadyAndRebindAll();
        }
        #endregion
        public void SaveAllianceBanner()
        {
            // Passes _data.Banner, the value _banner was taken from at activation, and then leaves
            // the tab.
            _data.OnEndEdit?.Invoke(_data.Banner);
            OnBackClick();
        }
    }
}
