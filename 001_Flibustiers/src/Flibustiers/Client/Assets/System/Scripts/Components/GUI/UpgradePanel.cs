/*
 * Drives the cost panel shown before building, upgrading or researching something. One
 * SetUpButtons overload picks the mode and stores the two actions run by the gold and resource
 * buttons. ShowRequirements then stores the ValidationResult and level, fills one widget for each
 * failed building or research requirement and rebinds, so the bindable properties re-read cost,
 * time, title, label and resource list from that result. Clicking a requirement widget opens the
 * building, research info or quest that would meet it, and OpenShopForResources offers the items
 * the player lacks.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using System;
using System.Linq;
using UnityEngine;
using Binding;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class UpgradePanel : AnItemsPanel
    {
        [SerializeField]
        GenericBindableWidget _requirementItemPrefab;

        /// <summary>
        /// Set by SetUpButtons; it picks the title format and the button label.
        /// </summary>
        private ContentType _state;
        private int _level;
        private bool _IsAdditionalRequirementExist;

        private ValidationResult _validationResult;

        /// <summary>
        /// Set by SetUpButtons and invoked by GoldButtonClick and ResourceButtonClick, so a
        /// SetUpButtons overload must run before either click.
        /// </summary>
        private UnityEngine.Events.UnityAction<Action> _goldButtonAction;
        private UnityEngine.Events.UnityAction<Action> _resButtonAction;

        /// <summary>
        /// Holds the cell of the highest-level building found for the last building requirement
        /// bound in SetItemWidget, or null; OpenShopForResources registers it with the bank offers.
        /// </summary>
        private CityCellId _cellId;

        /// <summary>
        /// The cost properties return an empty string until ShowRequirements supplies a result.
        /// </summary>
        [Bindable]
        private string GoldCost
        {
            get
            {
                return _validationResult == null ? string.Empty : _validationResult.GoldPrice.ToCommaString();
            }
        }

        [Bindable]
        private string TimeCost
        {
            get
            {
                return _validationResult == null ? string.Empty : _validationResult.TimeInSecs.ToTimeString(false);
            }
        }

        [Bindable]
        private string Title
        {
            get
            {
                // The chosen localized format receives the level from ShowRequirements as its
                // argument; Build mode uses the building title and every other mode uses the
                // upgrade title.
                return string.Format(_state == ContentType.Build ? I2.Loc.ScriptLocalization.BuildingTitle : I2.Loc.ScriptLocalization.UpgradePanelTitle, _level);
            }
        }

        [Bindable]
        private string ButtonLabel
        {
            get
            {
                switch (_state)
                {
                    case ContentType.Build:
                        return I2.Loc.ScriptLocalization.Build;
                    case ContentType.Upgrade:
                        return I2.Loc.ScriptLocalization.Upgrade;
                    case ContentType.Research:
                        return I2.Loc.ScriptLocalization.Update;
                    default:
                        // Any state other than the three listed yields no label.
                        return null;
                }
            }
        }

        [Bindable]
        private bool IsNonResourceRequirementExist
        {
            get
            {
                return _IsAdditionalRequirementExist;
            }
        }

        [Bindable]
        public Binding.Collection ResourceRequirements
        {
            get
            {
                // Builds a new collection on every read, wrapping the resource price items, or
                // null before any result is set.
                return new Binding.Collection(_validationResult == null ? null : _validationResult.ResourcePrice.Items);
            }
        }

        public void SetUpButtons(BuildingType buildingType)
        {
            // The building type is captured by the lambdas, so the actions stay fixed until the
            // next SetUpButtons call.
            _goldButtonAction = callback => InputEventScript.Build(buildingType, ActionKind.ForGold, callback);
            _resButtonAction = callback => InputEventScript.Build(buildingType, ActionKind.ForResources, callback);
            _state = ContentType.Build;
        }

        public void SetUpButtons(CityCellId cityCellId)
        {
            _goldButtonAction = callback => InputEventScript.UpgradeBuilding(cityCellId, ActionKind.ForGold, callback);
            _resButtonAction = callback => InputEventScript.UpgradeBuilding(cityCellId, ActionKind.ForResources, callback);
            _state = ContentType.Upgrade;
        }

        public void SetUpButtons(ResearchId researchId)
        {
            _goldButtonAction = callback => InputEventScript.StartResearch(researchId.Id, ActionKind.ForGold, callback);
            _resButtonAction = callback => InputEventScript.StartResearch(researchId.Id, ActionKind.ForResources, callback);
            _state = ContentType.Research;
        }

        public void GoldButtonClick(Action callback)
        {
            _goldButtonAction(callback);
        }

        public void ResourceButtonClick(Action callback)
        {
            _resButtonAction(callback);
        }


        public void OpenShopForResources()
        {
            if (_validationResult == null || _validationResult.ResourcePrice == null)
                return;

            // Keeps only the items the inventory holds fewer of than required: needing 500 of an
            // item while holding 300 keeps it, while holding 500 drops it.
            var goodsList = _validationResult.ResourcePrice.Items.Where(requirement => Game.State.Inventory.Get(requirement.Itemid) < requirement.Count).ToList();

            // Nothing opens when every resource is already covered.
            if (goodsList.Count > 0)
            {
                Game.State.BankOffersManager.RegisterTriggeredOffer(_cellId);
                Game.UI.GetTab<PurchaseShopItemsTab>(WindowId.PurchaseShopItems).Open(goodsList);
            }
        }

        public void ShowRequirements(ValidationResult result, int level = 0)
        {
            _level = level;
            _validationResult = result;            

            // Only building and research requirements get widgets here; resource costs are shown
            // through ResourceRequirements instead.
            var requirements = result.FailedRequirements
                .Where(req => req is BuildingRequirement || req is ResearchRequirement)
                .ToArray();

            if (requirements.Length > 0)
            {
                _IsAdditionalRequirementExist = true;
                RefillItems<GenericBindableWidget, IRequirement>(_requirementItemPrefab, requirements, SetItemWidget);
            } 
            else 
            {
                _IsAdditionalRequirementExist = false;
            }

            // Refreshes every bindable property now that the new result, level and flag are
            // stored.
            RebindAll();
        }

        private void SetItemWidget(GenericBindableWidget requirementView, IRequirement requirement)
        {
            var br = requirement as BuildingRequirement;
            if (br != null)
            {
                requirementView.SetValue("Icon", IconPreloader.LoadIcon(br.BuildingType));
                requirementView.SetValue("Level", string.Format(I2.Loc.ScriptLocalization.LevelWithNum, br.Level));
                requirementView.SetValue("Name", br.BuildingType.GetLocalizedName());
                requirementView.SetValue("IsBuilding", true);

                // This is overwritten for each building requirement, so after the refill _cellId
                // holds the value from the last one.
                _cellId = Game.State.City.GetCellIdOfMaxLevelBuilding(br.BuildingType);
                if (_cellId != null)
                {
                    // Copied to a local so the click handler keeps this requirement's cell even
                    // after later requirements overwrite _cellId.
                    var cellId = _cellId;
                    requirementView.Click += () => Game.UI.GetBuildingTab(br.BuildingType).Open(cellId, br.Level);
                }
                else
                {
                    // When the city has no such building, the click looks for a quest instead.
                    requirementView.Click += () => OpenQuestForBuildingRequirement(br);
                }
            }
            else
            {
                var rr = requirement as ResearchRequirement;

                if (rr != null)
                {
                    var researchInfo = Game.Data.GetDescriptorForResearch(rr.ResearchId);

                    requirementView.SetValue("Icon", IconPreloader.LoadIcon(researchInfo));
                    requirementView.SetValue("Level", string.Format(I2.Loc.ScriptLocalization.LevelWithNum, rr.Level));
                    requirementView.SetValue("Name", researchInfo.GetLocalizedName());
                    requirementView.SetValue("IsBuilding", false);

                    requirementView.Click += () =>
                    {
                        Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation).Open(rr.ResearchId, rr.Level);
                    };
                }
            }
        }

        private void OpenQuestForBuildingRequirement(BuildingRequirement br)
        {
            // Picks the first quest triggered by a building event for this building type at level
            // 1; if there is none, all windows are closed instead.
            var quest = Game.Data.GetAllQuests()
                .FirstOrDefault(q => q.TriggerAction == QuestTrigger.BuildingEvent && q.TriggerBuilding.BuildingType == br.BuildingType && q.TriggerBuilding.Level == 1);

            if (quest != null)
            {
                Game.UI.GetTab<QuestInfoTab>(WindowId.QuestInfo).Open(quest);
            }
            else
            {
                Game.UI.Manager.CloseAll();
            }
        }

        /// <summary>
        /// Row callback for resource items: data must be an InventoryItem or the cast throws; new
        /// rows are initialized and reused rows are only updated.
        /// </summary>
        public void SetupResourceRequirement(GameObject gObj, object data, bool isNew)
        {
            var row = gObj.GetComponent<GenericRequirementItemWidget>();
            var requirement = (InventoryItem)data;

            if (isNew)
            {
                row.InitRequirement(requirement);
            } 
            else 
            {
                row.SetupRequirement(requirement);
            }
        }
    }
}
