/*
 * Centres a notification container at a fixed target width on PC and WebGL builds, much like the
 * PC canvas container, but always takes the canvas from the game's UI root. It converts the side
 * margins from canvas units to screen pixels. Window-open and UI-action events switch the target
 * between 1300 and 2600 when the container is flagged as a window container. Update resizes
 * whenever the canvas width changes.
 */
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Hud
{
    public class WebGLNotificationCanvasContainer : MonoBehaviour
    {
        private RectTransform _rect;

        [SerializeField] private RectTransform _parentCanvasTransform;
        [SerializeField] private bool _isWindowContainer = false;
        [SerializeField] private Transform _fadeSprite;
        private float _lastWidth;

        private float width = 1300;
        /// <summary>
        /// The target width in canvas units, set to `width` or twice it by the window and tab
        /// handlers.
        /// </summary>
        private float _activeWidth = 1300;

        private float _canvasHeight = 2048;

        private bool IsPCVersion
        {
            get
            {
                return global::Flibustiers.Client.Assets.System.Core.Game.IsPCVersion || Application.platform == RuntimePlatform.WebGLPlayer;
            }
        }

        private void Awake()
        {
            _rect = GetComponent<RectTransform>();

            if (_isWindowContainer)
            {
                global::Flibustiers.Client.Assets.System.Core.Game.UI.Manager.SubscribeOnWillOpen(global::Flibustiers.Client.Assets.System.Core.Game.Lifetime, OnWindowOpen);
                global::Flibustiers.Client.Assets.System.Core.Game.UI.Manager.SubscribeOnUIAction(global::Flibustiers.Client.Assets.System.Core.Game.Lifetime, OnUIAction);
            }
        }

        private void OnWindowOpen(global::Flibustiers.Client.Assets.System.Scripts.Components.GUI.GenericWindow wnd)
        {
            if (wnd != null)
            {
                // A null window keeps the previous target, but the container is still resized.
                _activeWidth = wnd.IsWide ? width * 2 : width;
            }
            
            SetContainerSize();
        }
        
        private void OnUIAction(global::Flibustiers.Client.Assets.System.Scripts.Components.GUI.UIActionKind kind, object obj)
        {
            if (kind == global::Flibustiers.Client.Assets.System.Scripts.Components.GUI.UIActionKind.UIClosed)
            {
                _activeWidth = width;
            }

            // A tab changes the width only when its parent window is known.
            if (kind == global::Flibustiers.Client.Assets.System.Scripts.Components.GUI.UIActionKind.TabOpened && obj is global::Flibustiers.Client.Assets.System.Scripts.Components.GUI.ATab)
            {
                var tab = (global::Flibustiers.Client.Assets.System.Scripts.Components.GUI.ATab)obj;
                if (tab != null && tab.ParentWindow != null)
                {
                    _activeWidth = tab.ParentWindow.IsWide ? width * 2 : width;
                }
            }

            SetContainerSize();
        }

        private void OnEnable()
        {
            if (!IsPCVersion)
            {
                // After disabling, the SetContainerSize call below returns early through the same
                // platform check.
                this.enabled = false;
            }

            SetContainerSize();
        }

        private void Update()
        {
            // The first frame always resizes, because `_lastWidth` starts at 0.
            if (_lastWidth != _parentCanvasTransform.rect.width)
            {
                _lastWidth = _parentCanvasTransform.rect.width;
                SetContainerSize();
            }
        }

        private void SetContainerSize()
        {
            if (!IsPCVersion)
            {
                return;
            }

            // The canvas is re-read from the game's UI root on every call and overrides any
            // inspector assignment whenever it exists.
            var parentCanvas = global::Flibustiers.Client.Assets.System.Core.Game.UI.Canvas;

            if (parentCanvas != null)
            {
                _parentCanvasTransform = parentCanvas.GetComponent<RectTransform>();
            }

            // Screen pixels per canvas unit, so the margin is applied in pixels. With a 3840-pixel
            // screen and a 1920-wide canvas, koef is 2, and a 1300 target gives a diff of (1920 -
            // 1300) * 0.5 * 2 = 620.
            float koef = Screen.width / _parentCanvasTransform.rect.width;
            float diff = (_parentCanvasTransform.rect.width - _activeWidth) * 0.5f * koef;
            // The bottom is inset by 20 and the top by 86 relative to the anchors; the side
            // offsets are mirrored.
            _rect.offsetMin = new Vector2(diff, 20);
            _rect.offsetMax = new Vector2(-diff, -86);

            if (_fadeSprite != null)
            {
                _fadeSprite.gameObject.SetActive(true);
            }
        }
    }
}
