/*
 * Walks the player through constructing the act descriptor's building at the descriptor's level on
 * one of its building places. Completion and progress are defined as in the neighbouring
 * construction acts: the target level exists, or the level just below it exists. A city-cell
 * listener hides the popup when a cell with the target building type changes. Closing the UI leads
 * to ProcessCity, which shows the intro popup, activates the places and points at the first one,
 * or calls FindFreeButton when the queue is busy. Opened info and construction tabs get their own
 * guidance.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class CampaignTutorialAct_06 : CampaignTutorialStep
    {
        /// <summary>
        /// Copied from the descriptor. Entry 0 becomes the arrow target, so the list must not be
        /// empty when the places are highlighted.
        /// </summary>
        private List<int> _places;
        private bool _placesIsInited;
        private bool _widowSetAvatarShown;
        /// <summary>
        /// The city-cell listener is registered before CheckProgress runs, and LockBuildings is
        /// applied last.
        /// </summary>
        public CampaignTutorialAct_06(CampaignActState act, Lifetime lifetime) : base(lifetime)
        {
            _act = act;
            _places = act.Descriptor.BuildingPlaces.ToList();
            
            
            Game.State.City.ListenCityCellChange(Lifetime, delegate(CityCellId cell, BelneVo.Flibustiers.Common.Api.CityCell data)
            {
                if (data.Building.BuildingType == act.Descriptor.Building.BuildingType)
                {
                    popup.Hide();
                }
                return;
            });
            
            CheckProgress();
            
            LockBuildings();
        }
        
        public override bool IsComplete
        {
            get
            {
                return base.IsComplete || Game.State.City.GetBuildinsCountWithLevel(_act.Descriptor.Building) > 0;
            }
        }
        
        public override bool InProgress
        {
            get
            {
                // Example: if the descriptor asks for level 3, any level-2 building of that type
                // counts as in progress.
                return Game.State.City.GetBuildinsCountWithLevel(new BuildingWithLevel { BuildingType = _act.Descriptor.Building.BuildingType, Level = _act.Descriptor.Building.Level - 1}) > 0;
            }
        }

        public override void OnActUpdated(CampaignActState act)
        {
            _act = act;
            
            // On update, the arrow rather than the popup is hidden once the building exists or is
            // in progress.
            if (IsComplete || InProgress)
            {
                arrow.Hide();
            }
            
            CheckProgress();
            
            LockBuildings();
        }

        public override void OnTutorialAction(object obj)
        {
            if (obj is TutorialBigPopup)
            {
                return;
            }

            arrow.Hide();
            
            // Pressing the free-boost anchor closes all UI after the arrow is hidden.
            if (utils.IsAnchor(obj, TutorialAnchorKind.ButtonBoostFree))
            {
                Game.UI.Manager.CloseAll();
            }
        }

        public override void OnUIAction(UIActionKind kind, object obj)
        {
            arrow.Hide();
            popup.Hide();
                
            if (kind == UIActionKind.UIClosed)
            {
                _currentTab = null;
                ProcessCity();
            }
            else if (kind == UIActionKind.PopupOpened)
            {
                _currentTab = null;
            }
            else if (kind == UIActionKind.WindowOpened)
            {
                _currentTab = obj as Transform;

                if (obj is GeneralInfoTab)
                {
                    var generalInfoTab = obj as GeneralInfoTab;
                    ProcessGeneralInfoTab(generalInfoTab, _act.Descriptor.Building.BuildingType);
                }
                
                // The info tab is handled even after completion, and construction guidance only
                // before it.
                if (IsComplete)
                {
                    return;
                }

                if (obj is ConstructionTab)
                {
                    // Only level-1 targets are passed on, and First() throws if none exist.
                    List<BuildingType> targets = GetTargetsBuildBuildings().Where(b => b.Level == 1).Select(b => b.BuildingType).ToList();

                    var constructionTab = obj as ConstructionTab;
                    ProcessConstructionTab(constructionTab, targets.First());
                }

            }
        }

        void ProcessCity()
        {
            if (IsComplete)
            {
                return;
            }

            // The popup appears only before the lower level exists. ProcessHighLightBuildings
            // still runs in either case.
            if (Game.State.City.CheckQueueIsEmpty())
            {
                if (!InProgress)
                {
                    popup.ShowBigLocaleNoLock("CampaignTut9_Text");
                }
                
                ProcessHighLightBuildings();
            }
            else
            {
                FindFreeButton();
            }
        }

        private void ProcessHighLightBuildings()
        {
            // Unlike the guard in the previous act, this one tests _placesIsInited rather than
            // InProgress. While the lower level exists, the places are still activated and only
            // the arrow callback backs out.
            if (_placesIsInited || IsComplete)
            {
                return;
            }
            
            int target = _places[0];
            
            // _placesIsInited is passed through as the second argument to ActivatePlaces.
            city.ActivatePlaces(_places, _placesIsInited, delegate()
            {
                if (InProgress || IsComplete)
                {
                    return;
                }

                arrow.Show(city.GetPlaceById(target), null,ArrowDirection.ToDown, false);
            });
        }
        
        public override void CheckProgress()
        {
            LockComletedBuildings();
        }
        
        public override void Finish()
        {
            // Analytics receive the value 6, matching this class, before the base step finishes.
            Game.TutorialManager.SendAnalitics(6);
            base.Finish();
        }
    }
}
