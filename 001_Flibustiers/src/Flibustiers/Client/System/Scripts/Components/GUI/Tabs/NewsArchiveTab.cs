/*
 * Shows the archived news feed: when the tab activates it asks the social manager for the archived
 * entries, then marks each one as read. It rebuilds the item list from those entries and then
 * makes the bindings ready. All of this runs inside the async callback, so the list is empty until
 * the request completes.
 */
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class NewsArchiveTab : AnItemsTab
    {
        [SerializeField] private NewsItem _itemPrefab;

        private List<NewsEntry> _allNews = new List<NewsEntry>();
        
        protected override void ActivateCore(object data)
        {
            Game.State.SocialManager.GetArchivedNews().Then(archivedNews =>
            {
                _allNews = archivedNews;
                // Each archived entry is marked read before the items are built, so every item
                // gets the read state.
                _allNews.ForEach(n => { n.IsRead = true; });

                RefillItems(_itemsContainer, _itemPrefab, _allNews, (item, entry) => 
                {
                    item.Init(entry, _allNews.Contains(entry));
                });

                // Binding is readied only after the items exist, inside the same callback.
                MakeBindReadyAndRebindAll();
            });
        }

         
        /// <summary>
        /// Two lists count as equal when they have the same length and the same Title at each
        /// index. Other fields and order beyond the titles are not compared.
        /// </summary>
        public bool Equals(List<NewsEntry> list1, List<NewsEntry> list2)
        {
            if (list1.Count != list2.Count) return false;

            return list1.Where((t, i) => t.Title != list2[i].Title).Any() == false;
        }
    }
}
