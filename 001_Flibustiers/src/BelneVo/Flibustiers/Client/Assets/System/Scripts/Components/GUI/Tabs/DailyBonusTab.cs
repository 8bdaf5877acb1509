/*
 * Runs the daily bonus chest screen, where a chest is bought, a wheel spins to pick its loot
 * rarity, and the loot is shown and claimed. Opening the tab subscribes to the chest manager's
 * state changes and, only when navigating forward, starts a delayed first setup. Each state change
 * re-initialises the top day chests and the wheel, then either readies the wheel for a spin or
 * plays the opening sequence. The opening sequence fills the reward containers one item at a time.
 * The bindable ButtonIsActive flag locks the buttons while a purchase, opening or claim is in
 * progress.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Managers;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class DailyBonusTab : global::Flibustiers.Client.Assets.System.Scripts.Components.GUI.ATab
    {
        [SerializeField]
        private DailyBonusChestRenderer _chestRenderer;
        [SerializeField]
        private DailyBonusDaysChests _topChests;
        [SerializeField]
        private DailyBonusWheel _bonusWheel;
        [SerializeField]
        private GenericItemWidget _rewardItemPrefab;
        [SerializeField]
        private Text _textDescription;
        [SerializeField]
        private List<Transform> _rewardContainers = new List<Transform>();
        [SerializeField]
        private Material _material;

        private int _currentDayFlag = -1;
        /// <summary>
        /// The reward widget whose name preview was toggled most recently, so the next click can
        /// close it.
        /// </summary>
        private GenericItemWidget _previewedWidget;

        private bool _initDone;
        /// <summary>
        /// Chest state captured when the tab was opened forward, used later to decide whether
        /// claiming should also close the tab.
        /// </summary>
        private GachaState _stateWhenTabOpened;

        #region Properties
        private int _currentDay { get { return global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.CurrentDay; } }

        [Binding.Bindable]
        private string InfoDesc1 { get { return I2.Loc.ScriptLocalization.GachaChest_Desc; } }

        [Binding.Bindable]
        private string TimerText { get { return string.Format(I2.Loc.ScriptLocalization.Get("GachaChestTimerFree"), global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.TimeToNewFreeChest.GetColoredText(Color.white)); } }

        [Binding.Bindable]
        private string GoldPriceForOpen { get { return global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.CostForOpenGachaChest.ToString(); } }

        [Binding.Bindable(ReturnType = typeof(GachaState))]
        private Enum CurrentGachaState { get { return global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.CurrentGachaState; } }

        /// <summary>
        /// An auto property that does not notify by itself, so every change outside a full rebind
        /// is followed by RaisePropertyChanged.
        /// </summary>
        [Binding.Bindable]
        private bool ButtonIsActive { get; set; }
        #endregion
        protected override void ActivateCore(object data)
        {
            // Hides the description instantly, because a zero duration skips the fade.
            SetTextDescriptionState(false, 0);

            // The listener is tied to the tab's Lifetime, so a new subscription is made on every
            // activation.
            global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.ListenGachaChestStateChanged(Lifetime, () => OnGachaChestStateChanged());

            // Returning to this tab through history skips setup and keeps the previous chest view
            // and captured state.
            if(HistoryMovingForward)
            {
                // No property-changed event here; the rebind at the end of
                // OnGachaChestStateChanged publishes this value.
                ButtonIsActive = true;

                global::Flibustiers.Client.Assets.System.Core.Game.Run(Lifetime, WaitAndInit());
                _initDone = false;

                _stateWhenTabOpened = global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.CurrentGachaState;
            }
        }

        protected override void DeactivateCore()
        {
            _currentDayFlag = -1;
        }

        private IEnumerator WaitAndInit()
        {
            // Two frames pass before the chest renderer is initialised.
            yield return null;
            yield return null;

            _chestRenderer.Init(global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.CurrentDay);
            // Passing true makes a chest that is already claimable show its result at once, with
            // no spin delay.
            OnGachaChestStateChanged(true);
        }

        private void OnGachaChestStateChanged(bool isInit = false)
        {
            _topChests.Init(Lifetime, global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.CurrentDay);
            _bonusWheel.Init(global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.ChancesForCurrentSpin);
            // Any other state only rebinds the view.
            switch(global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.CurrentGachaState)
            {
                case GachaState.CanBuyForFree:
                case GachaState.CanBuyForGold:
                    SetWheelRedyForSpin();
                    break;

                case GachaState.CanClaim:
                    // The loot rarity and opening are driven by the manager's current loot, so
                    // this runs both on first load and right after a purchase changes the state.
                    OnOpenChest(isInit);
                    break;

            }
            MakeBindReadyAndRebindAll();
        }

        private void SetWheelRedyForSpin()
        {
            ClearChestLoot();
            _chestRenderer.ResetChest();
            _bonusWheel.DoIdleRotation();
        }

        private void ChestIsOpened()
        {
        }

        private void OnOpenChest(bool isInit = false)
        {
            ItemRarityKind rarity = global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.CurrentLootRarity;
            _chestRenderer.SetRarityColor(rarity);
            _chestRenderer.Animate(isInit);
            SetTextDescriptionState(false);
            // The isInit flag is passed as force to the wheel spin.
            SetArrow(rarity, isInit);

            global::Flibustiers.Client.Assets.System.Core.Game.Run(Lifetime, OpenChestAndFillLoot(isInit));
        }

        private void ResetChest()
        {
            _bonusWheel.HideWheel(0, 0.1f);
            _chestRenderer.ResetChest();
            ClearChestLoot();
            SetTextDescriptionState(true);
        }

        private void SetTextDescriptionState(bool isVisible, float time = 0.5f)
        {
            // CrossFadeAlpha tweens the Text's alpha over the given seconds, with ignoreTimeScale
            // false, so the fade follows Time.timeScale.
            _textDescription.CrossFadeAlpha(isVisible ? 1 : 0, time, false);
        }

        private void SetArrow(ItemRarityKind rarity, bool force = false)
        {
            _bonusWheel.DoSpin(6, rarity, force);
        }

        private void ClearChestLoot()
        {
            foreach(var container in _rewardContainers)
            {
                foreach(Transform lootItem in container)
                {
                    // Destroy is deferred to the end of the frame, so deactivating first removes
                    // the item from view and layout straight away.
                    lootItem.gameObject.SetActive(false);
                    Destroy(lootItem.gameObject);
                }
            }
        }

        private IEnumerator OpenChestAndFillLoot(bool isInit)
        {
            ButtonIsActive = false;
            RaisePropertyChanged("ButtonIsActive");

            // On a fresh purchase the chest waits 1 + 6 seconds before opening and 1 more before
            // items appear, 8 seconds in all; on init every wait is skipped.
            if(!isInit)
                yield return new WaitForSeconds(1.0f);

            if(!isInit)
                yield return new WaitForSeconds(6.0f);

            _chestRenderer.AnimateOpen();
            if(!isInit)
                yield return new WaitForSeconds(1.0f);

            // Containers beyond the loot count are hidden, e.g. 3 items with 5 containers leaves
            // containers 3 and 4 inactive.
            CheckEnabledContainersCount();

            foreach(InventoryItem item in global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.CurrentLoot.Items)
            {
                int index = global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.CurrentLoot.Items.IndexOf( item );
                InstatiateItem(item, index);
                // The sound name is built from the position, e.g. the first item plays "GetItem1";
                // Enum.Parse throws if AudioId has no member with that name.
                global::Flibustiers.Client.Assets.System.Core.Game.Audio.Play((AudioId)Enum.Parse(typeof(AudioId),"GetItem" + (index + 1)), false).SetVolume(1f);
                // Items appear 0.1 seconds apart, and the buttons stay locked until the last one
                // is placed.
                yield return new WaitForSeconds(0.1f);
            }

            ButtonIsActive = true;
            RaisePropertyChanged("ButtonIsActive");

            _initDone = true;
        }

        private void CheckEnabledContainersCount()
        {
            for(int i = 0; i < _rewardContainers.Count; i++)
            {
                _rewardContainers[i].gameObject.SetActive(i < global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.CurrentLoot.Items.Count);
            }
        }

        private void InstatiateItem(InventoryItem item, int index)
        {
            // The container is indexed by loot position, so the loot may not hold more items than
            // there are containers.
            foreach(Transform i in _rewardContainers[index])
            {
                i.gameObject.SetActive(false);
                Destroy(i.gameObject);
            }

            GenericItemWidget prefab = GameObject.Instantiate(_rewardItemPrefab, _rewardContainers[index], false);
            prefab.Init(item, showCount : false, showName : false);
            // Only one name preview stays open: if A is open and B is clicked, A takes B's closed
            // state and B toggles open; clicking open A again sets A to its own value and then
            // toggles it closed.
            prefab.Click += () => 
            {
                if(_previewedWidget != null)
                {
                    _previewedWidget.IsNamePreviewOpened = prefab.IsNamePreviewOpened;
                }

                prefab.IsNamePreviewOpened = !prefab.IsNamePreviewOpened;
                _previewedWidget = prefab;
            };
            prefab.gameObject.SetActive(true);
            prefab.MakeBindReadyAndRebindAll();
        }

        public void OnFreeButtonClick()
        {
            OnBuyButtonClick();
        }

        public void OnBuyButtonClick()
        {
            // The analytics value carries the current price, e.g. a price of 50 gives "Chest_50".
            KeyValuePair<string, string> analyticsData = new KeyValuePair<string, string>("DailyChest",
                                                                                          "Chest_" + GoldPriceForOpen);

            global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.BuyGachaChest(analyticsData).Then(res =>
            {
                // The button is locked only on a successful purchase; a failed one leaves it
                // usable.
                if(res.Result)
                {
                    ButtonIsActive = false;
                    RaisePropertyChanged("ButtonIsActive");
                }
            });
        }

        public void OnClaimButtonClick()
        {
            _chestRenderer.AnimateClaim();

            ButtonIsActive = false;
            RaisePropertyChanged("ButtonIsActive");

            // Claiming and the tab-close check run as a deferred timeline action, so the claim
            // animation starts first and the button stays locked until the second action.
            global::Flibustiers.Client.Assets.System.Core.Game.Timeline.AddAction(() => 
            { 
                global::Flibustiers.Client.Assets.System.Core.Game.State.GachaChestManager.ClaimGachaChest();
                CloseTabForFirstSessionAfterTutor();
            }, 1);
            global::Flibustiers.Client.Assets.System.Core.Game.Timeline.AddAction(() => 
            { 
                ButtonIsActive = true;
                RaisePropertyChanged("ButtonIsActive");
            }, 2);
        }

        private void CloseTabForFirstSessionAfterTutor()
        {
            bool isFirstSessionAfterTutor = global::Flibustiers.Client.Assets.System.Core.Game.TutorialManager.IsFirstSessionAfterTutor();

            // The tab closes itself only in the first session after the tutorial, and only if the
            // chest was already claimable when the tab was opened.
            if(!isFirstSessionAfterTutor || _stateWhenTabOpened != GachaState.CanClaim)
                return;

            OnBackClick();
        }

        public void OnInfoButtonClick()
        {
            global::Flibustiers.Client.Assets.System.Core.Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data() 
                                                    { 
                                                        Content = I2.Loc.ScriptLocalization.GachaChestInfo_Desc 
                                                    });
        }

        protected override void OnClose()
        {
            _chestRenderer.RemoveScene();
            base.OnClose();
        }
    }
}
