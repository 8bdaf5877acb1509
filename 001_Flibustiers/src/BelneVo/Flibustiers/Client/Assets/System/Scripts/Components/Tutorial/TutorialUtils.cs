/*
 * Helpers the tutorial steps call to find marked UI elements and point the tutorial arrow at them.
 * Targets are found by TutorialAnchor kind, either across the scene or under a given transform, or
 * by an item's tutorial value inside a tab. The arrow is the shared TutorialArrow instance, shown
 * inside a container that defaults to the UI content root. The class also focuses the camera on
 * buildings, polls conditions, and switches whether the resources panel takes clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Game = Flibustiers.Client.Assets.System.Core.Game;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class TutorialUtils
    {
        private TutorialArrow arrow {
            get { return TutorialArrow.GetInstance(); }
        }
        
        public Transform FindButtonInScene(TutorialAnchorKind kind)
        {
            // FindObjectsOfType returns only active objects, in no set order, so when several
            // anchors share a kind any one of them may be returned. Null means no active anchor of
            // that kind exists.
            TutorialAnchor[] all = GameObject.FindObjectsOfType<TutorialAnchor> ();
            for (int i = 0; i < all.Length; i++) {
                if (all [i].anchorKind == kind) {
                    return all [i].transform;
                }
            }
            return null;
        }
        
        public bool FindAndLockButtons(ATab tab, TutorialAnchorKind kind)
        {
            // Matching anchors are disabled rather than hidden: the Button on each one's object is
            // made non-interactable. Returns false when the tab has no anchor of that kind.
            var allbuttons = tab.GetComponentsInChildren(typeof(TutorialAnchor));
            var buttons = allbuttons.ToList().FindAll(b => (b as TutorialAnchor).anchorKind == kind);
            if (buttons.Count == 0) {
                return false;
            }
            
            foreach (var anchorComponent in buttons) {
                var lockedButton = anchorComponent.GetComponent<Button>();
                lockedButton.interactable = false;
            }

            return true;
        }
        
        public Transform FindButton(ATab tab, TutorialAnchorKind kind)
        {
            return FindButton(tab.transform, kind);
        }

        public bool IsAnchor(object obj, TutorialAnchorKind kind)
        {
            // Accepts either an anchor component or a boxed anchor kind, so step handlers can test
            // action payloads of both forms with one call.
            return (obj is TutorialAnchor && (obj as TutorialAnchor).anchorKind == kind) || (obj is TutorialAnchorKind && (TutorialAnchorKind)obj == kind);
        }
        
        public Transform FindButton(Transform tab, TutorialAnchorKind kind)
        {
            // Searches the transform itself and its active descendants, and returns the first
            // match or null.
            var allbuttons = tab.GetComponentsInChildren(typeof(TutorialAnchor));
            var button = allbuttons.ToList().Find(b => (b as TutorialAnchor).anchorKind == kind);
            return button == null ? null : button.transform;
        }

        public void SetArrowToTarget(Transform target, Transform container = null,
            bool autoSwitchDirection = false, ArrowDirection direction = ArrowDirection.ToUp)
        {
            if (container == null) {
                container = Game.UI.Manager.UIContent;
            }
            
            arrow.Show(target, container, direction, autoSwitchDirection);
        }
        
        public bool SetArrowToTabItemTarget(AnItemsTab tab, object value)
        {
            var target = FindTabItemTarget(tab, value);

            if (target == null) {
                return false;
            }
            
            // The tab's ScrollRect is the arrow container, so the arrow sits with the scrolled
            // items. False means no item carried the value.
            SetArrowToTarget(target.transform, tab.GetComponentInChildren<ScrollRect>().transform);

            return true;
        }
        
        public Transform FindTabItemTarget(AnItemsTab tab, object value)
        {
            var all = tab.GetComponentsInChildren(typeof(ITutorialValueObject));
            if (all == null) {
                return null;
            }
            
            // The first item whose tutorial value Equals the given value is used.
            var target = all.ToList().Find(t => (t as ITutorialValueObject).GetTutorialValue().Equals(value));
            if (target == null) {
                return null;
            }
            
            return target.transform;
        }

        public bool TryFindButton(Transform targetTransform, TutorialAnchorKind anchorKind, ArrowDirection dir = ArrowDirection.ToUp, bool autorotate = false)
        {
            return TryFindButton(targetTransform, null, anchorKind, dir, autorotate);
        }
        
        public bool TryFindButton(Transform targetTransform, Transform targetContainer, TutorialAnchorKind anchorKind, ArrowDirection dir, bool autorotate = false)
        {
            Transform target = null;

            // A null transform widens the search to every active anchor in the scene.
            if (targetTransform == null) {
                target = FindButtonInScene(anchorKind);
            } else {
                target = FindButton(targetTransform, anchorKind);
            }

            if (target == null) {
                return false;
            }

            arrow.Show(target.transform, targetContainer, dir, autorotate);
            return true;
        }

        public void ShowBuilding(BuildingType type, DG.Tweening.Core.DOGetter<bool> action = null)
        {
            // The guard is checked before the lookup, and the cell overload then checks it again.
            if (action != null && !action()) {
                return;
            }
            
            // Points at the highest-level building of that type.
            var cell = Game.State.City.GetCellIdOfMaxLevelBuilding(type);
            ShowBuilding(cell, action);
        }
        
        public void ShowBuilding(CityCellId cell, DG.Tweening.Core.DOGetter<bool> action = null)
        {
            if (action != null && !action()) {
                return;
            }
            
            var place = Game.TutorialManager.TutorialCityController.GetPlaceById(cell.Id);
            Game.TutorialManager.TutorialCityController.SetFocusToBuilding(cell.Id,
                () => {
                    // When focusing ends the condition is read again, but only while a UI
                    // controller is active. With no controller open, the arrow is shown
                    // regardless.
                    if (Game.UI.Manager.HasActiveController && action != null && !action()) {
                        return;
                    }
                    // The arrow points down at the place, with no container and with automatic
                    // direction switching on.
                    arrow.Show(place, null, ArrowDirection.ToDown, true);  
                });
        }
        
        public IEnumerator WaitForTrue(DG.Tweening.Core.DOGetter<bool> action, Action callback = null)
        {
            // Polls every 0.2 seconds. If the condition already holds, the callback runs on the
            // first step without waiting. For example, a condition that turns true at 0.5 s is
            // first seen at the 0.6 s check.
            while (!action()) {
                yield return new WaitForSeconds(0.2f);
            }

            if (callback != null) {
                callback();
            }
        }

        public void SetHudResourcesPanelEnebled(bool enabled)
        {
            var resourcesPanel = GameObject.Find("ResourcesUIPanel");
            if (resourcesPanel == null) {
                return;
            }
            // Turning off the raycaster stops the panel from taking clicks while it stays visible.
            // The panel is found by name among active objects, and a missing panel or raycaster
            // leaves everything unchanged.
            var rayCast = resourcesPanel.GetComponent<GraphicRaycaster>();
            if (rayCast == null) {
                return;
            }
            rayCast.enabled = enabled;
        }
    }
}
