/*
 * Holds the visible frame of a tabbed window: the title block, the tab strip and an optional
 * background. GenericWindow calls Open to set the title, pass the tab list and the selected tab to
 * the TabsContainer and show the frame, and calls Close to hide it. Multi-touch input is turned
 * off while the shell is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class WindowShell : MonoBehaviour
    {
        [SerializeField]
        private TitleBlock _title;

        [SerializeField]
        private TabsContainer _tabs;

        [SerializeField]
        private Image _background;

        public void SetTitle(string _titleKey)
        {
            _title.SetTitle(_titleKey);
        }

        void OnEnable()
        {
            Input.multiTouchEnabled = false;
        }

        void OnDisable()
        {
            // Multi-touch is switched back on at disable only when no tutorial is running; during
            // a tutorial it is left off.
            if(!Game.TutorialManager.TutorialInProgress)
                Input.multiTouchEnabled = true;
        }

        public void ShowEmpty(bool hideTitle)
        {
            if (hideTitle)
                SetTitle(string.Empty);


            gameObject.SetActive(true);
            if (_background != null)
                _background.gameObject.SetActive(true);
        }

        public void Open(IEnumerable<ATab> tabs, string _titleKey, ATab current)
        {
            // If the selected tab is not among the shown tabs, the error is logged and the shell
            // is left as it was.
            if (!tabs.Contains(current))
            {
                Debug.LogError(string.Format("Tab {0} does not exist in tabs", current));
                return;
            }

            // An empty key leaves the current title unchanged.
            if (!string.IsNullOrEmpty(_titleKey))
            {
                SetTitle(I2.Loc.ScriptLocalization.Get(_titleKey));
            }
            
            SetTabs(tabs, current);

            gameObject.SetActive(true);

            if (_background != null)
                _background.gameObject.SetActive(current.IsBackgroundActive);
        }

        public void SetTabs(IEnumerable<ATab> tabs, ATab current)
        {
            _tabs.SetTabs(tabs, current);
        }

        public void Close()
        {
            // The frame is hidden only when the UI manager has no history pages left, so it stays
            // up while earlier pages remain.
            if (Game.UI.Manager.HistoryPagesCount == 0)
            {
                gameObject.SetActive(false);

                _tabs.gameObject.SetActive(false);
            }
        }

        public Transform GetTabByIndex(int index)
        {
            return _tabs.GetTabByIndex(index);
        }
    }
}
