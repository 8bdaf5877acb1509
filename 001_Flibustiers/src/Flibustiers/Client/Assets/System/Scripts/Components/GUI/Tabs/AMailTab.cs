/*
 * Base for paged mail tabs whose entries can be checked for bulk removal or marking as read.
 * _items maps each entry's key to its AMailItem widget and is filled as SetupItem configures
 * widgets. It is cleared and rebuilt by RebindAll after bulk changes. _locker stops the
 * check-changed callbacks, fired while the tab itself sets Checked on many items, from re-entering
 * and rebinding once per item. ActivateCore must run before the other members, since it creates
 * _locker and _items.
 */
using Flibustiers.Client.Assets.System.Core.GameLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs
{
    public abstract class AMailTab<TKey> : ATab
    {
        [SerializeField]
        protected Transform _itemsContainer;
        [SerializeField]
        protected PageLoader _loaderPrefab;
        protected PageLoader _loader;

        private Locker _locker;
        protected Dictionary<TKey, AMailItem> _items;

        [Binding.Bindable]
        public abstract Binding.Collection Items { get; }

        [Binding.Bindable]
        public bool CheckedAll
        {
            // Returns false for an empty list, so the select-all toggle is off when nothing is
            // loaded.
            get { return _items.Any() && _items.All(item => item.Value.Checked); }
            set
            {
                if (_locker.Locked)
                    return;

                // Under the lock, each item's change callback returns at once. One rebind follows
                // after all items are set.
                using (_locker.Setup())
                {
                    foreach (var item in _items)
                    {
                        item.Value.Checked = value;
                    }
                }
                ClearItemsAndRebindAll();
            }
        }

        [Binding.Bindable]
        public bool CheckedAny
        {
            get { return _items.Any(item => item.Value.Checked); }
        }

        [Binding.Bindable]
        public string CheckedCount
        {
            get { return _items.Count(item => item.Value.Checked).ToString(); }
        }

        [Binding.Bindable]
        public bool CanMarkAsRead
        {
            get { return _items.Any(item => item.Value.Checked && !item.Value.IsRead); }
        }

        [Binding.Bindable]
        public bool ShowControlPanel { get; set; }

        /// <summary>
        /// With `as`, keys that are not a UserId come out as null entries.
        /// </summary>
        protected List<UserId> CheckedIds => _items
            .Where(kv => kv.Value.Checked)
            .Select(kv => kv.Key as UserId)
            .ToList();

        protected int CurrentPage = 1;

        protected virtual int ItemsPerPage => 20;

        protected override void ActivateCore(object data)
        {
            _locker = new Locker();
            ShowControlPanel = false;
            _items = new Dictionary<TKey, AMailItem>();
            MakeBindReadyAndRebindAll();
        }

        protected override void DeactivateCore()
        {
            // _items is null if the tab was never activated. Otherwise every check is cleared on
            // leaving.
            if (_items != null)
            {
                CheckedAll = false;
            }
            base.DeactivateCore();
        }

        protected void OnCheckChanged_UpdateControlPanel(bool state)
        {
            if (_locker.Locked)
                return;

            using (_locker.Setup())
            {
                // This shows the panel but never hides it. Hiding is done only by Cancel.
                if (CheckedAny)
                {
                    ShowControlPanel = true;
                }
                _items.Clear();
                RebindAll();
            }
        }

        protected void ClearItemsAndRebindAll()
        {
            if (_locker.Locked)
                return;

            _items.Clear();
            RebindAll();
        }

        protected abstract TKey GetKey(object data);

        public void Cancel()
        {
            CheckedAll = false;
            ShowControlPanel = false;
            // ShowControlPanel is a plain auto-property, so its change is announced here
            // explicitly.
            RaisePropertyChanged(nameof(ShowControlPanel));
        }

        public virtual void SetupItem(GameObject obj, object data, bool isNew)
        {
            var item = obj.GetComponent<AMailItem>();
            // A reused widget only gets new data. A new one is subscribed to check changes once
            // and initialised.
            if (!isNew)
            {
                item.Setup(data);
            }
            else
            {
                item.OnCheckedChanged += OnCheckChanged_UpdateControlPanel;
                item.Init(data, false, false);
            }

            // Keyed by GetKey, so a second widget with the same key replaces the first in _items.
            _items[GetKey(data)] = item;
            OnCheckChanged_UpdateControlPanel(false);
        }

        public virtual void Remove()
        {
            if (_locker.Locked)
                return;

            // Each checked item is unchecked under the lock, so its callback does not rebind
            // mid-loop. The list is rebuilt once at the end, and only if something was removed.
            bool needRebind = false;
            using (_locker.Setup())
            {
                foreach (var kv in _items)
                {
                    if (kv.Value.Checked)
                    {
                        needRebind = true;
                        kv.Value.Checked = false;
                        RemoveItem(kv.Key);
                    }
                }
            }
            if (needRebind)
                ClearItemsAndRebindAll();
        }

        public virtual void MarkAsRead()
        {
            if (_locker.Locked)
                return;

            bool needRebind = false;
            using (_locker.Setup())
            {
                foreach (var kv in _items)
                {
                    if (!kv.Value.Checked) continue;
                    kv.Value.Checked = false;
                    // Checked items that are already read are still unchecked, but they trigger no
                    // mark call. If none were unread, no rebind follows.
                    if (!kv.Value.IsRead)
                    {
                        needRebind = true;
                        MarkAsRead(kv.Key);
                    }
                }
            }
            if (needRebind)
                ClearItemsAndRebindAll();
        }

        protected abstract void RemoveItem(TKey key);
        protected abstract void MarkAsRead(TKey key);

        protected virtual void InitLoader()
        {
            // Tabs without a loader prefab get no loader. An existing loader is kept, so this can
            // be called repeatedly.
            if (_loaderPrefab == null) return;

            if (_loader != null)
                return;

            _loader = Instantiate(_loaderPrefab, _itemsContainer, false);
            _loader.Init(_itemsContainer);
            _loader.OnClick += LoadNextPage;
            _loader.SetLoadingState(true);
        }

        protected virtual void SetLoaderState(bool state)
        {
            if (_loader == null) return;

            // The loading indicator is always switched off, and state only shows or hides the
            // loader.
            _loader.SetLoadingState(false);
            _loader.gameObject.SetActive(state);
        }

        protected virtual void LoadNextPage() { }
    }
}
