/*
 * Fronts the big and small tutorial popups for tutorial steps. It resolves locale keys through I2
 * Localization and makes sure a big popup appears only after any visible popup has been hidden.
 */
using System;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using I2.Loc;
using BelneVo.Flibustiers.Client.Api;
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class TutorialPopupsManager
    {
        /// <summary>
        /// Both getters go through GetInstance, so reading either one creates that popup if it does
        /// not exist yet.
        /// </summary>
        TutorialBigPopup big { get { return TutorialBigPopup.GetInstance(); } }
        TutorialSmallPopup small { get { return TutorialSmallPopup.GetInstance(); } }

        public TutorialPopupsManager()
        {

        }

        private bool PopupIsVisible
        {
            get { return big.IsVisible || small.IsVisible; }
        }

        public void ShowSmallLocale(string localeKey, PopupPosition position)
        {
            ShowSmallText(ScriptLocalization.Get(localeKey), position);
        }

        public void ShowSmallText(string text, PopupPosition position)
        {
            ShowSmall(text, position);
        }

        void ShowSmall(string text, PopupPosition position)
        {
            small.Show(text, position);
        }

        public void ShowBigLocaleNoLock(string localeKey, Dictionary<TutorialPopupAction, Action> actions = null)
        {
            ShowBigText(ScriptLocalization.Get(localeKey), actions, false);
        }

        public void ShowBigLocale(string localeKey, Dictionary<TutorialPopupAction, Action> actions = null, bool withLock = true)
        {
            ShowBigText(ScriptLocalization.Get(localeKey), actions, withLock);
        }

        public void ShowBigText(string text, Dictionary<TutorialPopupAction, Action> actions = null, bool withLock = true)
        {
            // With only the big popup visible, the new text shows at once; with the small one
            // visible, it shows after that popup's half-second slide out.
            Hide(() => { ShowBig(text, actions, withLock); });
        }
        
        void ShowBig(string text, Dictionary<TutorialPopupAction, Action> actions = null, bool withLock = true)
        {
            // Without actions, the popup gets a single Continue button that hides it.
            actions = actions ?? new Dictionary<TutorialPopupAction, Action>() { {TutorialPopupAction.Continue, () => { big.Hide(); }}};
            big.Show(text, actions, withLock);
        }

        public void DestroyPopups()
        {
            if (small != null)
            {
                // Unity's == treats a destroyed object as null, so the next access to small or big
                // loads a fresh instance.
                UnityEngine.Object.DestroyImmediate(small.gameObject);
            }
            if (big != null)
            {
                UnityEngine.Object.DestroyImmediate(big.gameObject);
            }
        }

        public void Hide(Action callback = null)
        {
            // With nothing visible, the callback runs here and neither hide below is called.
            if (!PopupIsVisible && callback != null)
            {
                callback();
            }
            // If both popups are visible the callback runs once, when the first hide finishes (the
            // big popup hides at once).
            bool called = false;
            Action done = callback == null ? null : () => { if (!called) { called = true; callback(); } };
            if (big.IsVisible)
            {
                big.Hide(done);
            }
            if (small.IsVisible)
            {
                small.Hide(done);
            }
        }
    }
}
