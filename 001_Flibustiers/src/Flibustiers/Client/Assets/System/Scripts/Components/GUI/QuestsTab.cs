/*
 * Lists quests grouped by trigger action, along with a recommended quest row and a category of
 * completed quests. Activation clears the container, fills the list, and subscribes so the
 * completed category refreshes when the completed count changes and the whole list rebuilds when a
 * quest completes. FillItems spawns one category widget per trigger, and SetCategory fills each
 * category's rows through SetItem. One shared detail widget is moved under whichever row asks to
 * show its info.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;

using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Extensions;
using Flibustiers.Client.System.Core.Extensions;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public class QuestsTab : AnItemsTab
	{
		[SerializeField] private QuestsTab_Item _itemPrefab;
		[SerializeField] private QuestsTab_Item _detailedInfoPrefab;
		[SerializeField] private QuestsTab_Category _categoryPrefab;

        [SerializeField, Group ("Recomended Quest")] private Transform _recomendedContainer;
        [SerializeField] private QuestsTab_Item _recomendedItem;

        [SerializeField, Group ("Icons")] private Sprite _iconDone;
        [SerializeField] private Sprite _iconBuild;
        [SerializeField] private Sprite _iconTrain;
        [SerializeField] private Sprite _iconResearch;

        private List<QuestDescriptor> _suggestedQuests;
        /// <summary>
        /// Holds only rows of suggested quests added by SetItem. Completed and recommended rows are
        /// not in it, so ShowQuestInfo never hides their info.
        /// </summary>
        private List<QuestsTab_Item> _items;

        private QuestsTab_Category _completedContainer;
		/// <summary>
		/// Created on the first ShowQuestInfo call and reused afterwards. FillQuests and
		/// HideQuestInfo move it back under the tab itself.
		/// </summary>
		private QuestsTab_Item _detailedInfoInstance;

		public QuestsTab()
		{
			
		}

		/// <summary>
		/// Drops the quest list reference and hides the recommended container before the window
		/// opens.
		/// </summary>
		public override void Open()
        {
            _suggestedQuests = null;
            _recomendedContainer.gameObject.SetActive(false);
            OpenWindow();
		}

        public void StartRecomendedQuest()
		{
            if (Game.State.Quests.RecommendedQuest != null)
            {
                Game.TutorialManager.StartQuestTutorial(Game.State.Quests.RecommendedQuest);
                Game.UI.Manager.CloseAll();
            }
		}

		/// <summary>
		/// Hides the info of every other suggested row. When the clicked item reports its info as
		/// closed, the shared widget is only hidden.
		/// </summary>
		public void ShowQuestInfo(QuestsTab_Item item)
		{
			_items.ForEach(i => 
			{
				if(i != item)
				{
					i.Hideinfo();
				}
			});

			if(_detailedInfoInstance == null)
			{
				_detailedInfoInstance = _detailedInfoPrefab.InstantiatePrefab<QuestsTab_Item>(item.InfoContainer);
			}

			if(item.IsOpenedDetailedInfo)
			{
				_detailedInfoInstance.QuestDescriptor = item.QuestDescriptor;
                _detailedInfoInstance.CanClaim = item.CanClaim;
				_detailedInfoInstance.transform.SetParent(item.InfoContainer);
				_detailedInfoInstance.ShowDetailInfo();
			}

			_detailedInfoInstance.gameObject.SetActive(item.IsOpenedDetailedInfo);
		}

        public void HideQuestInfo()
        {
            if(_detailedInfoInstance != null)
            {
                _detailedInfoInstance.transform.SetParent(transform);
                _detailedInfoInstance.gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// Fresh lists are made and the row template is hidden before filling. Both listeners are
        /// registered with the tab's Lifetime.
        /// </summary>
        protected override void ActivateCore(object data)
		{
            _items = new List<QuestsTab_Item>();
            _suggestedQuests = new List<QuestDescriptor>();

            _itemPrefab.gameObject.SetActive(false);

            ResetScrollPosition();

			_completedContainer = null;
			ClearContainer(_itemsContainer);

			FillQuests();

			Game.State.Quests.ListenCompletedCountChanged( Lifetime, FillCompleted);
            Game.State.Quests.ListenQuestComplete( Lifetime, (List<SuggestedQuestId> ids) => { FillQuests(); });
		}

        protected override void DeactivateCore()
        {
            HideQuestInfo();
            Game.UI.Manager.AddDataToWindowStorage(WindowId.Quests, 1);
        }

		/// <summary>
		/// Reuses the existing category or spawns one, then clears and refills its rows with the
		/// completed quests. At zero an existing category is hidden rather than removed, and if
		/// none exists nothing is created.
		/// </summary>
		private void FillCompleted(int completedCount)
		{
			if (completedCount > 0)
			{
                _completedContainer = _completedContainer ?? this.SpawnWidget<QuestsTab_Category>(_itemsContainer, _categoryPrefab);
                _completedContainer.Title =  I2.Loc.ScriptLocalization.Category_Done_Name;
				_completedContainer.Icon = Game.ResourceProvider.GetSprite(_iconDone);
				ClearContainer(_completedContainer.ItemsContainer);
                this.FillItems(_completedContainer.ItemsContainer, _itemPrefab, Game.State.Quests.CompletedQuest, SetDoneItems);
			}

            if(_completedContainer != null)
            {
                _completedContainer.gameObject.SetActive(completedCount > 0);
            }
		}

        private void FillQuests()
        {
            ClearContainer(_itemsContainer);
            _items.Clear();

            if(_detailedInfoInstance != null)
            {
                _detailedInfoInstance.gameObject.SetActive(false);
                _detailedInfoInstance.transform.SetParent(transform);
            }

            if (Game.State.Quests.RecommendedQuest != null)
            {
                FillRecomendedQuest(Game.State.Quests.RecommendedQuest);
            }
            else
            {
                _recomendedContainer.gameObject.SetActive(false);
            }

            // The previous completed category was in the container cleared above, so the reference
            // is dropped and FillCompleted spawns a new one.
            _completedContainer = null;
            FillCompleted(Game.State.Quests.CompletedQuestsCount);

            // GroupBy gives one category per trigger, in the order each trigger first appears
            // among the suggested quests.
            this.FillItems(_itemsContainer, _categoryPrefab, Game.State.Quests.SuggestedQuest.GroupBy(x => x.TriggerAction), SetCategory);

            Game.UI.Manager.NotifyOnTutorialAction(this);
        }

        /// <summary>
        /// Clones go under ItemsContainer without keeping world position. The method returns the
        /// clone's component of type T.
        /// </summary>
        private T InstantiatePrefab<T>(GameObject go)
        {
            GameObject newItem = GameObject.Instantiate(go, ItemsContainer, false);
            return newItem.GetComponent<T>();
        }

        private void FillRecomendedQuest(QuestDescriptor quest)
        {
            // The recommended row is built from _recomendedItem, placed among the list items, and
            // activated.
            var item = InstantiatePrefab<QuestsTab_Item>(_recomendedItem.gameObject);
            item.Init(quest, this, true);
            item.MakeBindReadyAndRebindAll();
            item.gameObject.SetActive(true);
        }

        /// <summary>
        /// Completed rows are marked claimable and are not added to _items.
        /// </summary>
        private void SetDoneItems(QuestsTab_Item item, QuestDescriptor desc)
        {
            item.CanClaim = true;
            item.Init(desc, this);
        }

        private void SetCategory(QuestsTab_Category widget, IGrouping<QuestTrigger, QuestDescriptor> desc)
        {
            widget.Title = desc.Key.GetLocalizedName();

            // An unknown trigger logs an error and leaves the icon unset, but the category's rows
            // are still filled.
            switch (desc.Key)
            {
                case QuestTrigger.Build:
                    widget.Icon = Game.ResourceProvider.GetSprite(_iconBuild);
                    break;

                case QuestTrigger.Train:
                    widget.Icon = Game.ResourceProvider.GetSprite(_iconTrain);
                    break;

                case QuestTrigger.Research:
                    widget.Icon = Game.ResourceProvider.GetSprite(_iconResearch);
                    break;

                default:
                    Debug.LogError("[QuestsTab] - SetCategory: QuestTrigger not exists: " + desc.Key);
                    break;
            }

            this.FillItems(widget.ItemsContainer, _itemPrefab, desc.ToList(), SetItem);
        }

        private void SetItem(QuestsTab_Item item, QuestDescriptor desc)
        {
            item.CanClaim = false;
            item.Init(desc, this);

            _items.Add(item);
        }
        
        /// <summary>
        /// The badge count is the completed quest count, cast from int.
        /// </summary>
        public override uint GetCompletedNotificationsCount()
        {
			return (uint)Game.State.Quests.CompletedQuestsCount;
        }
    }
}
