/*
 * Title bar of the popup frame, holding the title text and an optional close button. Start wires
 * the close button to close the UI manager's current controller. The title and the close button's
 * visibility are set through SetTitle and EnableCloseBtn.
 */
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class PopupTitleBlock : MonoBehaviour
    {
        [SerializeField] protected Button _closeButton;
        [SerializeField] private Text _title;

        public bool EnableCloseBtn
        {
            // Reads as false when no close button is assigned.
            get { return _closeButton != null && _closeButton.gameObject.activeSelf; }
            set
            {
                if (_closeButton != null)
                    _closeButton.gameObject.SetActive(value);
            }
        }
        protected virtual void Start()
        {
            if (_closeButton != null)
            {
                // Replaces any listeners assigned elsewhere, so the button closes the current
                // controller and does nothing else.
                _closeButton.onClick.RemoveAllListeners();
                // The current controller is looked up at click time, so the button closes whatever
                // is on top when it is pressed.
                _closeButton.onClick.AddListener(() => Game.UI.Manager.Close(Game.UI.Manager.GetCurrentController()));
            }
        }

        public void SetTitle(string title)
        {
            if (_title != null)
                _title.text = title;
        }
    }
}
