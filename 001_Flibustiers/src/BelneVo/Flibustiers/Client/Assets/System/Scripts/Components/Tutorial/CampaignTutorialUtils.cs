/*
 * Provides tutorial helpers over the campaign and city data in the global State. It maps an act id
 * to its tutorial step and gathers the building places that campaign acts and quests list. It also
 * finds cells to build on or upgrade and moves the tutorial city view to a relevant building. No
 * method keeps state of its own, so each result reflects the campaign and city at the moment of
 * the call. The methods that use TutorialManager.TutorialCityController dereference it directly,
 * so that controller must exist before GetPlaceForBuilding, ProcessAct or ProcessQuest run.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using static Flibustiers.Client.Assets.System.Core.Game;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class CampaignTutorialUtils
    {
        /// <summary>
        /// Maps the act id strings "1" through "9" to their step classes, passing the act and
        /// lifetime on unchanged. Any other id returns null, so callers must handle a missing step.
        /// </summary>
        public static CampaignTutorialStep GetActStep(CampaignActState act, Lifetime lifetime)
        {
            switch (act.ActId.Id)
            {
                case "1":
                    return new CampaignTutorialAct_01(act, lifetime);
                case "2":
                    return new CampaignTutorialAct_02(act, lifetime);
                case "3":
                    return new CampaignTutorialAct_03(act, lifetime);
                case "4":
                    return new CampaignTutorialAct_04(act, lifetime);
                case "5":
                    return new CampaignTutorialAct_05(act, lifetime);
                case "6":
                    return new CampaignTutorialAct_06(act, lifetime);
                case "7":
                    return new CampaignTutorialAct_07(act, lifetime);
                case "8":
                    return new CampaignTutorialAct_08(act, lifetime);
                case "9":
                    return new CampaignTutorialAct_09(act, lifetime);
            }

            return null;
        }

        /// <summary>
        /// Gathers places from three sources: every claimed act of each claimed chapter with its
        /// active quests, the claimed acts of the current chapter with their quests, and the
        /// current chapter's current act. Descriptors whose BuildingPlaces is null are skipped.
        /// </summary>
        public static List<int> GetVisiblePlacesInCity()
        {
            var places = new List<int>();
            var camState = State.CampaignManager.State;
            foreach (var chapter in camState.ClaimedChapters)
            {
                foreach (var act in chapter.ClaimedActs)
                {
                    if (act.Descriptor.BuildingPlaces != null)
                        places.AddRange(act.Descriptor.BuildingPlaces);

                    foreach (var quest in act.ActiveQuests)
                    {
                        if (quest.Descriptor.BuildingPlaces != null)
                            places.AddRange(quest.Descriptor.BuildingPlaces);
                    }
                }
            }

            if (camState.CurrentChapter != null)
            {
                foreach (var act in camState.CurrentChapter.ClaimedActs)
                {
                    if (act.Descriptor.BuildingPlaces != null)
                        places.AddRange(act.Descriptor.BuildingPlaces);

                    foreach (var quest in act.ActiveQuests)
                    {
                        if (quest.Descriptor.BuildingPlaces != null)
                            places.AddRange(quest.Descriptor.BuildingPlaces);
                    }
                }
            }
            // The current act is added whether or not it also appears in ClaimedActs. Any place
            // counted twice this way is removed by Distinct below.
            if (camState.CurrentChapter != null && camState.CurrentChapter.CurrentAct != null)
            {
                if(camState.CurrentChapter.CurrentAct.Descriptor.BuildingPlaces!=null)
                {
                    places.AddRange(camState.CurrentChapter.CurrentAct.Descriptor.BuildingPlaces);
                }
            }
            // Removes repeated places. For example, sources listing [3,5] and [5,7] give 3, 5 and
            // 7 once each.
            return places.Distinct().ToList();
        }

        /// <summary>
        /// Unlike GetVisiblePlacesInCity, this reads only the claimed chapters, not the current
        /// chapter or its current act.
        /// </summary>
        public static List<ButtonKind> GetEnabledButtons()
        {
            var places = new List<int>();
            var camState = State.CampaignManager.State;
            foreach (var chapter in camState.ClaimedChapters)
            {
                foreach (var act in chapter.ClaimedActs)
                {
                    if (act.Descriptor.BuildingPlaces != null)
                        places.AddRange(act.Descriptor.BuildingPlaces);
                    foreach (var quest in act.ActiveQuests)
                    {
                        if (quest.Descriptor.BuildingPlaces != null)
                            places.AddRange(quest.Descriptor.BuildingPlaces);
                    }
                }
            }
            places = places.Distinct().ToList();

            var buttons = new List<ButtonKind>();
            // Each place number is cast straight to ButtonKind, so place numbers and ButtonKind
            // values share one numbering. For example, place 4 becomes (ButtonKind)4.
            places.ForEach(b=>buttons.Add((ButtonKind) b));
            return buttons;
        }

        /// <summary>
        /// Asks the city for a cell for this building, limited to the tutorial controller's
        /// AvailablePlaces. Returns that cell's Id, or -1 when the city returns null.
        /// </summary>
        public static int GetPlaceForBuilding(BuildingType building)
        {
            var cityCtrl = TutorialManager.TutorialCityController;
            var cityId = State.City.GetCellforBuildingTutorial(building, cityCtrl.AvailablePlaces);
            if (cityId != null)
                return cityId.Id;

            return -1;
        }

        /// <summary>
        /// Returns the first Ready cell of the same building type below the target level, in the
        /// order GetAllBuildingWithCells yields them, or -1 if there is none. For example, a level
        /// 3 target matches buildings at levels 1 and 2. Unlike ProcessAct, it does not prefer the
        /// highest level.
        /// </summary>
        public static int GetPlaceForUpgardeBuilding(BuildingWithLevel building)
        {
             var buildings = State.City.GetAllBuildingWithCells().Where(b =>
             {
                 return b.Cell.State == BuildingCellState.Ready && b.Cell.Building.BuildingType == building.BuildingType && b.Cell.Building.Level < building.Level;
             }).ToList();
            if (buildings.Count()==0)
                return -1;

            return buildings[0].CellId.Id;
        }

        /// <summary>
        /// Returns true only if a hit collider sits on the target object itself; colliders on the
        /// target's children don't match. RaycastAll returns every hit along the ray, so a target
        /// behind other colliders is still found.
        /// </summary>
        public static bool CheckRaycast(Camera camera, PointerEventData eventData, GameObject target)
        {
            var ray = camera.ScreenPointToRay(eventData.position);
            var hits = Physics.RaycastAll(ray);
            foreach(var hit in hits)
            {
                if (hit.collider.gameObject == target)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Collects buildings of the given type below the target level that are OnUpgrade.
        /// </summary>
        public static bool BuildingInUpgradeMode(BuildingWithLevel building, List<int> places, ref TimerInfo buildTimer)
        {
            var buildings = State.City.GetAllBuildings().Where(b => {
                return b.Building.BuildingType == building.BuildingType && b.Building.Level < building.Level && b.State == BuildingCellState.OnUpgrade;
            });
            // Clears the out value first, so the result is false when nothing matches. When
            // several matches have a TimerId, the last one's timer wins.
            buildTimer = null;

            foreach (var buildUpgrade in buildings)
            {
                var cid = State.City.GetCellId(buildUpgrade);
                if (buildUpgrade.TimerId != null)
                {
                    buildTimer = Timers.GetTimerInfo(buildUpgrade.TimerId);
                }
            }

            return buildTimer != null;
        }

        /// <summary>
        /// Casts ActKind to CampaignActKindEnum and acts on only two kinds; any other kind does
        /// nothing. ShowMarketplace focuses the cell of the highest-level Market.
        /// </summary>
        public static void ProcessAct(CampaignActState act)
        {
            switch ((CampaignActKindEnum)act.Descriptor.ActKind)
            {
                case CampaignActKindEnum.ShowMarketplace:
                {
                    var cid = State.City.GetCellIdOfMaxLevelBuilding(BuildingType.Market);
                    TutorialManager.TutorialCityController.SetFocusToBuilding(cid.Id);
                    break;
                }
                case CampaignActKindEnum.ShowBuildingUpgrade:
                {
                    var build = act.Descriptor.Building;
                    // A level 1 target has no lower level to upgrade from, so there is nothing to
                    // point at.
                    if (build.Level == 1)
                        break;

                    var buildings = State.City.GetAllBuildingWithCells().Where(b =>
                    {
                        var wrap = true;
                        wrap &= b.Cell.Building.BuildingType == build.BuildingType;
                        wrap &= b.Cell.Building.Level < build.Level;
                        wrap &= b.Cell.State == BuildingCellState.Ready;
                        return wrap;
                    });
                    if (buildings.Count() == 0)
                        break;

                    // Picks the highest level below the target among Ready cells. For example, a
                    // target of 4 with buildings at levels 1 and 3 focuses the level 3 building.
                    var highestBuilding = buildings.OrderByDescending(b=>b.Cell.Building.Level).First();
                    TutorialManager.TutorialCityController.SetFocusToBuilding(highestBuilding.CellId.Id);
                    break;
                }
            }
        }

        /// <summary>
        /// Quest version of ProcessAct. The tavern and marketplace cases do nothing while the city
        /// has no such building.
        /// </summary>
        public static void ProcessQuest(CampaignQuestState quest)
        {
            // UpgradeBuilding repeats the ShowBuildingUpgrade logic of ProcessAct. Quest kinds
            // other than the three handled here do nothing.
            switch((CampaignQuestKindEnum) quest.Descriptor.QuestKind)
            {
                case CampaignQuestKindEnum.BuildTavern:
                    {
                        var cid = State.City.GetCellIdOfMaxLevelBuilding(BuildingType.Tavern);
                        if (cid == null)
                            break;

                        TutorialManager.TutorialCityController.SetFocusToBuilding(cid.Id);
                        break;
                    }
                case CampaignQuestKindEnum.BuildMarketplace:
                    {
                        var cid = State.City.GetCellIdOfMaxLevelBuilding(BuildingType.Market);
                        if (cid == null)
                            break;

                        TutorialManager.TutorialCityController.SetFocusToBuilding(cid.Id);
                        break;
                    }
                case CampaignQuestKindEnum.UpgradeBuilding:
                    {
                        var build = quest.Descriptor.Building;
                        if (build.Level == 1)
                            break;

                        var buildings = State.City.GetAllBuildingWithCells().Where(b =>
                        {
                            var wrap = true;
                            wrap &= b.Cell.Building.BuildingType == build.BuildingType;
                            wrap &= b.Cell.Building.Level < build.Level;
                            wrap &= b.Cell.State == BuildingCellState.Ready;
                            return wrap;
                        });
                        if (buildings.Count() == 0)
                            break;

                        var highestBuilding = buildings.OrderByDescending(b=>b.Cell.Building.Level).First();
                        TutorialManager.TutorialCityController.SetFocusToBuilding(highestBuilding.CellId.Id);
                        break;
                    }
            }
        }
    }
}
