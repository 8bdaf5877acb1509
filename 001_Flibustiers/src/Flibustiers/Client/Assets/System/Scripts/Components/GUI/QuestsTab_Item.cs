/*
 * Shows one quest as a list row. Bound properties read the assigned quest descriptor for the icon,
 * localized name, description and trigger type. An expandable detail view rebuilds a list of loot
 * widgets from the quest's loot container. Init must run first, because every bound getter
 * dereferences QuestDescriptor, and it stores the owning QuestsTab that ShowInfo reports back to.
 * The private expanded flag is shared by ShowInfo, Hideinfo, IsOpenedDetailedInfo and the rotation
 * binding.
 */
using System;
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class QuestsTab_Item : APropertyBindableBehaviour, ITutorialValueObject
    {
        private bool _canClaim;
        private GenericItemWidget _previewedWidget;
        public QuestDescriptor QuestDescriptor { get; set; }
        
        public Transform InfoContainer;
        public Transform _lootContent;
        public GenericItemWidget _lootItem_Prefab;
        /// <summary>
        /// The setter raises a CanClaim change on every set, even when the value is unchanged.
        /// </summary>
        [Bindable] public bool CanClaim
        {
            get { return _canClaim; }
            set
            {
                _canClaim = value;
                RaisePropertyChanged("CanClaim");
            }
        }
        [Bindable] private AsyncSprite Icon => IconPreloader.LoadIcon(QuestDescriptor);
        [Bindable] private string Name => QuestDescriptor.GetLocalizedName();
        [Bindable] private string Description => QuestDescriptor.GetLocalizedDescription();
        /// <summary>
        /// Returned as Enum, with ReturnType naming QuestTrigger as its concrete type.
        /// </summary>
        [Bindable(ReturnType = typeof(QuestTrigger))] private Enum QuestType => QuestDescriptor.TriggerAction;
        /// <summary>
        /// Unlike ShowInfo and Hideinfo, setting this rebinds every property instead of raising
        /// only the rotation change.
        /// </summary>
        [Bindable] public bool IsOpenedDetailedInfo
        {
            get { return _isOpenedDetailedInfo; }
            set
            {
                _isOpenedDetailedInfo = value;
                RebindAll();
            }
        }
        [Bindable] private Quaternion RotateOpenDetailedInfo
        {
            get
            {
                var rotate = Quaternion.identity;
                // The rotation is -90 degrees about the z axis while the detail view is open and 0
                // when it is closed.
                rotate.eulerAngles = new Vector3(0, 0, _isOpenedDetailedInfo ? -90 : 0);
                return rotate;
            }
        }

        private bool _isOpenedDetailedInfo;
        private QuestsTab _parentTab;

        public object GetTutorialValue()
        {
            // Tutorial code receives the quest Id as this row's value.
            return QuestDescriptor.Id;
        }

        public void StartQuest()
        {
            // Every open window is closed before the quest tutorial starts.
            UI.Manager.CloseAll();
            TutorialManager.StartQuestTutorial(QuestDescriptor);
        }

        public void ShowInfo()
        {
            // Toggles the field directly, so no full rebind happens; the rotation change is raised
            // only after the parent tab has been told.
            _isOpenedDetailedInfo = !_isOpenedDetailedInfo;
            _parentTab.ShowQuestInfo(this);
            RaisePropertyChanged("RotateOpenDetailedInfo");
        }

        public void Hideinfo()
        {
            _isOpenedDetailedInfo = false;
            RaisePropertyChanged("RotateOpenDetailedInfo");
        }

        public void Claim()
        {
            // Sends the claim for this quest's Id, then lets the quest state react through
            // DestroySelf.
            Flibustiers.Client.Assets.System.Core.Game.State.Quests.ClaimQuest(QuestDescriptor.Id);
            DestroySelf();
        }
        
        private void DestroySelf()
        {
            // UnityEngine.Object overloads ==, so this is true once the component has been
            // destroyed, and the notification is then skipped.
            if(this == null)
                return;

            Flibustiers.Client.Assets.System.Core.Game.State.Quests.OnClaimQuest();
        }
        
        public void Init(QuestDescriptor quest, QuestsTab parent, bool showDetail = false)
        {
            // The expanded state is reset on every Init, so a reused row starts collapsed.
            _isOpenedDetailedInfo = false;
            QuestDescriptor = quest;
            _parentTab = parent;
            if (showDetail)
            {
                ShowDetailInfo();
            }

            MakeBindReadyAndRebindAll();
        }
        public void ShowDetailInfo()
        {
            // Records whether the template widget sits under the loot container, so it can be put
            // back after DetachChildren empties it.
            var templateInside = _lootItem_Prefab.transform.parent == _lootContent;
            foreach (Transform tr in _lootContent)
            {
                if (tr == _lootItem_Prefab.transform)
                    continue;
                // Each old widget is hidden first because Destroy only takes effect at the end of
                // the frame; the template is skipped.
                tr.gameObject.SetActive(false);
                Destroy(tr.gameObject);
            }

            // Unparents every remaining child, including the template when it was inside.
            _lootContent.DetachChildren();
            if (templateInside)
                _lootItem_Prefab.transform.SetParent(_lootContent, false);
            _lootItem_Prefab.gameObject.SetActive(false);

            var lootContainer = Data.GetLootContainer(QuestDescriptor.LootContainerId);
            foreach (var item in lootContainer.Slots)
            {
                // Makes one clone per loot slot; each clone is parented without keeping its world
                // position, then bound and shown.
                var lootItem = Instantiate(_lootItem_Prefab);
                lootItem.Init(item);
                lootItem.transform.SetParent(_lootContent, false);

                lootItem.MakeBindReadyAndRebindAll();
                lootItem.gameObject.SetActive(true);
                // Keeps at most one name preview open: the previously previewed widget takes this
                // widget's old value, then this one toggles. Example: with A open, clicking closed
                // B sets A to false and B to true; clicking the open A again leaves A unchanged,
                // then toggles it closed.
                lootItem.Click = () =>
                {
                    if (_previewedWidget != null)
                        _previewedWidget.IsNamePreviewOpened = lootItem.IsNamePreviewOpened;
                    lootItem.IsNamePreviewOpened = !lootItem.IsNamePreviewOpened;
                    _previewedWidget = lootItem;
                };
            }

            MakeBindReadyAndRebindAll();
        }
    }
}
