/*
 * Fills a Unity Dropdown with one option per language, each with a localized name and an icon, and
 * preselects the given language. The chosen option index is forwarded to a caller-supplied
 * callback. The dropdown list is closed each time the component is enabled or disabled.
 */
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Core.Extensions;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.Scripts.Components.GUI
{
    public class LanguageDropDown : MonoBehaviour 
    {
        [SerializeField]
        Dropdown _dropdown = null;

        public void Init(LanguageKind[] items, LanguageKind selectedItem, Action<int> onSelectAction)
        {
            InitDropdownData(items, selectedItem);
            if (onSelectAction != null)
            {
                // Clearing first stops repeated Init calls from stacking handlers. When
                // onSelectAction is null, listeners added earlier are left in place.
                _dropdown.onValueChanged.RemoveAllListeners();
                _dropdown.onValueChanged.AddListener((index) => 
                {
                    // The index refers to the items array passed to Init, because the options are
                    // built in that order.
                    onSelectAction(index);
                });
            }
        }

        private void InitDropdownData(LanguageKind[] items, LanguageKind selectedItem)
        {
            List<Dropdown.OptionData> data = new List<Dropdown.OptionData>();
            foreach (var item in items)
            {
                Dropdown.OptionData option = new Dropdown.OptionData();
                option.text = item.GetLocalizedName();
                option.image = Flibustiers.Client.System.Scripts.IconPreloader.LoadLanguageSprite(item);

                data.Add(option);
            }
            _dropdown.options = data;

            // Setting value here runs before the listener is replaced, so a handler from an
            // earlier Init sees this change. If selectedItem is not in items, IndexOf returns -1.
            _dropdown.value = Array.IndexOf(items, selectedItem);
        }

        private void OnEnable()
        {
            _dropdown.Hide();
        }
        private void OnDisable()
        {
            _dropdown.Hide();
        }
    }
}
