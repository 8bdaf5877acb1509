/*
 * Lets a button fire a request event only once until the request's completion callback enables it
 * again. Each OnEnable enables the button and increments an id. A callback from a request started
 * before the button was disabled and enabled again then no longer changes the state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    [RequireComponent(typeof(Button))]
    public class ButtonRequest : MonoBehaviour
    {
        [Serializable]
        private class RequestEvent : UnityEvent<Action> { }
        
        
        [SerializeField] private bool _interactable = false;
        [SerializeField] private RequestEvent _requestAction;

        private int _id = 0;

        public bool Interactable => _interactable;

        private void OnEnable()
        {
            _interactable = true;
            _id++;
        }

        private void Start()
        {
            var button = GetComponent<Button>();
            // Replaces any listeners set in the inspector so clicks go through OnClick, while a
            // tutorial anchor on the same object still gets notified.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(OnClick);

            var anchor = GetComponent<TutorialAnchor>();
            if (anchor != null)
            {
                button.onClick.AddListener(anchor.OnClickButton);
            }
        }

        private void OnClick()
        {
            // Clicks are ignored while a request is pending.
            if (!_interactable) return;

            _interactable = false;
            int currentId = _id;
            _requestAction.Invoke(() =>
            {
                if (currentId == _id)
                {
                    _interactable = true;
                }
            });
        }
    }
}
