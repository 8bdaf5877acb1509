/*
 * Shows or hides the HUD button that opens the task queue window. Visibility is checked at
 * initialization and again whenever a city cell or a research changes, and it is applied by
 * activating the game object directly.
 */
using System.Linq;
using static Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Binding;

namespace GarvoBex.Client.Assets.Scripts.Components.GUI.Hud.Buttons
{
    public class HudButtonTaskQueue : AHudControl
    {
        /// <summary>
        /// True only when all three conditions hold at once: some city cell is empty or has a
        /// building below its max level, some research is below its max level, and builders and
        /// researchers are not both fully busy, so one free worker in either pool is enough.
        /// </summary>
        [Bindable]
        private bool ShowTaskQueue => State.City.CityCells.Any(c => c.Building == null || c.Building.Level != Data.GetDescriptorForBuilding(c.Building.BuildingType).MaxLevel)
                                      && State.ResearchLab.GetAllResearches().Any(r => r.Research.Level != Data.GetDescriptorForResearch(r.Research.ResearchId).MaxLevel)
                                      && !(State.City.TotalBuildersCount == State.City.BuildersInProcess && State.ResearchLab.TotalResearchersCount == State.ResearchLab.ResearchersInProcess);

        protected override void OnInitialize()
        {
            CheckVisibility();
            State.City.ListenCityCellChange(_lifetime, OnCityCellChanged);
            State.ResearchLab.ListenResearchesChange(_lifetime, OnResearchesChange);
            MakeBindReadyAndRebindAll();
        }

        private void OnCityCellChanged(CityCellId cellId, CityCell cell)
        {
            CheckVisibility();
        }

        private void OnResearchesChange(ResearchInfo research)
        {
            CheckVisibility();
        }

        private void CheckVisibility()
        {
            gameObject.SetActive(ShowTaskQueue);
        }

        public void OpenTaskQueue()
        {
            UI.GetTab(WindowId.TaskQueue, 0).Open();
        }
    }
}
