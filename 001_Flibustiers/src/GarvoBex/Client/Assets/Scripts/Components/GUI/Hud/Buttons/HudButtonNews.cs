/*
 * Shows the HUD news button only while the social manager has unread news, labelled with their
 * count. Visibility is set at start and again on each news list change before rebinding. Clicking
 * opens the news tab.
 */
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Shared;
using Graphic = UnityEngine.UI.Graphic;
using I2.Loc;
using Binding;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    /// <summary>
    /// Controller for News button on Hud.
    /// </summary>
    public class HudButtonNews : AHudControl
    {

        [Bindable]
        private bool ShowNews { get { return Game.State.SocialManager.GetUnreadNews().Any(); } }

        [Bindable]
        private string NewsCount
        {
            get
            {
                // Reading the count also re-applies visibility, so any rebind switches the game
                // object to match the unread news.
                CheckVisibility();
                return Game.State.SocialManager.GetUnreadNews().Count.ToString();
            }
        }

        protected override void OnInitialize()
        {
          
            CheckVisibility();
            Game.State.SocialManager.ListenNewsListChanged(_lifetime, OnNewsListChanged);
            MakeBindReadyAndRebindAll();
        }

        private void CheckVisibility()
        {
            gameObject.SetActive(ShowNews);
        }

        /// <summary>
        /// The passed list is not used; unread news is read again from the manager.
        /// </summary>
        private void OnNewsListChanged(NewsList newsList)
        {
            CheckVisibility();
            RebindAll();
        }

        public void OpenNews()
        {
            UI.GetTab<NewsTab>(WindowId.News).Open();
        }
    }
}
