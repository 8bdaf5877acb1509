/*
 * Runs the alliance-hall resources tab, which shows stored resources, lets the tax percentage be
 * changed and lists resource convoys. ActivateCore loads the hall info, sets up the tax slider,
 * subscribes to hall, tax, convoy and rank notifications for the tab's Lifetime, and then binds
 * everything. The notification handlers update shared fields such as _currentTax, _isTaxTimerOver,
 * _isConvoyAvailable and the resource and convoy lists, then raise change events for the bindable
 * properties that depend on them. Whether the buttons show depends on the hall's shield state, the
 * alliance permission for each action and these timer and convoy flags.
 */
using System;
using System.Collections.Generic;
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents;
using BelneVo.Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using I2.Loc;
using BelneVo.Shared;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public class AllianceHallResourcesTab : AnItemsTab
    {
        [SerializeField]
        private List<GenericBindableWidget> _resourcesWidgets;
        [SerializeField]
        private SmartSlider _smartSlider;
        [SerializeField]
        private MarchItem _convoyPrefab;

        private List<InventoryItem> _resourcesList = new List<InventoryItem>();
        private List<MarchInfo> _convoysList = new List<MarchInfo>();
        private AllianceHallEssentialInfo _info;

        /// <summary>
        /// _currentTax holds the tax shown on screen. It starts as the hall's tax, and the slider
        /// can change it before it is sent.
        /// </summary>
        private int _currentTax;
        private int _minTax;
        private int _maxTax;
        private long _lastTimeTax;
        /// <summary>
        /// _taxChangeCooldown is the minimum time between tax changes, and _lastTimeTax holds the
        /// ticks of the last change.
        /// </summary>
        private TimeSpan _taxChangeCooldown;
        private bool _isTaxTimerOver;
        private bool _isConvoyAvailable;

        [Bindable]
        private string TaxValue { get { return string.Format(ScriptLocalization.AHCurrentTax,  _currentTax) + "%"; } }
        [Bindable]
        private string TaxMaxValue { get { return _maxTax + "%"; } }
        [Bindable]
        private bool ShowSetTaxButton { get { return CanMakeResourcesAction && _isTaxTimerOver && 
            Game.State.AlliancesManager.AllianceActionIsAllowed(BelneVo.Flibustiers.Common.Api.AllianceManagementActionType.ChangeAHTax); } }
        [Bindable]
        private bool ShowTaxCooldown { get { return  !_isTaxTimerOver && 
            Game.State.AlliancesManager.AllianceActionIsAllowed(BelneVo.Flibustiers.Common.Api.AllianceManagementActionType.ChangeAHTax); } }
        [Bindable]
        private bool ShowSendResourcesButton { get { return CanMakeResourcesAction && _isConvoyAvailable && 
            Game.State.AlliancesManager.AllianceActionIsAllowed(BelneVo.Flibustiers.Common.Api.AllianceManagementActionType.MakeAllianceHallConvoy); } }
        [Bindable]
        private bool ShowPunishedAlert { get { return Game.State.StartUserInfo.IsPunishedByAlliance(); } }
        [Bindable]
        private bool ShowShieldsAlert { get { return !CanMakeResourcesAction; } }
        [Bindable]
        private bool NeedTopSpace { get { return !ShowPunishedAlert && !ShowShieldsAlert; } }
        [Bindable]
        private bool ShowConvoysPanel { get { return _convoysList.Count > 0 && !Game.State.StartUserInfo.IsPunishedByAlliance(); } }
        /// <summary>
        /// Every resource action depends on ShieldIsUp for this hall, and the shields alert shows
        /// when it is false.
        /// </summary>
        [Bindable]
        private bool CanMakeResourcesAction { get { return Game.State.AllianceHallManager.ShieldIsUp(_info.HallId); } }

        [Bindable]
        private float SliderValue { get { return _currentTax; } }
        [Bindable]
        private bool IsSliderNotInteractable { get { return !_isTaxTimerOver || !CanMakeResourcesAction || !Game.State.AlliancesManager.AllianceActionIsAllowed(
            BelneVo.Flibustiers.Common.Api.AllianceManagementActionType.ChangeAHTax); } }
        [Bindable]
        private string TaxCooldownTimer
        {
            get
            {
                // Elapsed seconds are capped at the cooldown, so the remaining time never drops
                // below zero. With a cooldown of 3600 s, 1000 s elapsed leaves 2600 s, and 5000 s
                // elapsed is capped to 3600, which leaves 0.
                long diff = Mathf.Min((int)Game.TimeSource.Now.Subtract(new LocalTicks(_lastTimeTax)).TotalSeconds,
                    (int)_taxChangeCooldown.TotalSeconds);
                long timeRemainsSeconds = (long)(_taxChangeCooldown.TotalSeconds - diff);
                return timeRemainsSeconds.ToTimeString(false);
            }
        }

        [Bindable]
        private bool HasResources
        {
            get 
            {
                bool result = false;
                // The result is true when any entry has a non-zero count. An empty list gives
                // false.
                _resourcesList.ForEach((item) => result |= item.Count != 0);
                return result;
            }
        }

        protected override void ActivateCore(object data)
        {
            var initData = (AllianceHallInfoCropped)data;
            _info = Game.State.AllianceHallManager.GetAllianceHallInfo(initData.HallId);

            ParentWindow.SetLocalizedTitle(initData.GetLocalizedName());
            // The limit and cooldown come from game constants on each activation.
            _maxTax = Game.Data.GetGameConsts().MaxAllianceHallTaxPercent;
            _taxChangeCooldown = Game.Data.GetGameConsts().AllianceHallTaxChangeCooldownInSeconds;

            _smartSlider.Init((ulong)_maxTax, (ulong)_minTax, (ulong)_minTax, (ulong)_info.Info.CurrentTax);
            // Removing the handler before adding it keeps only one subscription when the tab is
            // activated again.
            _smartSlider.OnValueChanged -= OnSliderValueChanged;
            _smartSlider.OnValueChanged += OnSliderValueChanged;

            // Convoy availability is reset before the asynchronous convoy fetch, so the send
            // button stays hidden until the reply arrives.
            _isConvoyAvailable = false;
            OnConvoyUpdated();

            Game.Rpc.Notifications.SubscribeAllianceRankChanged(Lifetime, OnMyRankChanged);
            Game.State.AllianceHallManager.SubscribeOnAHCaptured(Lifetime, OnAhCaptured);
            Game.State.AllianceHallManager.SubscribeOnAHTaxChanged(Lifetime, (id, i) => OnTaxChanged());
            Game.State.AllianceHallManager.SubscribeOnAHTaxChangeAvailable(Lifetime, OnTaxChangeAvailable);
            Game.State.AllianceHallManager.SubscribeOnAHResourcesChanged(Lifetime, (id, bag) => UpdateResourcesData());
            Game.State.AllianceHallManager.SubscribeOnAHConvoyUpdated(Lifetime, march => OnConvoyUpdated());
            Game.State.AllianceHallManager.SubscribeOnAHStatesChanged(Lifetime, OnStateChanged);

            // Uncached resources are requested from the manager instead of being drawn now, and
            // the resources-changed subscription redraws them later. Cached resources are drawn at
            // once.
            if (Game.State.AllianceHallManager.GetAllianceHallResources(_info.Info.HallId) == null)
                Game.State.AllianceHallManager.UpdateAllianceHallResources(_info.Info.HallId);
            else
                UpdateResourcesData();
            OnTaxChanged();
            
            MakeBindReadyAndRebindAll();
        }

        private void UpdateResourcesData()
        {
            var bag = Game.State.AllianceHallManager.GetAllianceHallResources(_info.Info.HallId);
            if (bag == null)
                return;
            foreach (var item in bag.Items)
            {
                // Widgets are indexed by resource kind minus one, so kind 1 fills the first widget
                // and kind Count fills the last. Non-resources and kinds above the widget count
                // are skipped.
                if (!item.IsResource() || (int)item.Kind > _resourcesWidgets.Count)
                    continue;
                var widget = _resourcesWidgets[(int)item.Kind - 1];
                widget.SetValue("Icon", IconPreloader.LoadIcon(item));
                // A player punished by the alliance sees 0 for every resource.
                widget.SetValue("Count", Game.State.StartUserInfo.IsPunishedByAlliance() ? "0" : item.Count.ToResourceString(false));
                widget.MakeBindReadyAndRebindAll();
            }
            _resourcesList.Clear();
            // The list is replaced only after the widgets are updated, and HasResources is raised
            // so its bindings pick up the new list.
            _resourcesList.AddRange(bag.Items);
            RaisePropertyChanged("HasResources");
        }

        private void OnTaxChangeAvailable(AllianceHallId hallId)
        {
            // Notifications for other halls are ignored.
            if (!Equals(hallId, _info.HallId))
                return;

            // Only the timer-dependent bindings are raised here. The tax value itself is
            // unchanged.
            _isTaxTimerOver = true;
            RaisePropertyChanged("ShowSetTaxButton");
            RaisePropertyChanged("ShowTaxCooldown");
            RaisePropertyChanged("IsSliderNotInteractable");
        }

        private void OnTaxChanged()
        {
            _lastTimeTax = _info.LastTaxChangeUTCTicks;
            // The remaining cooldown is the cooldown minus the time since the last change. With a
            // cooldown of 3600 s and 4000 s elapsed it is -400, so the timer counts as over.
            // Exactly 0 also counts as over.
            double timeRemains = _taxChangeCooldown.TotalSeconds - Game.TimeSource.Now.Subtract(new LocalTicks(_lastTimeTax)).TotalSeconds;
            if (timeRemains > 0d)
                _isTaxTimerOver = false;
            else
                _isTaxTimerOver = true;
            // Any unsent slider value is dropped and the hall's stored tax is shown again.
            _currentTax = _info.CurrentTax;
            RaisePropertyChanged("TaxValue");
            RaisePropertyChanged("ShowSetTaxButton");
            RaisePropertyChanged("ShowTaxCooldown");
            RaisePropertyChanged("TaxCooldownTimer");
            RaisePropertyChanged("IsSliderNotInteractable");
            RaisePropertyChanged("SliderValue");
        }

        private void OnStateChanged(BelneVo.Flibustiers.Common.Api.AllianceHallState state)
        {
            RebindAll();
        }

        private void OnConvoyUpdated()
        {
            // Convoys are fetched from the server, and every field and binding update happens in
            // the callback.
            Game.Rpc.GetAllAHConvoys(Void.Instance).Then((result) =>
            {
                // Another convoy can be sent only while the count is below the limit. With a limit
                // of 3, two active marches allow a new one and three do not.
                _isConvoyAvailable = result.Marches.Count < Game.Data.GetGameConsts().MaxAllianceHallConvoys;
                _convoysList = result.Marches;
                UpdateTimers(result.Marches);
                RefillItems(_convoyPrefab, _convoysList, (item, info) =>
                {
                    item.Init(info);
                });
                RaisePropertyChanged("ShowConvoysPanel");
                RaisePropertyChanged("ShowSendResourcesButton");
            });
        }

        private void UpdateTimers(List<MarchInfo> marches)
        {
            foreach (var marchInfo in marches)
            {
                if (marchInfo.TimerInfo == null) continue;
                // Each march timer is removed before it is added again, so a fetch replaces any
                // existing timer with the same id instead of adding a duplicate.
                Game.Timers.RemoveTimer(marchInfo.TimerInfo.Id);
                Game.Timers.AddTimer(marchInfo.TimerInfo);
            }
        }

        public void OnSliderValueChanged(ulong count, long delta, SmartSlider owner)
        {
            // Moves are accepted only while the slider is interactable. SliderValue is raised
            // either way, so bindings read back _currentTax even when the move was not taken.
            if (!IsSliderNotInteractable)
                _currentTax = (int)count;
            RaisePropertyChanged("TaxValue");
            RaisePropertyChanged("ShowSetTaxButton");
            RaisePropertyChanged("SliderValue");
        }

        public void OnSetTaxClick()
        {
            // The request sends whatever _currentTax holds now, normally the last slider value.
            var task = Game.Rpc.ChangeTax(new ChangeAHTaxRequest()
            {
                HallId = _info.HallId,
                NewTaxPercent = _currentTax
            });

            task.Then((ack) =>
            {
                // Only a failed acknowledgement is handled here, by showing its error. Nothing
                // local changes on success.
                if (!ack.Result)
                {
                    Game.UI.Manager.ShowError(ack.ErrorMessageId);
                }
            });
        }

        public void OnSendResourcesClick()
        {
            Game.UI.GetTab<AllianceHallResourcesAidTab>(WindowId.AllianceHallResourcesAid).Open(_info, _info.HallId);
        }

        public override bool AvailableToShow(object data)
        {
            var initData = (AllianceHallInfoCropped)data;
            // The tab is offered only for halls captured by the player's own alliance.
            return Game.State.AlliancesManager.IsMyAlliance(initData.CapturedBy);
        }

        private void OnAhCaptured(AllianceHallId hallId)
        {
            // The info view opens only when this hall has been captured by an alliance other than
            // the player's.
            if (Equals(_info.Info.HallId, hallId) && !Game.State.AlliancesManager.IsMyAlliance(_info.Info.CapturedBy))
                _info.Info.ShowInfo();
        }

        private void OnMyRankChanged(AllianceMemberStatusNotification notif)
        {
            // A rank change can alter permissions and punishment, so resources and all bindings
            // are refreshed, but only for this hall's alliance.
            if (!Equals(notif.AllianceId, _info.Info.AllianceInfoCropped.AllianceId))
                return;
            UpdateResourcesData();
            RebindAll();
        }
    }
}
