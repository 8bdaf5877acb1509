/*
 * Shows the current news feed. On activation it asks the social manager to update the news, then
 * reads every entry sorted by NewsId, newest first. The item list is rebuilt only when this sorted
 * list differs from the one last shown, and _allNews then keeps the new list for the next
 * comparison.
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
    public class NewsTab : AnItemsTab
    {
        [SerializeField] private NewsItem _itemPrefab;

        /// <summary>
        /// The list shown last time, compared against each fresh fetch and consulted while building
        /// items.
        /// </summary>
        private List<NewsEntry> _allNews = new List<NewsEntry>();

        protected override void ActivateCore(object data)
        {
            Game.State.SocialManager.UpdateNews().Then(result =>
            {
                List<NewsEntry> fillingList = Game.State.SocialManager.GetAllNews()
                    .OrderByDescending(entry => entry.NewsId).ToList();

                // The rebuild is skipped when nothing changed. If only one entry's IsRead flag
                // flips, the lists still differ, so the items are rebuilt.
                if (!Equals(fillingList, _allNews))
                {
                    RefillItems(_itemsContainer, _itemPrefab, fillingList, (item, entry) =>
                    {
                        // _allNews still holds the previous list here, so the flag is true for
                        // entries that NewsEntry equality finds in what was shown before.
                        item.Init(entry, _allNews.Contains(entry));
                    });

                    // Replaced only after the rebuild, so the Contains check above sees the old
                    // list.
                    _allNews = fillingList;
                }
            });
        }

        /// <summary>
        /// Lists match only when their lengths match and, index by index, both Title and IsRead are
        /// equal. Because the order matters, the caller sorts first.
        /// </summary>
        public bool Equals(List<NewsEntry> list1, List<NewsEntry> list2)
        {
            if (list1.Count != list2.Count) return false;

            return list1.Where((t, i) => t.Title != list2[i].Title || t.IsRead != list2[i].IsRead).Any() == false; 
        }

        public void OpenArchive()
        {
            Game.UI.GetTab(WindowId.ArchiveNews).Open();
        }
    }
}
