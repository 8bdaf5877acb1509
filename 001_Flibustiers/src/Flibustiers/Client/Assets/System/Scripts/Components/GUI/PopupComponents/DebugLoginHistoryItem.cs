/*
 * One row in the saved-login list that displays an entry's name, token, host and last login time,
 * and raises events for editing, deleting or logging in with that entry. The owning list assigns
 * the entry through Initialize and subscribes to the three actions; the row holds no state other
 * than the entry.
 */
using System;
using UnityEngine;
using Binding;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
    public class DebugLoginHistoryItem : APropertyBindableBehaviour
    {
        private LoginHistoryData _item;

        /// <summary>
        /// Public delegate fields that the list subscribes to with +=; each is raised only if
        /// something is attached.
        /// </summary>
        public Action<LoginHistoryData> OnEditName;
        public Action<LoginHistoryData> OnDelete;
        public Action<LoginHistoryData> OnLogin;

        /// <summary>
        /// The binding writes edits straight into the entry object, which OnEditName later passes
        /// out so the new name can be saved.
        /// </summary>
        [Bindable]
        string Name
        {
            get { return _item.Name; }
            set { _item.Name = value; }
        }

        [Bindable]
        string Token
        {
            get { return _item.Token; }
        }

        [Bindable]
        string Host
        {
            get { return _item.Host; }
        }

        [Bindable]
        string Date
        {
            get { return _item.LastLoginTime; }
        }

        public void Initialize(LoginHistoryData item)
        {
            _item = item;
            // Logs the host of every row that is initialised.
            Debug.LogWarning("## -> " + _item.Host);
            // Rebinding here fills the row's widgets with the new entry's values.
            MakeBindReadyAndRebindAll();
        }

        public void DeleteItem()
        {
            if (OnDelete != null)
            {
                OnDelete(_item);
            }
        }

        public void Login()
        {
            if (OnLogin != null)
            {
                OnLogin(_item);
            }
        }

        public void OnEdit()
        {
            if (OnEditName != null)
            {
                OnEditName(_item);
            }
        }
    }
}
