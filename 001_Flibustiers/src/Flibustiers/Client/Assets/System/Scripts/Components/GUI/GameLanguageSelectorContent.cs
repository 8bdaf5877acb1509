/*
 * Popup that lists the languages available for selection, lets the player pick one with toggles
 * and passes the choice to a caller-supplied callback. Show takes a Data object, rebuilds the item
 * list from every LanguageKind value that the localization manager provides, and records which
 * item transform stands for which language. Toggle events update the Data's Selected value, and
 * ApplyLanguage hands it to the callback and closes the popup.
 */
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class GameLanguageSelectorContent : PopupContent
    {
        public class Data
        {
            public string Selected;
            /// <summary>
            /// Invoked by ApplyLanguage with the language name that is selected at that moment.
            /// </summary>
            public Action<string> OnSelectAction;
        }

        [SerializeField] private Transform _itemsContainer = null;
        [SerializeField] private Transform _itemPrefab = null;

        private Data _data;
        /// <summary>
        /// Maps each created item's root transform to its language name; rebuilt on every FillList.
        /// </summary>
        private readonly Dictionary<Transform, string> _togglesList = new Dictionary<Transform, string>();


        protected override void Show(object data)
        {
            _data = data as Data;
            // Without Data the popup is not shown and the previous list is left as it was.
            if (_data == null)
            {
                return;
            }

            FillList(); 
            base.Show(data);
        }

        private void FillList()
        {
            ClearContainer(); 
            _togglesList.Clear();
           
            foreach (var kind in Enum.GetValues(typeof(LanguageKind)))
            {
                // Enum values whose name the localization manager does not have are left out of
                // the list.
                if (!LocalizationManager.HasLanguage(kind.ToString()))
                {
                    continue;
                }

                Transform instance = Instantiate(_itemPrefab);
                instance.transform.SetParent(_itemsContainer, false);
                instance.gameObject.SetActive(true);
                // The item matching the caller's Selected value starts switched on.
                instance.GetComponentInChildren<Toggle>().isOn = kind.ToString() == _data.Selected;
                var bindable = instance.GetComponent<GenericBindableWidget>();
                bindable.SetValue("Image", IconPreloader.LoadLanguageIcon((LanguageKind)kind));
                bindable.SetValue("Value", ((LanguageKind)kind).GetLocalizedName());
                bindable.MakeBindReadyAndRebindAll();
                _togglesList.Add(instance.transform, kind.ToString());
            }
        }

        private void ClearContainer()
        {
            foreach (Transform child in _itemsContainer)
            {
                // Destroy is deferred until the end of the frame, so old items are still children
                // while the new ones are added.
                Destroy(child.gameObject);
            }
        }

        public void SelectValue(Toggle sender)
        {
            // The lookup uses the sender's own transform, so it only matches when the toggle sits
            // on an item's root; toggles that switch off are ignored.
            if (sender.isOn && _togglesList.ContainsKey(sender.transform))
            {
                _data.Selected = _togglesList[sender.transform];
            }
        }

        public void ApplyLanguage()
        {
            // If nothing was toggled, the callback receives the Selected value passed in by the
            // caller.
            if (_data.OnSelectAction != null)
            {
                _data.OnSelectAction(_data.Selected);
            }

            CloseSelf(); 
        }


    }
}
