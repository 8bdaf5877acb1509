/*
 * Base class for popup contents. Open shows the content as a popup right away, and
 * OpenInBackground queues it for automatic opening. Show marks the content open and opens the
 * shared popup frame with its title and button flags. It then runs the controller's own show and
 * notifies listeners that a popup opened. Hide closes the frame only when Show has marked the
 * content open, so a second Hide does not close it again. Subclasses set _title and
 * _disabelCloseBtn before calling base.Show.
 */
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;
using I = I2.Loc.ScriptLocalization;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class PopupContent : UIController
    {
        [SerializeField] protected string _titleText;
        /// <summary>
        /// Subclasses can overwrite this serialized default at runtime, as OkContent does.
        /// </summary>
        [SerializeField] protected bool _disabelCloseBtn;
        [SerializeField] protected bool _enableMarkerBtn;
        public PopupWindows.EPopupWindowType popupWindowType;

        protected string _title;

        public virtual void Open(object data = null)
        {
            Game.UI.Manager.ShowPopup(this, data);
        }

        public virtual void OpenInBackground(object data = null)
        {
            // Queues the popup in the manager's auto-open queue in popup mode instead of showing
            // it now.
            Game.UI.Manager.AddToAutoOpenQueue(this, data, UIShowMode.Popup);
        }

        bool _isOpen = false;

        protected override void Hide(UIController nextController = null)
        {
            // The next controller is not passed to the base hide; it goes to the popup frame's
            // Close below.
            base.Hide(null);

            if (_isOpen)
                Game.UI.Popups.Close(this, nextController);

            _isOpen = false;
        }

        protected override void Show(object data)
        {
            _isOpen = true;
            // A runtime title set by a subclass wins; otherwise the serialized key is localized.
            // The fourth argument is the inverse of _enableMarkerBtn.
            Game.UI.Popups.Open(this, string.IsNullOrEmpty(_title) ? (I.Get(_titleText)) : _title, _disabelCloseBtn, !_enableMarkerBtn);
            base.Show(data);
            // Listeners are notified only after the content has finished showing.
            Game.UI.Manager.NotifyOnUIAction(UIActionKind.PopupOpened, this);
        }

        public void SetImagePreview(AsyncSprite previewSprite)
        {
            Game.UI.Popups.SetImagePreview(previewSprite);
        }

        public void SetImagePreview(AsyncSprite previewSprite, Color color)
        {
            Game.UI.Popups.SetImagePreview(previewSprite, color);
        }

        public void SetPrefabPreview(GameObject previewPrefab)
        {
            Game.UI.Popups.SetPrefabPreview(previewPrefab);
        }

        public void CloseAll(PopupContent content)
        {
        }
    }
}
