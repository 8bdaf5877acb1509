/*
 * Popup listing saved past logins, rebuilt from stored history each time it is initialised or the
 * history changes. Each row is created from a prefab and its edit, delete and login events are
 * wired to handlers that reload the stored list, change it and save it again. A login choice is
 * passed on to the callback given to Init.
 */
using System;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
    public class DebugLoginHistoryContent : PopupContent
    {

        [SerializeField] private Transform _itemsContent = null;
        [SerializeField] private DebugLoginHistoryItem _itemPrefab = null;

        private Action<LoginHistoryData> _callback;
        /// <summary>
        /// Every handler reads the history again through this helper instead of keeping a list of
        /// its own.
        /// </summary>
        private LoginHistoryTools _loginTools = new LoginHistoryTools();

        public void Init(Action<LoginHistoryData> callback)
        {
            _callback = callback;
            FillItems();
            MakeBindReadyAndRebindAll();
        }

        private void FillItems()
        {
            foreach (Transform child in _itemsContent)
            {
                // Deactivating first hides old rows at once, because Destroy only takes effect at
                // the end of the frame.
                child.gameObject.SetActive(false);
                Destroy(child.gameObject);
            }

            var list = _loginTools.RestoreHistory();
            foreach (var item in list)
            {
                DebugLoginHistoryItem instance = Instantiate(_itemPrefab);
                instance.transform.SetParent(_itemsContent, false);
                instance.Initialize(item);
                instance.gameObject.SetActive(true);
                instance.OnDelete += OnDelete;
                instance.OnLogin += OnLogin;
                instance.OnEditName += OnEdit;
            }
        }

        private void OnEdit(LoginHistoryData item)
        {
            var list = _loginTools.RestoreHistory();
            // Entries are matched by token, so with duplicate tokens only the first one receives
            // the new name.
            LoginHistoryData founded = list.Find(i => i.Token == item.Token);
            founded.Name = item.Name;
            _loginTools.SaveHistory(list);
        }

        private void OnDelete(LoginHistoryData item)
        {
            var list = _loginTools.RestoreHistory();
            LoginHistoryData founded = list.Find(i => i.Token == item.Token);
            list.Remove(founded);
            _loginTools.SaveHistory(list);
            // Deleting rebuilds every row so the list matches the saved history.
            FillItems();
        }

        private void OnLogin(LoginHistoryData item)
        {
            if (_callback != null)
            {
                _callback(item);
            }
        }

        public void ResetHistory()
        {
            _loginTools.ResetHistory();
            // Clears the stored history and rebuilds, leaving the list empty.
            FillItems();
        }
    }
}
