/*
 * Keeps a UI container horizontally centred in its parent canvas at a fixed target width on PC and
 * WebGL builds, insetting both sides equally and trimming 20 units at the bottom and 86 at the
 * top. When flagged as a window container, it listens to the UI manager's window-open and
 * UI-action events and switches the target between 1300 and 2600, depending on whether the opened
 * window, or a tab's parent window, is wide. Update re-runs the sizing whenever the parent canvas
 * width changes.
 */
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Hud
{
    public class PCCanvasContainer : MonoBehaviour
    {
        private RectTransform _rect;

        [SerializeField] private RectTransform _parentCanvasTransform;
        [SerializeField] private bool _isWindowContainer = false;
        [SerializeField] private Transform _fadeSprite;
        private float _lastWidth;

        private float width = 1300;
        /// <summary>
        /// The current target width: either `width` or double it, chosen by the last window or tab
        /// event.
        /// </summary>
        private float _activeWidth = 1300;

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
                // A null window keeps the previous target but still triggers a resize.
                _activeWidth = wnd.IsWide ? width * 2 : width;
            }

            SetContainerSize();
        }

        private void OnUIAction(global::Flibustiers.Client.Assets.System.Scripts.Components.GUI.UIActionKind kind, object obj)
        {
            if (kind == global::Flibustiers.Client.Assets.System.Scripts.Components.GUI.UIActionKind.UIClosed)
            {
                // Closing any UI returns to the narrow width; a later TabOpened in the same call
                // can widen it again.
                _activeWidth = width;
            }

            // Only a tab with a known parent window changes the width; other tab payloads leave
            // the `UIClosed` reset or the old value in place.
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
                // Disabling stops Update from running; the SetContainerSize call below still runs
                // but returns at once through the same platform check.
                this.enabled = false;
            }

            SetContainerSize();
        }

        private void Update()
        {
            // `_lastWidth` starts at 0, so the first Update resizes once, and later frames resize
            // only when the canvas width actually changes.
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

            if (_parentCanvasTransform == null)
            {
                // Used when no canvas was assigned in the inspector: only the direct parent is
                // searched for a Canvas.
                var parentCanvas = transform.parent.GetComponent<Canvas>();
                if (parentCanvas != null)
                {
                    _parentCanvasTransform = parentCanvas.GetComponent<RectTransform>();
                }
            }

            // Half the leftover width goes to each side. For a 1920-wide canvas and a 1300 target,
            // diff is 310, so the left offset is 310 and the right is -310, leaving exactly 1300.
            // A 2600 target gives -340, and the container extends past both canvas edges.
            float diff = (_parentCanvasTransform.rect.width - _activeWidth) * 0.5f;
            _rect.offsetMin = new Vector2(diff, 20);
            _rect.offsetMax = new Vector2(-diff, -86);

            if (_fadeSprite != null)
            {
                // The fade sprite is switched on with every PC resize and is never switched off
                // here.
                _fadeSprite.gameObject.SetActive(true);
            }
        }
    }
}
