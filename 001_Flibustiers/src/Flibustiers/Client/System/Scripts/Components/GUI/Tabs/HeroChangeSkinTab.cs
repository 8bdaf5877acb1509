/*
 * Lets the player pick a hero skin from a looping horizontal scroll of avatars, one per HeroKind
 * value, shows the chosen skin large and saves it with an RPC. ActivateCore counts the avatars,
 * listens for inventory changes to keep the change-card count current, and preloads the avatars.
 * It then shows either the saved skin or the pending choice after a cancelled purchase, and
 * centres the scroll on it. The scroll fills its cells through GetListItem, GetItemCount and
 * GetItemType, and each cell gets LoadBigSkin as its callback, which sets _selectedIndex. Saving
 * without a change just goes back; with no cards left, a buy popup applies the skin after
 * purchase.
 */
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using System;
using System.Linq;
using Flibustiers.Client.System.Core.Extensions;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class HeroChangeSkinTab : AnItemsTab, IContentFiller
    {
        /// <summary>
        /// True while an animated scroll or a drag is under way. It is cleared by the scroll's
        /// completion callback or at the end of a drag.
        /// </summary>
        [Bindable]
        private bool ScrollIsBusy { get; set; }

        [Bindable]
        private string Name
        {
            get => Flibustiers.Client.Assets.System.Core.Game.State.Hero.HeroInfo.NameInfo.Name;
        } 

        [Bindable]
        private string CardCountText
        {
            get => _cardItem == null ? $"{0}" : $"{_cardItem.Count}";
        }

        [SerializeField]
        private Image _bigSkinImage;

        [SerializeField]
        HeroSkinItem _scrollItems;

        [SerializeField]
        InfiniteScroll _infiniteScroll;

        private InventoryItem _cardItem;
        /// <summary>
        /// Skin saved on the hero when the tab was activated; OnSaveButtonClick compares it with
        /// _selectedIndex.
        /// </summary>
        private uint _oldSkinIndex;
        private uint _selectedIndex;
        private Rect ScrolItemRect => _scrollItems.transform.rect();
        private int _currentScrollElement;

        List<AsyncSprite> _avatars;

        /// <summary>
        /// Pointer x position when the drag started; OnEndDrag uses it to find the drag direction.
        /// </summary>
        Single _startPosition;

        private int _avatarsCount;
        /// <summary>
        /// Set when the buy popup opens or the RPC fails, so the next activation restores
        /// _selectedIndex instead of the saved skin. It is reset right after that use.
        /// </summary>
        private bool _onPopUpCancel;

        public void Open()
        {
            OpenWindow(null);
        }

        protected override void ActivateCore(object data)
        {
            // Indexes 0 to count-1 are cast back to HeroKind, so the scroll relies on HeroKind
            // values running from 0 without gaps.
            _avatarsCount = Enum.GetValues(typeof(HeroKind)).Length;

            Flibustiers.Client.Assets.System.Core.Game.State.Inventory.OnListenInventoryChanged(Lifetime, OnInventoryChanged_UpdateState);
            
            InitCard();

            _oldSkinIndex = Flibustiers.Client.Assets.System.Core.Game.State.Hero.HeroInfo.SkinInfo.Skin;
            PopulateAvatars();
            // After a cancelled purchase or a failed save, the player's pending choice is shown
            // again instead of the saved skin.
            var index = _onPopUpCancel ? _selectedIndex : _oldSkinIndex; 
            var prefabIndex = (int) index;
            LoadBigSkin(index, prefabIndex);
            _onPopUpCancel = false;

            _infiniteScroll.Initialize();
            // The listener reapplies the start position once the scroll finishes initialising. The
            // direct call below covers a scroll that is already initialised, since
            // SetupStartScrollPosition does nothing before that.
            _infiniteScroll.ListenInfiniteScrollInitialized(Lifetime, () => { SetupStartScrollPosition(prefabIndex); });
            SetupStartScrollPosition(prefabIndex);
            MakeBindReadyAndRebindAll();
        }

        private void InitCard()
        {
            _cardItem = Flibustiers.Client.Assets.System.Core.Game.State.Inventory.GetEx(ItemKind.CardChangeHero.ToString());
            RaisePropertyChanged(nameof(CardCountText));
        }
        
        private void OnInventoryChanged_UpdateState(InventoryItems items)
        {
            // Both change-card kinds trigger a refresh, though the count is read only from
            // CardChangeHero.
            if (items.Items.Any(item => item.Kind == ItemKind.ChangeSkinCards ||
                                        item.Kind == ItemKind.CardChangeHero))
            {
                InitCard();
            }
        }

        void PopulateAvatars()
        {
            _avatars = new List<AsyncSprite>(_avatarsCount);
            for (int i = 0; i < _avatarsCount; i++)
            {
                _avatars.Add(IconPreloader.LoadHeroAvatar((HeroKind) i));
            }
        }

        void SetupStartScrollPosition(int startIndex)
        {
            if (_infiniteScroll.Initialized)
            {
                // The offset centres the item in the viewport: with an 800-wide viewport and a
                // 200-wide item it is 400 - 100 = 300.
                _infiniteScroll.RefreshContent(startIndex, _infiniteScroll.viewport.rect.width / 2 - ScrolItemRect.width / 2);
                ScrollToIndex(startIndex);
            }
        }

        void UpdateContent(uint index)
        {
            _selectedIndex = index;
            // Only cells already created under content are updated; cells created later get the
            // state in GetListItem.
            var scrollItems = _infiniteScroll.content.GetComponentsInChildren<HeroSkinItem>().ToList();
            foreach (var scrollItem in scrollItems)
            {
                scrollItem.UpdateState(index);
            }
        }

        void SetScrollBusy(bool value)
        {
            ScrollIsBusy = value;
            RaisePropertyChanged(nameof(ScrollIsBusy));
        }

        void LoadBigSkin(uint selectedIconIndex, int scrollIndex)
        {
            UpdateContent(selectedIconIndex);
            ScrollToIndex(scrollIndex);
            AsyncSprite bigSprite = IconPreloader.LoadHeroSkin((HeroKind) selectedIconIndex);
            _bigSkinImage.GetComponent<Image>().Set(bigSprite);
        }

        public void OnSaveButtonClick()
        {
            if (_oldSkinIndex == _selectedIndex)
            {
                Flibustiers.Client.Assets.System.Core.Game.UI.Manager.Back(true);
                return;
            }
            
            // The popup appears only when a card item exists and its count is zero. A null card
            // item goes straight to ApplySkin.
            if (_cardItem != null && _cardItem.Count == 0)
            {
                _onPopUpCancel = true;
                // _onPopUpCancel is set first so that if the tab is activated again, the pending
                // selection is kept; OnApplyAction applies it after the purchase.
                Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.BuyCardPopup, new BuyCardContent.Data()
                {
                    itemKind = ItemKind.CardChangeHero,
                    BuyAndApply = true,
                    OnApplyAction = () => ApplySkin(_selectedIndex)
                });
            }
            else
            {
                ApplySkin(_selectedIndex);
            }
        }

        public void ApplySkin(uint index)
        {
            HeroSkinInfo skinInfo = new HeroSkinInfo
            {
                Skin = index,
            };
            
            Flibustiers.Client.Assets.System.Core.Game.Rpc.ChangeHero(skinInfo).Then(ans =>
            {
                // On success, the local hero state is updated to match and the window goes back.
                // On failure, the error is shown and the selection is kept for the next
                // activation.
                if (ans.Result)
                {
                    Flibustiers.Client.Assets.System.Core.Game.State.Hero.HeroInfo.SkinInfo.Skin = index;
                    Flibustiers.Client.Assets.System.Core.Game.UI.Manager.Back(true);
                }
                else
                {
                    _onPopUpCancel = true;
                    Flibustiers.Client.Assets.System.Core.Game.UI.Manager.ShowError(ans.ErrorMessageId);
                }
            });

        }

        void ScrollToIndex(int index)
        {
            _currentScrollElement = index;
            // The very high speed makes the jump almost instant; onCompleted clears the busy flag.
            _infiniteScroll.ScrollToListItem(index, InfiniteScroll.ListAnchor.Middle, offsetWithinElement: 0f, speed: 10000f, onCompleted: () => SetScrollBusy(false));
            SetScrollBusy(true);
        }

        public void OnStartDrag()
        {
            _startPosition = Input.mousePosition.x;
            SetScrollBusy(true);
        }

        public void OnEndDrag()
        {
            SetScrollBusy(false);
            // Snaps to the nearest item after a drag. For visible indexes 4 to 8 the middle one is
            // 6. When dragging right (positive offset), if item 6's centre is still right of the
            // viewport centre, the snap steps back to 5; dragging left mirrors this. A zero offset
            // causes no snap.
            float offset = Input.mousePosition.x - _startPosition;
            List<int> scrollElements = _infiniteScroll.GetVisibleIndexList();
            int minScrollElement = scrollElements.Min();
            int maxScrollElement = scrollElements.Max();

            float itemSize = 0f;
            int itemToScrollNumber = (int) Math.Floor((minScrollElement + maxScrollElement) / 2f);
            float itemPosition = _infiniteScroll.GetItemPosition(itemToScrollNumber, out itemSize);

            if (offset > 0)
            {
                if (itemPosition + itemSize / 2 - _infiniteScroll.ViewportPosition > _infiniteScroll.viewport.rect.width / 2)
                {
                    itemToScrollNumber--;
                }

                ScrollToIndex(itemToScrollNumber);
            }

            if (offset < 0)
            {
                if (itemPosition + itemSize / 2 - _infiniteScroll.ViewportPosition < _infiniteScroll.viewport.rect.width / 2)
                {
                    itemToScrollNumber++;
                }

                ScrollToIndex(itemToScrollNumber);
            }
        }

        public void MoveContentPane(int step)
        {
            // step moves the scroll by whole items; the index may go below zero or past the count
            // because GetListItem wraps it.
            ScrollToIndex(_currentScrollElement + step);
        }

        public GameObject GetListItem(int index, int itemType, GameObject obj)
        {
            // Wraps any scroll index into 0 to count-1. With 5 avatars, index -7 gives -7 % 5 =
            // -2, then -2 + 5 = 3.
            int correctedIndex = index % _avatarsCount;
            if (correctedIndex < 0)
            {
                correctedIndex = correctedIndex + _avatarsCount;
            }
            if (obj == null)
            {
                // A recycled cell passed in by the scroll is reused; a new one is cloned from the
                // template only when none is given.
                obj = Object.Instantiate(_scrollItems.gameObject);

            }

            HeroSkinItem item = obj.GetComponent<HeroSkinItem>();
            // The cell gets the wrapped skin index, its avatar, the LoadBigSkin callback and the
            // raw scroll index.
            item.Init((uint) correctedIndex, _avatars[correctedIndex], LoadBigSkin, index);
            item.UpdateState(_selectedIndex);

            return obj;
        }

        public void ChangeName()
        {
            Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.HeroChangeNamePopup);
        }
        public int GetItemCount()
        {
            return _avatarsCount;
        }
        public int GetItemType(int index)
        {
            // All cells share one type, 0.
            return 0;
        }
    }
}
