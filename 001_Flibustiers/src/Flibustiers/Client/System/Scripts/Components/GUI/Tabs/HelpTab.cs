/*
 * Builds the top level of the help browser as one folder widget per non-article help entry. Each
 * folder carries the entries whose Parent equals that folder's Item. The list is read from
 * Game.Data and rebuilt only when the window history is moving forward.
 */
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class HelpTab : AnItemsTab
    {
        [SerializeField] private HelpFolderItem _folderItemPrefab;

        /// <summary>
        /// Pairs a folder entry with its direct children; the constructor gives Childs an empty
        /// list, which SortByFolders then replaces.
        /// </summary>
        private class LocalHelpFolderItem
        {
            public HelpEntry Entry;
            public List<HelpEntry> Childs;
            
            public LocalHelpFolderItem()
            {
                Childs = new List<HelpEntry>();
            }
        }
        
        private List<HelpEntry> _helpEntriesList;
        private List<LocalHelpFolderItem> _foldersList;

        protected override void ActivateCore(object data)
        {

            // When returning through history the widgets built earlier are kept as they are
            // instead of being rebuilt from fresh data.
            if (HistoryMovingForward)
            {
                _helpEntriesList = Game.Data.GetHelpList();

                _foldersList = SortByFolders(_helpEntriesList);

                RefillItems(_itemsContainer, _folderItemPrefab, _foldersList, (folder, entry) =>
                {
                    folder.Init(entry.Entry, entry.Childs);
                });
            }
        }

        private List<LocalHelpFolderItem> SortByFolders(List<HelpEntry> iniList)
        {
            List<LocalHelpFolderItem> sortedList = new List<LocalHelpFolderItem>();
            foreach (var entry in iniList)
            {
                // Only articles are skipped, so a folder nested inside another folder appears both
                // as its own top-level item and in its parent's Childs.
                if (entry.IsArticle) // check: is entry - article
                    continue; // if it's article - skip
                
                LocalHelpFolderItem item = new LocalHelpFolderItem();
                item.Entry = entry;
                // Children are matched by Parent equal to this entry's Item, so folder "Ships"
                // collects every entry whose Parent is "Ships", articles and subfolders alike.
                item.Childs = iniList.FindAll(s => s.Parent.Equals(entry.Item));
                
                sortedList.Add(item);
            }

            return sortedList;
        }
    }
}
