/*
 * Drives campaign act 8 on the kingdom map. It points the player from the city to the map, places
 * an invisible sphere collider on the tutorial target cell once that cell is added to the grid,
 * and routes clicks on the lock overlay to that collider through a raycast. Pressing attack in the
 * army tab plays a scripted march out and back. It does this by feeding hand-built MarchInfo
 * records into the user's march list, sending a tutorial report request and then returning to the
 * city. State changes and UI actions both lead to HighLightMapTarget, which chooses the map arrow,
 * the kingdom button hint or nothing, while _fakeMarchStarted suppresses highlighting during the
 * scripted march.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Map.Objects;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial {

    public class CampaignTutorialAct_08 : CampaignTutorialStep {

        /// <summary>
        /// Re-read from the map tutorial location on every added grid cell; the popup and click
        /// handlers compare against it.
        /// </summary>
        private KingdomLocation _targetLocation;
        /// <summary>
        /// Invisible sphere-collider object at the target cell that serves as the arrow anchor and
        /// raycast target. It is null until the cell appears and is destroyed on returning to the
        /// city. A destroyed Unity object compares equal to null, so the next map entry rebuilds
        /// it.
        /// </summary>
        private GameObject _targetDeposite;
        private bool _inProgress;
        private bool _popupOnMarch;
        /// <summary>
        /// True from the attack button press until the scripted march coroutine ends. While it is
        /// set, highlighting, lock-image clicks and UIClosed handling are blocked.
        /// </summary>
        private bool _fakeMarchStarted;
        /// <summary>
        /// Cleared once the map has been opened, so the city branch of HighLightMapTarget stops
        /// pointing at the kingdom button.
        /// </summary>
        private bool _needOpenMap = true;
        /// <summary>
        /// Terminates the pending cell-added subscription; null when none is pending.
        /// </summary>
        private Action _terminateMapArea;
        public CampaignTutorialAct_08(CampaignActState act, Lifetime lifetime) : base(lifetime) {
            _act = act;
            TryLockKingdomButton();
            // Runs after TryLockKingdomButton, so the button always starts active; only later
            // OnActUpdated calls can deactivate it.
            Game.State.CityButtonsManager.SetButtonState(ButtonKind.BottomKingdom, CityButtonsManager.CityButtonState.Active);
            // The coroutine is stopped when the step's lifetime ends, so it cannot keep polling
            // after the step is gone.
            var courotine = CoroutineProvider.StartCoroutine(WaitForMapLoaded());
            lifetime.AddAction(() => {
                if (courotine != null) {
                    CoroutineProvider.StopCoroutine(courotine);
                }
            });

            StartUserInfo.UserLocation = TutorialSettingsHelper.TutorialPlayerLocation;
            StartUserInfo.NativeKingdomId = 1;
            Game.State.MapManager.Context.User.Set((KingdomId)Game.State.StartUserInfo.NativeKingdomId, Game.State.StartUserInfo.UserLocation);
            LockBuildings();
        }

        /// <summary>
        /// Polls every 0.1 s until the map view reports it is loaded, then moves the camera to the
        /// user once. It exits early if the lifetime is terminated.
        /// </summary>
        private IEnumerator WaitForMapLoaded() {
            while (this != null && !Lifetime.IsTerminated) {
                if (Game.State.MapManager.View.Loaded) {
                    Game.State.MapManager.View.MoveToUserImmediately();
                    break;
                }
                yield return new WaitForSeconds(0.1f);
            }
        }

        public override void OnActUpdated(CampaignActState act) {
            base.OnActUpdated(act);
            TryLockKingdomButton();
            LockBuildings();
        }

        /// <summary>
        /// Deactivates the kingdom button once the act exists and its status is anything other than
        /// InProgress; a null act leaves the button unchanged.
        /// </summary>
        private void TryLockKingdomButton() {
            if (_act == null || _act.Status == CampaignItemStatus.InProgress) {
                return;
            }
            Game.State.CityButtonsManager.SetButtonState(ButtonKind.BottomKingdom, CityButtonsManager.CityButtonState.Inactive);
        }

        public override void Start() {
            base.Start();
            if (UI.Manager.GetCurrentTab() is CampaignActTab) {
                popup.ShowSmallLocale("CampaignTut11_Text", PopupPosition.Upper);
            }
            // The state listener is tied to the step's lifetime, so it stops when the step ends.
            Game.Manager.ListenStateChanged(Lifetime, OnStateChanged);
        }

        public override void OnTutorialAction(object obj) {
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonCampaignAction)) {
                OpenMap();
            }

            // ButtonKingdom is tested twice, once here to hide the arrow and again below to open
            // the map, so one press does both.
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonKingdom)) {
                arrow.Hide(false);
            }

            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonAttack)) {
                arrow.Hide(true);
                _fakeMarchStarted = true;
                CoroutineProvider.StartCoroutine(StartFakeMarches());
            }

            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonKingdom)) {
                OpenMap();
            }
        }

        public override void OnUIAction(UIActionKind kind, object obj) {
            // Every UI action first clears the arrow and popup; the branches below then restore
            // whichever hint fits the new UI.
            arrow.Hide(false);
            popup.Hide();

            if (kind == UIActionKind.PopupOpened && obj is MapObjectPopupContent) {
                ProcessMapObjectPopupContent(obj as MapObjectPopupContent);
                return;
            }

            // When all UI closes, the map or city hint is shown again unless the scripted march is
            // running.
            if (kind == UIActionKind.UIClosed) {
                if (_fakeMarchStarted) {
                    return;
                }
                HighLightMapTarget();
            }

            if (kind == UIActionKind.TabOpened) {
                if (obj is CampaignActTab && !IsComplete) {
                    popup.ShowSmallLocale("CampaignTut11_Text", PopupPosition.Upper);
                }

                if (obj is ChooseArmyTab) {
                    ProcessChooseArmyTab(obj as ChooseArmyTab);
                }
            }

            if (kind == UIActionKind.TopWindowClosed && obj is LevelUpWindow) {
                popup.ShowSmallLocale("CampaignTut11_Text", PopupPosition.Upper);
            }
        }

        /// <summary>
        /// Entering the kingdom with no target collider starts waiting for the target cell.
        /// Returning to the city destroys the collider and releases the lock overlay, so the next
        /// map visit builds them again.
        /// </summary>
        private void OnStateChanged() {
            if (Game.Manager.CurrentState == GameState.Kingdom && _targetDeposite == null) {
                InitMapArea();
            }

            if (Game.Manager.CurrentState == GameState.City) {
                if (_targetDeposite != null) {
                    UnityEngine.Object.Destroy(_targetDeposite);
                }
                lockImage.OnClickLictener = null;
                lockImage.Hide();
            }

            popup.Hide();
        }

        /// <summary>
        /// The overlay blocks input, and a click opens the target's map-object popup only when a
        /// raycast from the map camera hits the target collider.
        /// </summary>
        private void OnLockImageClick(PointerEventData pointer) {
            if (_fakeMarchStarted) {
                return;
            }
            if (CampaignTutorialUtils.CheckRaycast(Game.State.MapManager.View.Camera, pointer, _targetDeposite)) {
                Game.UI.OpenMapObject(_targetLocation);
            }
        }

        private void ProcessMapObjectPopupContent(MapObjectPopupContent popupContent) {
            // Only the popup for the target location gets the arrow on its capture button.
            if (!popupContent.Location.Equals(_targetLocation)) {
                return;
            }
            utils.TryFindButton(popupContent.transform, TutorialAnchorKind.ButtonCapture, ArrowDirection.ToUp, false);
        }

        private void OpenMap() {
            // Once the act is complete the map is not opened and the arrow is hidden instead.
            if (IsComplete) {
                arrow.Hide(false);
                return;
            }
            Game.Manager.SwitchState(GameState.Kingdom);
            _needOpenMap = false;
        }

        private void InitMapArea() {
            // The subscription lives on a child of the step's lifetime and ends when the target
            // cell appears or the map is entered again.
            if (_terminateMapArea != null) {
                // Cancels an earlier subscription, so repeated map entries never leave two
                // listeners waiting.
                _terminateMapArea();
            }
            var parentLifeTime = Lifetime;

            var define = Lifetimes.Define(parentLifeTime);
            _terminateMapArea = () => define.Terminate();

            Game.State.MapManager.View.Context.UserKingdom.Grid.SubscribeOnCellAdded(define.Lifetime, (cell, b) => {
                // Reading the location on each added cell means a location assigned after the
                // subscription started is still picked up.
                _targetLocation = Game.State.MapManager.Tutorial.TutorialLocation;
                if (_targetLocation != null && cell.X == _targetLocation.X && cell.Y == _targetLocation.Y) {
                    // Cleared before terminating, so a later InitMapArea does not terminate this
                    // finished definition again.
                    _terminateMapArea = null;
                    define.Terminate();
                    CreateDepositeCollider();
                }
            });
        }

        /// <summary>
        /// Expects _targetLocation to be set and its cell to be present in the grid, which the
        /// cell-added callback guarantees.
        /// </summary>
        private void CreateDepositeCollider() {
            if (IsComplete) {
                arrow.Hide(false);
                return;
            }

            var cell = Game.State.MapManager.View.Context.UserKingdom.Grid.Get(_targetLocation.X, _targetLocation.Y);
            var worldPosition = Game.State.MapManager.View.Converter.MapToWorld(cell.Point).ToVector3();
            _targetDeposite = new GameObject("Deposite", typeof(SphereCollider));
            _targetDeposite.transform.localScale = Vector3.one;
            _targetDeposite.transform.position = worldPosition;
            HighLightMapTarget();
        }

        private void ProcessChooseArmyTab(ChooseArmyTab tab) {
            lockImage.Hide();
            tab.InitForTutorial();
            utils.TryFindButton(tab.transform, TutorialAnchorKind.ButtonAttack, ArrowDirection.ToDown, false);
        }

        /// <summary>
        /// Three cases apply. On the map with a collider, input is locked to the overlay and the
        /// arrow points at the target. In the city before the map was opened, the arrow points at
        /// the kingdom button and the hint is shown. Otherwise the arrow is simply hidden.
        /// </summary>
        private void HighLightMapTarget() {
            if (_fakeMarchStarted) {
                return;
            }
            if (_targetDeposite != null && Game.Manager.CurrentState == GameState.Kingdom && !_inProgress) {
                lockImage.Lock();
                lockImage.OnClickLictener = OnLockImageClick;
                arrow.Show(_targetDeposite.transform);
            }

            else if (_needOpenMap && Game.Manager.CurrentState == GameState.City) {
                utils.TryFindButton(null, TutorialAnchorKind.ButtonKingdom, ArrowDirection.ToDown, false);
                popup.ShowSmallLocale("CampaignTut11_Text", PopupPosition.Upper);
            }

            else {
                arrow.Hide(false);
            }
        }

        /// <summary>
        /// With seconds = 5 the timeline runs as follows: move out for 5 s, mark the march on
        /// target and wait 1 s, send the report request, move back for 5 s, mark the march finished
        /// and wait 1 s. It then unlocks and returns to the city, about 12 s in total.
        /// </summary>
        private IEnumerator StartFakeMarches() {

            var seconds = 5;
            _fakeMarchStarted = true;
            lockImage.Lock();
            arrow.Hide(true);
            RunMarch(Game.State.MapManager.Context.User.Location, Game.State.MapManager.Tutorial.TutorialLocation, seconds, MarchState.MoveToTarget);
            yield return new WaitForSeconds(seconds);
            RunMarch(Game.State.MapManager.Context.User.Location, Game.State.MapManager.Tutorial.TutorialLocation, 0, MarchState.OnTargetLocation);
            yield return new WaitForSeconds(1);
            CreateTutorialReport();
            RunMarch(Game.State.MapManager.Tutorial.TutorialLocation, Game.State.MapManager.Context.User.Location, seconds, MarchState.MoveToBase);
            yield return new WaitForSeconds(seconds);
            RunMarch(Game.State.MapManager.Tutorial.TutorialLocation, Game.State.MapManager.Context.User.Location, 0, MarchState.Finished);
            yield return new WaitForSeconds(1);
            lockImage.Hide();
            popup.Hide();
            Game.Manager.SwitchState(GameState.City);
            // Called only after the switch back to the city, so the kingdom button is locked again
            // as soon as the act is no longer in progress.
            TryLockKingdomButton();
            _fakeMarchStarted = false;
        }

        /// <summary>
        /// Builds a client-side MarchInfo whose timer runs from now to now plus seconds, which is
        /// zero for the arrival and finished states, and pushes it into the user's march list. The
        /// march is shown on the kingdom view while moving and removed when it is on target or
        /// finished. All four calls share one march id made from an empty Guid and the user id.
        /// </summary>
        private void RunMarch(KingdomLocation from, KingdomLocation to, int seconds, MarchState state) {
            var march = new MarchInfo() {
                MarchId = new MarchId {Id = ProtoGuid.FromGuid(Guid.Empty), UserId = StartUserInfo.UserId},
                SourceLocation = from,
                DestinationLocation = to,
                MarchKind = 1,
                MarchState = (int)state,
                TimerInfo = new TimerInfo() {
                    BoostSeconds = 0,
                    FinishTime = Game.TimeSource.Now.Ticks + new TimeSpan(0, 0, 0, seconds).Ticks,
                    TimerKind = TimerKind.MarchTimer,
                    Id = new TimerId { Id = "tutorial"},
                    StartTime = Game.TimeSource.Now.Ticks
                }
            };
            Game.State.MapManager.Context.UserMarches.Update(march);

            if (state != MarchState.OnTargetLocation && state != MarchState.Finished) {
                var visualData = march.ToVisualData();
                Game.State.MapManager.Context.UserKingdom.AddMarch(visualData);
            }
            else {
                Game.State.MapManager.Context.UserKingdom.RemoveMarch(march.MarchId);
            }
        }

        /// <summary>
        /// Sends the tutorial report request for the tutorial location with 10 Infantry1 troops and
        /// the tutorial generator type.
        /// </summary>
        private void CreateTutorialReport() {
            var request = new TutorialReportRequest {
                Location = Game.State.MapManager.Tutorial.TutorialLocation,
                Troops = new Troop(new CombatUnitType(CombatUnitKind.Infantry, "Infantry1"), 10),
                GeneratorType = TutorialSettingsHelper.TutorialGeneratorType
            };
            Game.Rpc.CreateTutorialReport(request);
        }

        public override void Finish() {
            // Sends the analytics value 8 before the base class finishes the step.
            TutorialManager.SendAnalitics(8);
            base.Finish();
        }
    }
}
