/*
 * Shows the details of one suggested quest. Open stores the quest and its claim state, rebuilds
 * the loot list from the quest's loot container, and binds the icon, name, description and claim
 * state. While the tab is active it listens for completed quests and enables claiming when this
 * quest is among them. Its buttons either start the quest's tutorial in the city or claim the
 * quest over RPC and go back on success.
 */
using System.Collections.Generic;
using System.Linq;
using Binding;
using UnityEngine;

using BelneVo.Flibustiers.Common.Api;

using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Flibustiers.Client.Assets.System.Core;
using UnityTools.Threading;
using Flibustiers.Client.Assets.System.Scripts.Components;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Core.Extensions;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class QuestInfoTab : ATab
    {
        [SerializeField] private Transform _lootContent;
        [SerializeField] private GenericItemWidget _lootItem_Prefab;

        [SerializeField, Group ("Templates")] public string TemplateBuildNameKey;
        [SerializeField] public string TemplateBuildDescKey;

        [SerializeField] public string TemplateUpgradeNameKey;
        [SerializeField] public string TemplateUpgradeDescKey;

        [SerializeField] public string TemplateTrainNameKey;
        [SerializeField] public string TemplateTrainDescKey;

        [SerializeField] public string TemplateResearchNameKey;
        [SerializeField] public string TemplateResearchDescKey;

        private QuestDescriptor _questDescriptor;
        private bool _canClaim;

        [Bindable]
        private AsyncSprite Icon { get { return Flibustiers.Client.System.Scripts.IconPreloader.LoadIcon(_questDescriptor); } }

        [Bindable]
        private string Name { get { return _questDescriptor.GetLocalizedName(); } }

        [Bindable]
        private string Description { get { return _questDescriptor.GetLocalizedDescription(); } }

        [Bindable]
        private bool CanClaim { get { return _canClaim; } }

        /// <summary>
        /// The quest and claim state are set and the loot is filled before
        /// MakeBindReadyAndRebindAll, because every bindable getter reads _questDescriptor.
        /// </summary>
        public void Open(QuestDescriptor questDescriptor, bool canClaim)
        {
            OpenWindow();
            _questDescriptor = questDescriptor;
            _canClaim = canClaim;
            FillLoot(_lootContent, Game.Data.GetLootContainer(_questDescriptor.LootContainerId));
            MakeBindReadyAndRebindAll();
        }

        protected override void ActivateCore(object data)
        {
            // The listener is registered with the tab's Lifetime object.
            Game.State.Quests.ListenQuestComplete( Lifetime, Rebind_OnMyQuestDone);
        }

        /// <summary>
        /// Ignores a null list. Each id is converted with GetGDId and compared to the shown quest's
        /// id, and a match only ever turns claiming on.
        /// </summary>
        private void Rebind_OnMyQuestDone(List<SuggestedQuestId> questIds)
        {
            if (questIds == null)
            {
                return;
            }
            
            if (questIds.Any(q => q.GetGDId() == _questDescriptor.Id))
            {
                _canClaim = true;
                RebindAll();
            }
        }
        
        private void FillLoot(Transform lootContent, LootContainerDescriptor lc)
        {
            // Destroy takes effect only at the end of the frame, so children are also hidden and
            // detached, letting the new loot items be the only children right away.
            // A template under the container is kept, hidden, for the next fill.
            var templateInside = _lootItem_Prefab.transform.parent == lootContent;
            foreach (Transform child in lootContent)
            {
                if (child == _lootItem_Prefab.transform)
                    continue;
                child.gameObject.SetActive(false);
                GameObject.Destroy(child.gameObject);
            }
            lootContent.DetachChildren();
            // DetachChildren also detached the template, so it is put back under the container
            // here.
            if (templateInside)
                _lootItem_Prefab.transform.SetParent(lootContent, false);
            _lootItem_Prefab.gameObject.SetActive(false);
            
            // Each slot gets a clone of the template under _lootContent. The clone is activated
            // explicitly because the template was just hidden and the clone copies that state.
            foreach (SlotItem rawItem in lc.Slots)
            {
                var item = GameObject.Instantiate(_lootItem_Prefab);
                item.Init(rawItem);
                item.transform.SetParent(_lootContent, false);
                item.MakeBindReadyAndRebindAll();
                item.gameObject.SetActive(true);
            }
        }
        
        /// <summary>
        /// Switches to the city state only if the game is not already in it, then starts the quest
        /// tutorial and closes every window.
        /// </summary>
        public void StartQuest()
        {
            if (Game.Manager.CurrentState != GameState.City)
                Game.Manager.SwitchState(GameState.City);
            
            Game.TutorialManager.StartQuestTutorial(_questDescriptor);
            Game.UI.Manager.CloseAll();
        }

        /// <summary>
        /// On a false result nothing happens and the tab stays open. On success the quest state is
        /// updated before going back.
        /// </summary>
        public void ClaimQuest()
        {
            var task = Game.Rpc.ClaimSuggestedQuest(new QuestId { Id = _questDescriptor.Id });
            task.Then(r => 
            {
                if (r.Result)
                {
                    Game.State.Quests.OnClaimQuest();
                    Game.UI.Manager.Back(true);
                }
            });
        }
    }
}
