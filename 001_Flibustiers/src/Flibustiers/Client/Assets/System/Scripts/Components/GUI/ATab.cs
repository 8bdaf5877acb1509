/*
 * Base for tabs hosted in a GenericWindow. It handles parenting under the window, a lifetime
 * nested in the window's lifetime, and a loading state that hides chosen objects. It also resolves
 * the icon and notifies the UI manager when the tab opens or closes. Activate and Deactivate call
 * the ActivateCore and DeactivateCore hooks of subclasses. Activate runs ActivateCore with the
 * window's history data. Deactivate must follow an Activate, because it ends the lifetime Activate
 * defines.
 */
using System;
using System.Collections;
using Binding;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using UnityEngine.Events;
using Flibustiers.Client.Assets.System.Core;


namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public abstract class ATab : APropertyBindableBehaviour
    {
        [SerializeField] private string _tabIconName;

        [SerializeField] private string _tabTitleKey;

        [SerializeField] private bool _hideBackground;

        [SerializeField] private GameObject[] _hiddenDuringLoad;


        private bool _loading;


        public bool IsBackgroundActive { get { return !_hideBackground; } }

        protected bool HistoryMovingForward { get { return Game.UI.Manager.GetHistoryDirection() == UIHistoryMoveDirection.Forward; } }

        protected virtual void OnEnable()
        {
            // The TabOpened notice waits for the end of the frame, after the tab has been enabled.
            StartCoroutine(WaitForFrame());
        }

        private IEnumerator WaitForFrame()
        {
            yield return new WaitForEndOfFrame();
            Game.UI.Manager.NotifyOnUIAction(UIActionKind.TabOpened, this);
        }

        public bool HasIcon()
        {
            return !string.IsNullOrEmpty(_tabIconName) || !string.IsNullOrEmpty(GetIconKey());
        }

        public AsyncSprite Icon
        {
            get
            {
                // A non-empty key from GetIconKey takes priority over the serialized icon name.
                return string.IsNullOrEmpty(GetIconKey())
                    ? Game.ResourceProvider.GetSprite(_tabIconName)
                    : Game.ResourceProvider.GetSprite(GetIconKey());
            }
        }

        public string TitleKey
        {
            get { return _tabTitleKey; }
        }

        public bool IsFirstTimeOpened { protected get; set; }

        private GenericWindow _parentWindow;

        public GenericWindow ParentWindow
        {
            get { return _parentWindow; }
            // The tab is reparented under the window's own transform; a null value throws here.
            set { SetParentWindow(value, value.transform); }
        }

        public void SetParentWindow(GenericWindow parentWindow, Transform windowTransform, bool worldPositionStays = false)
        {
            _parentWindow = parentWindow;
            transform.SetParent(windowTransform, worldPositionStays);
        }

        private LifetimeDefinition _lifetimeDefinition;
        protected Lifetime Lifetime
        {
            // Null until the first Activate defines a lifetime.
            get { return _lifetimeDefinition == null ? null : _lifetimeDefinition.Lifetime; }
        }

        protected bool Loading
        {
            get { return _loading; }
            set
            {
                // Setting the same value again returns early, so the panel and objects are not
                // toggled twice.
                if (_loading == value) return;
                _loading = value;
                if (_loading)
                {
                    // Bindings are made unready before the content is hidden, so they are not
                    // refreshed during loading.
                    MakeBindUnready();
                    foreach (var go in _hiddenDuringLoad)
                        go.SetActive(false);
                    Game.UI.LoadingPanel.SetActive(true);
                    // The loading panel is moved last among its siblings so it draws above them.
                    Game.UI.LoadingPanel.transform.SetAsLastSibling();
                }
                else
                {
                    foreach (var go in _hiddenDuringLoad)
                        go.SetActive(true);
                    MakeBindReadyAndRebindAll();
                    Game.UI.LoadingPanel.SetActive(false);
                }
            }
        }

        protected void SetTitleKey(string newTitleKey)
        {
            _tabTitleKey = newTitleKey;
        }

        protected void SetIconKey(string iconName)
        {
            _tabIconName = iconName;
        }

        protected void RefreshTabs(ATab currentTab)
        {
            ParentWindow.RefreshTabs(currentTab);
        }

        protected void OpenWindow(object data = null)
        {
            ParentWindow.Open(this, data);
        }

        protected void OpenWindowInBackground(object data = null)
        {
            ParentWindow.OpenInBackground(this, data);
        }

        public virtual uint GetNotificationsCount()
        {
            return 0;
        }
        public virtual uint GetCompletedNotificationsCount()
        {
            return 0;
        }
        public virtual string GetIconKey()
        {
            return string.Empty;
        }

        public virtual bool AvailableToShow(object data)
        {
            return true;
        }

        public void Activate(GenericWindow parentWindow, Transform windowTransform)
        {
            SetParentWindow(parentWindow, windowTransform);
            Activate(false);
        }

        public void Activate(bool saveToHistory = true)
        {
            // Clears any loading state left from an earlier activation before the tab is shown.
            Loading = false;
            try
            {
                // A new lifetime nested in the window's lifetime is defined on every activation
                // and ended in Deactivate.
                _lifetimeDefinition = Lifetimes.Define(UIController.Internal.GetLifetime(ParentWindow).Lifetime);

                ParentWindow.ResetTitle();

                // The window's history data reaches ActivateCore as data, which AUnionTab reads as
                // a tab index.
                ActivateCore(ParentWindow.HistoryData.Data);
                if (saveToHistory)
                {
                    ParentWindow.SaveCurrentTabToHistory(this);
                }
                IsFirstTimeOpened = false;
            }
            catch (Exception e)
            {
                // Exceptions are only logged, and the GameObject is still activated afterwards.
                Debug.LogException(e);
            }
            gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            DeactivateCore();
            // _lifetimeDefinition is set only in Activate, so calling this before any Activate
            // throws.
            _lifetimeDefinition.Terminate();
            gameObject.SetActive(false);
            Loading = false;
        }

        public void Close()
        {
            OnClose();
        }

        virtual public void OnBackClick()
        {
            Game.UI.Manager.Close(ParentWindow);
        }

        protected virtual void ActivateCore(object data)
        {

        }

        protected virtual void DeactivateCore()
        {

        }
        public virtual void PopupWillShown()
        {

        }

        protected virtual void OnClose()
        {
            Game.UI.Manager.NotifyOnUIAction(UIActionKind.TabClosed, this);
        }

        public virtual void Open()
        {
            OpenWindow();
        }

        public virtual void OpenInBackground(object data = null)
        {
            OpenWindowInBackground(data);
        }

        public virtual void Show(object data = null)
        {
            // Runs only the subclass hook, with no lifetime, title reset or history entry.
            ActivateCore(data);
        }

        public virtual void Open(object data)
        {
            OpenWindow(data);
        }
    }
}
