/*
 * Popup content where the player types map X and Y coordinates and jumps the map view to that
 * point. Input is accepted only when both fields parse as integers, with X in 0..511 and Y in
 * 0..1023. Otherwise the bindable ShowWarning flag is raised. Pressing Enter moves focus from the
 * X field to the Y field, and from the Y field it attempts the move. A flag makes a held key act
 * once per press. Show resets the fields, the flag and the warning each time the popup opens.
 */
using Flibustiers.Client.Assets.Scripts.Components.GUI;
using System;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class KingdomMoveByCoordinatesContent : PopupContent
    {
        [SerializeField]
        InputFieldEx _xPosition = null;
        [SerializeField]
        InputFieldEx _yPosition = null;

        [Binding.Bindable]
        public bool ShowWarning
        {
            get
            {
                return _showWarning;
            }
            private set
            {
                // Raises a notification only on an actual change, so repeated assignments of the
                // same value stay silent.
                if (_showWarning != value)
                {
                    _showWarning = value;
                    RaisePropertyChanged(nameof(ShowWarning));
                }
            }
        }

        protected override void Show(object data)
        {
            _xPosition.text = string.Empty;
            _yPosition.text = string.Empty;
            // Cleared so that the first Enter press after opening is handled.
            _enterPressed = false;
            ShowWarning = false;
            base.Show(data);
            // Both fields were just emptied, so UpdateInfo leaves the warning off here.
            UpdateInfo();
        }
        /// <summary>
        /// When both fields are valid, it parses them (ValidatePositions already proved they
        /// parse), loads the view at that point and closes the popup. Otherwise it shows the
        /// warning and the popup stays open.
        /// </summary>
        public void Move()
        {
            if (ValidatePositions())
            {
                int x = Int32.Parse(_xPosition.text);
                int y = Int32.Parse(_yPosition.text);

                Game.State.MapManager.View.Load(new Point(x, y));

                CloseSelf();
            }
            else
            {
                ShowWarning = true;
            }
        }

        void UpdateInfo()
        {
            // The warning is recomputed only when both fields have text, so half-filled input
            // never shows it.
            if (!string.IsNullOrEmpty(_xPosition.text) && !string.IsNullOrEmpty(_yPosition.text))
            {
                ShowWarning = !ValidatePositions();
            }
        }

        bool ValidatePositions()
        {
            // For example, X "600" fails because it is above 511, Y "-1" fails the lower bound,
            // and "abc" fails parsing. X "100" with Y "900" passes.
            return ValidatePosition(_xPosition.text, 0, 511) && ValidatePosition(_yPosition.text, 0, 1023);
        }
        bool ValidatePosition(string strValue, int minValue, int maxValue)
        {
            int value;
            // TryParse rejects empty text, non-numeric text and values outside the Int32 range,
            // such as "99999999999".
            bool parseOk = Int32.TryParse(strValue, out value);
            if (!parseOk)
                return false;

            return !(value < minValue || value > maxValue);
        }
        void Update()
        {
            // Enter in a non-empty X field moves focus to Y. Enter in Y with both fields filled
            // calls Move, which still validates. In every other case Enter does nothing except set
            // the flag.
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                if (_enterPressed == false)
                {
                    if (_xPosition.IsSelected)
                    {
                        if (!String.IsNullOrEmpty(_xPosition.text))
                        {
                            _yPosition.ActivateInputField();
                        }
                    }
                    else
                    {
                        if (_yPosition.IsSelected
                            && !String.IsNullOrEmpty(_xPosition.text)
                            && !String.IsNullOrEmpty(_yPosition.text))
                        {
                            Move();
                        }
                    }

                    // Set whether or not anything happened, so holding Enter acts only once until
                    // it is released.
                    _enterPressed = true;
                }
            }

            // Releasing either Enter key re-arms the handler for the next press.
            if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))
            {
                _enterPressed = false;
            }
        }

        bool _showWarning;
        bool _enterPressed;
    }
}
