/*
 * Shows a popup of toggle rows, one per string in Data.Values, with the row at SelectedItem turned
 * on. Each row's Transform is mapped to its index. SelectValue reports that index through
 * OnSelectAction and then closes the popup.
 */
using System;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class ToggleListSelectorContent : PopupContent
    {
        [SerializeField] private Transform _itemsContainer;
        [SerializeField] private Transform _itemPrefab;

        private Data _currentData;
        /// <summary>
        /// Maps each spawned row's Transform to its position in Values; rebuilt on every Show.
        /// </summary>
        private Dictionary<Transform, int> _togglesList = new Dictionary<Transform, int>();

        protected override void Show(object data)
        {
            _currentData = data as Data;

            // Data of another type, or null, leaves the popup unshown, since base.Show isn't
            // reached.
            if (_currentData == null)
                return;

            _title = _currentData.Title;
            FillFilter(_currentData);
            base.Show(data);
        }

        private void FillFilter(Data data)
        {
            // Old rows are destroyed and the map is cleared before spawning, so stale transforms
            // can't resolve to indices.
            ClearContainer();
            _togglesList.Clear();

            for (int index = 0; index < data.Values.Count; index++)
            {
                // Each row uses its own position, so duplicate strings keep distinct
                // indices.
                string item = data.Values[index];
                var container = Instantiate(_itemPrefab);
                container.transform.SetParent(_itemsContainer, false);
                container.gameObject.SetActive(true);

                // E.g. SelectedItem 2 turns on only the third row; a value out of range turns none
                // on.
                container.GetComponentInChildren<Toggle>().isOn = index == data.SelectedItem;
                container.GetComponentInChildren<Text>().text = item;
                _togglesList.Add(container.transform, index);
            }
        }

        private void ClearContainer()
        {
            foreach (Transform child in _itemsContainer)
            {
                Destroy(child.gameObject);
            }
        }

        public void SelectValue(Toggle sender)
        {
            // Toggles being switched off and rows missing from the map are ignored, so only
            // turning a row on selects it. The lookup uses the sender's own transform.
            if (!sender.isOn || !_togglesList.ContainsKey(sender.transform) || _currentData == null)
                return;

            if(_currentData.OnSelectAction != null)
                _currentData.OnSelectAction(_togglesList[sender.transform]);

            CloseSelf();
        }

        public class Data
        {
            public string Title;
            public List<String> Values;
            public int SelectedItem;
            public Action<int> OnSelectAction;
        }
    }
}
