/*
 * Map navigation HUD. It binds the view position as "X:.. Y:..", the distance from the view to the
 * user's city, and a pointer rotation toward the city, and rebinds them on every view move, zoom
 * and user move. When map auto-hide is on, all FadeControl instances fade out after the view
 * starts moving and fade back in after it stops or is clicked. Both transitions wait 0.5 s in one
 * shared coroutine, so a newer request cancels a pending one. Subscriptions use a lifetime defined
 * in Awake under the game lifetime and ended in OnDestroy.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Settings;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class NavigationUI : UIController
    {
        bool _isFadeOutState = false;
        /// <summary>
        /// True while fading is automatic. The public FadeOut clears it, which blocks the automatic
        /// transitions until FadeIn runs again.
        /// </summary>
        bool _autoFade = true;

        SettingsManager _settingsManager;
        /// <summary>
        /// The single pending delayed fade; every new request stops it before starting another.
        /// </summary>
        Coroutine _delayFade;
        /// <summary>
        /// Set while a delayed fade-out is pending, so further start-move events do not restart it.
        /// Every fade and AutoFadeIn clear it.
        /// </summary>
        bool _fadeOutInProcess = false;

        BelneVo.Flibustiers.Client.Api.Lifetimes.LifetimeDefinition _lifetime;
        [Bindable]
        public string CurrentPositionText
        {
            get
            {
                Point point = CurrentPosition;
                // For example, position (120, 45) gives "X:120 Y:45".
                return $"X:{point.x} Y:{point.y}";
            }
        }
        [Bindable]
        public Point CurrentPosition
        {
            get
            {
                Point point = Game.State.MapManager.View.Position;
                return new Point(point.x, point.y);    
            }
        }
        
        [Bindable]
        public bool ShowDistance => DistanceToCity >= 1;
        [Bindable]
        public int DistanceToCity
        {
            get
            {
                // An unloaded view reports 0, which also hides the distance.
                if (Game.State.MapManager.View.Loaded)
                {
                    // The cast truncates toward zero, so 12.9 becomes 12.
                    return (int)Game.State.MapManager.View.DistanceToUser;
                }
                return 0;
            }
        }
        [Bindable]
        public string DistanceToCityText => $"{DistanceToCity}{I2.Loc.ScriptLocalization.distance}";

        [Bindable]
        public bool IsFadeOutState
        {
            get
            {
                return _isFadeOutState;
            }
            set
            {
                if (_isFadeOutState != value)
                {
                    _isFadeOutState = value;
                    RaisePropertyChanged(nameof(IsFadeOutState));
                }
            }
        }

        [Bindable]
        public Quaternion PointerRotation
        {
            get
            {
                float distance = Game.State.MapManager.View.DistanceToUser;

                // A NaN distance gives no direction, so the pointer keeps the identity rotation.
                if (!float.IsNaN(distance))
                {
                    BelneVo.Flibustiers.Common.Api.KingdomLocation userLocation = Game.State.MapManager.Context.User.Location;
                    Point currentLocation = CurrentPosition;

                    DVector3 userPos = Game.State.MapManager.Context.Converter.MapToWorld((Point)userLocation);
                    DVector3 viewPos = Game.State.MapManager.Context.Converter.MapToWorld(new Point(currentLocation.x, currentLocation.y));

                    // Reduces to atan2(userZ - viewZ, userX - viewX) in degrees around the screen
                    // z axis. For example, the user 10 units along +x from the view gives 0°, and
                    // along +z gives 90°.
                    float angle = (Mathf.Atan2((float)(-viewPos.z - -userPos.z), (float)(userPos.x - viewPos.x)) * Mathf.Rad2Deg);
                    return Quaternion.Euler(0f, 0f, angle);
                }
                return Quaternion.identity;
            }
        }

        void Awake()
        {
            // The lifetime is a child of Game.Lifetime, and the subscriptions made in Start end
            // with it.
            _lifetime = Lifetimes.Define(Game.Lifetime, "MapNavigationUI");
            _settingsManager = Game.Settings;

            // Bindings are readied in Awake, so values show before the first move event.
            MakeBindReadyAndRebindAll();
        }
        void Start()
        {
            global::Map.View.MapViewManager context = Game.State.MapManager.View;
            // A move of the user's city changes the distance and the pointer, so all bindings are
            // refreshed.
            Game.State.MapManager.Context.User.SubscribeOnMove(_lifetime.Lifetime, RefreshInfo);
            context.SubscribeOnMove(_lifetime.Lifetime, OnMoveHandler);
            context.SubscribeOnStartMove(_lifetime.Lifetime, OnStartMoveHandler);
            context.SubscribeOnStopMove(_lifetime.Lifetime, OnStopMoveHandler);
            context.SubscribeOnZoom(_lifetime.Lifetime, OnZoomHandler);
            context.SubscribeOnClick(_lifetime.Lifetime, OnClickHandler);
        }

        IEnumerable<FadeControl> FadeControls => FadeControl.AllList;

        void OnDisable()
        {
            // Restores any faded controls when this HUD is disabled, so they do not stay hidden.
            FadeIn();
        }
        void OnDestroy()
        {
            _lifetime.Terminate();
        }
        void Update()
        {
            // After a manual FadeOut, opening any UI controller brings the controls back.
            if (!_autoFade && Game.UI.Manager.HasActiveController)
            {
                FadeIn();
            }
        }
        void OnZoomHandler(Vector3 position)
        {
            UpdateCoordinates();
        }
        void OnMoveHandler(Vector3 position)
        {
            UpdateCoordinates();
        }
        void OnStopMoveHandler(Vector3 position)
        {
            // Fades back in only under the auto-hide setting. AutoFadeIn checks the setting again.
            if (Game.Settings.IsMapAutoHide)
                AutoFadeIn();
        }
        void OnClickHandler(Vector3 position)
        {
            // A click also shows the controls again, subject to AutoFadeIn's checks.
            AutoFadeIn();
        }

        void OnStartMoveHandler(Vector3 position)
        {
            if (Game.Settings.IsMapAutoHide)
            {
                // Skipped when the object is inactive, after a manual FadeOut, or while a fade-out
                // is already pending.
                if (gameObject.activeSelf && _autoFade && !_fadeOutInProcess && _settingsManager.IsMapAutoHide)
                {
                    _fadeOutInProcess = true;

                    if (_delayFade != null)
                        StopCoroutine(_delayFade);
                    _delayFade = StartCoroutine(DelayAction(() =>
                    {
                        FadeOut();
                        // FadeOut cleared _autoFade; restoring it marks this hide as automatic, so
                        // a later AutoFadeIn can reverse it.
                        _autoFade = true;
                        _fadeOutInProcess = false;
                    }, 0.5f));
                }
            }
        }
        void AutoFadeIn()
        {
            // Skipped while the view is still moving; OnStopMoveHandler calls this again once
            // movement ends.
            if (gameObject.activeSelf && _autoFade && !Game.State.MapManager.View.IsMoving && _settingsManager.IsMapAutoHide)
            {
                _fadeOutInProcess = false;

                if (_delayFade != null)
                    StopCoroutine(_delayFade);
                _delayFade = StartCoroutine(DelayAction(() =>
                {
                    FadeIn();
                }, 0.5f));
            }
        }
        /// <summary>
        /// Waits delay seconds of scaled time, then runs action. A null action is skipped.
        /// </summary>
        IEnumerator DelayAction(Action action, float delay = 0.5f)
        {
            yield return new WaitForSeconds(delay);
            if (action != null)
                action();
        }
        void RefreshInfo()
        {
            UpdateCoordinates();
        }

        void UpdateCoordinates()
        {
            // Every bindable value reads live map state, so a full rebind refreshes the text, the
            // distance and the pointer together.
            RebindAll();
        }

        public void GoHome()
        {
            Game.State.MapManager.View.MoveToUser();
        }
        public void AllianceHallsShow()
        {
            ShowAllAllianceHalls();
        }
        public void ShowMoveController()
        {
            Game.UI.OpenPopup(PopupId.KingdomMoveByCoordinatesPopUp);
        }
        /// <summary>
        /// Shows the controls at once, cancels any pending delayed fade and turns automatic fading
        /// back on.
        /// </summary>
        public void FadeIn()
        {
            _fadeOutInProcess = false;
            if (_delayFade != null)
                StopCoroutine(_delayFade);
            _delayFade = null;
            _autoFade = true;
            foreach (FadeControl control in FadeControls)
            {
                control.FadeIn();
            }
            IsFadeOutState = false;
        }

        /// <summary>
        /// Hides the controls at once and turns automatic fading off until FadeIn, which Update
        /// calls once a UI controller becomes active.
        /// </summary>
        public void FadeOut()
        {
            _fadeOutInProcess = false;
            if (_delayFade != null)
                StopCoroutine(_delayFade);
            _delayFade = null;
            _autoFade = false;
            foreach (FadeControl control in FadeControls)
            {
                control.FadeOut();
            }
            IsFadeOutState = true;
        }

        public void ShowMarkers()
        {
            Tabs.Kingdom_MarkersTab tab = Game.UI.GetTab<Tabs.Kingdom_MarkersTab>(WindowId.Markers, 0);
            tab.Open();
        }
        public void OpenWatchtowerNavigation()
        {
            Watchtower_NavigatorTab tab = Game.UI.GetTab<Watchtower_NavigatorTab>(WindowId.Watchtower, 1);
            // Opens tab index 1 of the Watchtower window with a null argument.
            tab.Open(null);
        }

        public void ShowAllAllianceHalls()
        {
            Game.UI.OpenPopup(PopupId.AllianceHallPopUp);
        }
        public void OpenMinimap()
        {
            MiniMapTab tab = Game.UI.GetTab<MiniMapTab>(WindowId.MiniMap, 0);
            tab.Open();
        }
        public void OpenKingdomsMap()
        {
            Game.Manager.SwitchState(GameState.KingdomsMap);
        }
    }
}
