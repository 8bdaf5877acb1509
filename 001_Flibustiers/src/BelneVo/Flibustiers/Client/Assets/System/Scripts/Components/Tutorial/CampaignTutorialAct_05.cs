/*
 * Walks the player through constructing the building named in the act descriptor, at the
 * descriptor's level, on one of the descriptor's building places. The act is complete once a
 * building of that type and level exists. It counts as in progress while one exists at the level
 * just below. A city-cell listener hides the popup whenever a changed cell holds the target
 * building type. Closing the UI leads to ProcessCity, which either shows the intro popup and
 * highlights the places or calls FindFreeButton when the build queue is busy. Opened info and
 * construction tabs get their own guidance.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class CampaignTutorialAct_05 : CampaignTutorialStep
    {

        /// <summary>
        /// Copied from the descriptor. The first entry is the place the arrow points at, so
        /// ProcessHighLightBuildings needs at least one entry.
        /// </summary>
        private List<int> _places;
        private bool _placesIsInited;
        
        public CampaignTutorialAct_05(CampaignActState act, Lifetime lifetime) : base(lifetime)
        {
            _act = act;
            _places = act.Descriptor.BuildingPlaces.ToList();
            
            CheckProgress();
            
            Game.State.City.ListenCityCellChange(Lifetime, delegate(CityCellId cell, BelneVo.Flibustiers.Common.Api.CityCell data)
            {
                if (data.Building.BuildingType == act.Descriptor.Building.BuildingType)
                {
                    popup.Hide();
                }
                return;
            });
            
            LockBuildings();
        }

        public override bool IsComplete
        {
            get
            {
                // Example: if the descriptor asks for level 2, one level-2 building of that type
                // is enough, whatever the base says.
                return base.IsComplete || Game.State.City.GetBuildinsCountWithLevel(_act.Descriptor.Building) > 0;
            }
        }
        
        public override bool InProgress
        {
            get
            {
                // Example: if the descriptor asks for level 2, a level-1 building of the same type
                // counts as in progress.
                return Game.State.City.GetBuildinsCountWithLevel(new BuildingWithLevel { BuildingType = _act.Descriptor.Building.BuildingType, Level = _act.Descriptor.Building.Level - 1}) > 0;
            }
        }

        public override void OnActUpdated(CampaignActState act)
        {
            _act = act;
            
            // The popup is hidden once the building exists or is already at the level below the
            // target.
            if (IsComplete || InProgress)
            {
                popup.Hide();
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
                
                // The info tab is handled even after completion; construction guidance is given
                // only before it.
                if (IsComplete)
                {
                    return;
                }

                if (obj is ConstructionTab)
                {
                    // Only level-1 targets are passed on. First() throws if
                    // GetTargetsBuildBuildings yields none at level 1.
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

            // An empty build queue gets the intro popup, shown only before the building reaches
            // the level below the target, plus the place highlight. A busy queue goes to
            // FindFreeButton.
            if (Game.State.City.CheckQueueIsEmpty())
            {
                if (!InProgress)
                {
                    popup.ShowBigLocaleNoLock("CampaignTut8_Text");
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
            if (InProgress || IsComplete)
            {
                return;
            }
            
            int target = _places[0];

            // The callback re-checks state when it is invoked and skips the arrow if building has
            // started or finished by then.
            city.ActivatePlaces(_places, false, delegate()
            {
                if (InProgress || IsComplete)
                {
                    return;
                }
                
                arrow.Show(city.GetPlaceById((target)), null, ArrowDirection.ToDown, false);
            });
        }

        /// <summary>
        /// Progress here amounts to locking already completed buildings.
        /// </summary>
        public override void CheckProgress()
        {
            LockComletedBuildings();
        }
        
        public override void Finish()
        {
            // Analytics receive the value 5, matching this class, before the base step finishes.
            Game.TutorialManager.SendAnalitics(5);
            base.Finish();
        }
    }
}
