/*
 * Runs a tabbed window. It keeps an array of tabs and hands them to a WindowShell, which draws the
 * title and the tab strip, and it forwards back presses and popup notices to whichever tab's
 * GameObject is active. Open and OpenInBackground wrap the chosen tab and optional data in a
 * TabWindowHistoryData and pass it to the UI manager, which hands it to Show. Show filters the
 * tabs with AvailableToShow and opens the shell on the chosen tab, and Hide undoes this and clears
 * HistoryData. SetWindowShell and SetTabs must be called before the other members, since nearly
 * every one of them reads _env or _tabs.
 */
using System;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class GenericWindow : UIController
    {
        [SerializeField]
        private TutorialWindowKind _windowType;

        [SerializeField]
        private string _titleKey;

        [SerializeField]
        private bool _isWide;

        /// <summary>
        /// True only in the PC build and only when the serialized wide flag is set; in other builds
        /// the flag has no effect.
        /// </summary>
        public bool IsWide
        {
            get
            {
                return Game.IsPCVersion && _isWide;
            }
        }

        public TutorialWindowKind WindowType
        {
            get { return _windowType; }
        }
        
        public TabWindowHistoryData HistoryData { get; private set; }

        private ATab[] _tabs;
        private WindowShell _env;

        /// <summary>
        /// Falls back to a key built from the GameObject name, so an object named Forge yields "no
        /// key for Forge" and the shell still gets a non-empty key to look up.
        /// </summary>
        private string TitleKey
        {
            get
            {
                if (_titleKey.IsNullOrEmpty())
                {
                    return "no key for " + name;
                }
                else
                {
                    return _titleKey;
                }
            }
        }

        public void SetWindowShell(WindowShell shell)
        {
            _env = shell;
        }

        /// <summary>
        /// Each tab gets this window as its ParentWindow, so the tabs can reach back to it.
        /// </summary>
        public void SetTabs(ATab[] tabs)
        {
            _tabs = tabs;
            foreach (var t in tabs)
                t.ParentWindow = this;
        }

        public ATab[] GetAllTabs()
        {
            return _tabs;
        }

        /// <summary>
        /// Returns the first tab whose own GameObject is active, or null when none is.
        /// </summary>
        public ATab GetCurrentTab()
        {
            foreach (var tab in _tabs)
                if (tab.gameObject.activeSelf)
                    return tab;

            return null;
        }
        
        /// <summary>
        /// Compares exact runtime types, so a subclass of tabType does not match; returns null when
        /// no tab matches.
        /// </summary>
        public ATab GetTab(Type tabType)
        {
            foreach (var tab in _tabs)
                if (tab.GetType() == tabType)
                    return tab;

            return null;
        }

        /// <summary>
        /// An index outside 0..Length-1 is logged and replaced by 0, so GetTab(5) on a window with
        /// three tabs returns the first tab.
        /// </summary>
        public ATab GetTab(int index)
        {
            if (index < 0 || index >= _tabs.Length)
            {
                Debug.LogError("Wrong tab index in generic window!");
                index = 0;
            }

            return _tabs[index];
        }

        /// <summary>
        /// Finds the tab's position in _tabs and asks the shell for the transform at that same
        /// position, so both must list the tabs in the same order; with no tab of that type,
        /// IndexOf yields -1 and that value is passed on.
        /// </summary>
        public Transform GetTabTransform(Type tabType)
        {
            if (_tabs == null)
                return null;

            var tabIndex = Array.IndexOf(_tabs, GetTab(tabType));
            return _env.GetTabByIndex(tabIndex);
        }

        public Transform GetTabTransform(int index)
        {
            if (_tabs == null)
                return null;

            return _env.GetTabByIndex(index);
        }

        /// <summary>
        /// Takes a localization key and looks it up; SetLocalizedTitle below takes text that is
        /// already localized.
        /// </summary>
        public void SetTitle(string titleKey)
        {
            _env.SetTitle(I2.Loc.ScriptLocalization.Get(titleKey));
        }

        public void SetLocalizedTitle(string localizedTitle)
        {
            _env.SetTitle(localizedTitle);
        }

        public void ResetTitle()
        {
            SetTitle(TitleKey);
        }

        public void Open(ATab tab, object data = null)
        {
            var historyData = new TabWindowHistoryData { Data = data, Current = tab };
            // Marks every tab as not yet opened, so each one treats its next activation as its
            // first.
            ResetFirstTimeOpened();

            Game.UI.Manager.ShowWindow(this, historyData, UIShowMode.Page);
        }

        public void OpenInBackground(ATab tab, object data = null)
        {
            var historyData = new TabWindowHistoryData { Data = data, Current = tab };
            ResetFirstTimeOpened();

            // Queues the window with the UI manager instead of showing it now.
            Game.UI.Manager.AddToAutoOpenQueue(this, historyData, UIShowMode.Page);
        }

        private void ResetFirstTimeOpened()
        {
            foreach (var t in _tabs)
            {
                if (t != null)
                {
                    t.IsFirstTimeOpened = true;
                }
            }
        }

        protected override void Show(object data)
        {
            var historyData = data as TabWindowHistoryData;

            // Reclaims any tab whose ParentWindow was changed after SetTabs.
            foreach (var t in _tabs)
            {
                if (t.ParentWindow != this)
                    t.ParentWindow = this;
            }

            // All tabs are deactivated first, so only the tab the shell selects ends up active.
            HideTabs();

            // This is a deferred query: AvailableToShow runs each time the shell enumerates it,
            // receiving the history data, or null when Show got none.
            var tabsToShow = _tabs.Where(tab => tab.AvailableToShow(historyData == null ? null : historyData.Data));
            if (historyData != null)
            {
                // HistoryData is only replaced here, and RefreshTabs later reads HistoryData.Data,
                // so a Show with history data must come before RefreshTabs.
                HistoryData = historyData;
                _env.Open(tabsToShow, TitleKey, historyData.Current);
            }
            else
            {
                // Without history data, the first available tab is selected.
                _env.Open(tabsToShow, TitleKey, tabsToShow.First());
            }

            base.Show(data);

            // Moving the window to the end of its sibling list draws it above its siblings.
            transform.SetAsLastSibling();
        }

        public void RefreshTabs(ATab currentTab)
        {
            HideTabs();

            var tabsToShow = _tabs.Where(tab => tab.AvailableToShow(HistoryData.Data));
            _env.Open(tabsToShow, TitleKey, currentTab);
        }

        /// <summary>
        /// The shell closes first, and it only hides itself when the manager has no history pages
        /// left; then the active tab is deactivated, all tabs are hidden and the history data is
        /// dropped.
        /// </summary>
        protected override void Hide(UIController nextController = null)
        {
            _env.Close();
            base.Hide();

            var activeTab = Array.Find(_tabs, tab => tab.gameObject.activeSelf);
            if (activeTab != null)
                activeTab.Deactivate();

            HideTabs();

            HistoryData = null;
        }
        
        protected override void Close()
        {
            CloseTabs();
        }

        private void HideTabs()
        {
            // With zero or one tab nothing is hidden, so a single-tab window keeps its only tab
            // active.
            if (_tabs.Length <= 1)
                return;

            foreach (var t in _tabs)
            {
                if (t == null)
                    continue;

                t.gameObject.SetActive(false);
            }
        }

        private void CloseTabs()
        {
            foreach (var tab in _tabs)
            {
                if (tab != null)
                    tab.Close();
            }
        }

        public void SaveCurrentTabToHistory(ATab tab)
        {
            Game.UI.Manager.SaveCurrentTabToHistory(tab);
        }

        public override void OnBackClick()
        {
            // Back presses go only to the active tab; when no tab is active they are ignored.
            var activeTab = Array.Find(_tabs, tab => tab.gameObject.activeSelf);
            if(activeTab != null)
                activeTab.OnBackClick();
        }

        public override void PopupWillShown()
        {
            var activeTab = Array.Find(_tabs, tab => tab.gameObject.activeSelf);
            if(activeTab != null)
                activeTab.PopupWillShown();
        }
    }

    /// <summary>
    /// Travels through the UI manager into Show: Data is given to each tab's AvailableToShow, and
    /// Current names the tab to select.
    /// </summary>
    public class TabWindowHistoryData
    {
        public object Data;
        public ATab Current;
    }
}
