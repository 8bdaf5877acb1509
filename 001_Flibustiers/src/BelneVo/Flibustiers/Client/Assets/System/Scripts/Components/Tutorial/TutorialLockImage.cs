/*
 * Provides one full-screen, scene-persistent graphic over the UI that tutorial steps use to block
 * input. Lock makes it a faint raycast target that swallows every click and forwards it to
 * OnClickLictener; Hide makes it transparent and lets clicks through.
 */
using System;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class TutorialLockImage : MaskableGraphic, ICanvasRaycastFilter, IPointerClickHandler
    {
        static TutorialLockImage _instance;

        /// <summary>
        /// Hide leaves this in place, so callers reset it themselves when a step ends.
        /// </summary>
        public Action<PointerEventData> OnClickLictener;

        public static TutorialLockImage GetInstance()
        {
            if (_instance == null)
            {
                var loadedResource = Resources.Load<GameObject>("CampaignTutorialLockImage");
                var go = Instantiate(loadedResource);
                DontDestroyOnLoad(go);
                _instance = go.GetComponent<TutorialLockImage>();
                _instance.Hide();
                _instance.transform.position = Vector3.zero;
                _instance.transform.localScale = Vector3.one;
                _instance.Init();
            }
            return _instance;
        }

        void Init()
        {
            var canvas = GetComponent<Canvas>();
            transform.SetParent(Game.UI.Manager.UIContent);
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = Game.UI.Camera;
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "UI_Base";
            // Renders through the UI camera on layer UI_Base with order 20 under its own sorting
            // override, and the rect is stretched to the full parent.
            canvas.sortingOrder = 20;

            var rect = GetComponent<RectTransform>();
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (OnClickLictener != null)
            {
                OnClickLictener(eventData);
            }
        }

        public void Lock()
        {
            raycastTarget = true;
            // Alpha 0.05 leaves the screen almost unchanged while the graphic still receives
            // raycasts.
            color = new Color(0, 0, 0, 0.05f);
        }

        public void Hide()
        {
            raycastTarget = false;
            color = new Color(0, 0, 0, 0);
        }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            // Accepting every point makes the whole rect catch clicks whenever raycastTarget is
            // on.
            return true;
        }
    }

}
