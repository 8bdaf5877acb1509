/*
 * Handles taps on a city build plot. OnPointerClick accepts at most one tap per 1.5 seconds, plays
 * the click sound and shows the highlight on a free plot. It then schedules ClickOnPlate 0.2
 * seconds later, which hides the highlight again and routes the tap. An empty plot opens the
 * construction window and records the plot in the city root. A plot whose building has its own
 * component forwards the click to it. Any other building opens the general info window at level 0,
 * or its type's building window otherwise. The show, hide, play and stop methods work even when
 * their reference is unassigned.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Audio;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Flibustiers.Client.System.Scripts.Components.City
{
    public class PlaceComponent : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private AudioItemProp _clickItem;

        [SerializeField] private BuildingType _exactBuilding;

        [SerializeField] private ParticleSystem _upgradeAnimation;

        public PlaceState PlaceState;

        public PlaceType PlaceType;

        public int PlaceID;

        [SerializeField] private GameObject spotComponent;

        [SerializeField] private GameObject _spotEffect;

        [SerializeField] private GameObject _preloader;

        /// <summary>
        /// Time.time of the last accepted tap. It starts at 0, so taps in the first 1.5 seconds of
        /// play are ignored too.
        /// </summary>
        private float _lastTime;
        public BuildingType ExactBuilding => _exactBuilding;

        public BuildingCellState State { get; set; }

        public bool HasUpgradeAnimation => _upgradeAnimation != null;

        public GameObject Spot => spotComponent;

        public GameObject SpotEffect => _spotEffect;

        public bool Collider { get; set; }

        private void Awake()
        {
            // The preloader starts hidden until ShowPreloader is called.
            if (_preloader != null)
            {
                _preloader.SetActive(false);
            }
        }

        private void ClickOnPlate()
        {
            if (_spotEffect)
            {
                _spotEffect.SetActive(false);
            }

            // Taps are ignored while the plot is in any state other than Open, or while the
            // construction window is the current tab, so a second tap does not open it again.
            if (PlaceState != PlaceState.Open || Game.UI.Manager.GetCurrentTab() is ConstructionTab)
            {
                return;
            }

            var building = Game.CityRoot.GetBuilding(PlaceID);
            if (building == null)
            {
                // For an empty plot, the tutorial is told about the tap before the construction
                // window opens for this plot.
                Game.UI.Manager.NotifyOnTutorialAction(this);

                Game.UI.GetTab<ConstructionTab>(WindowId.ConstructionWindow)
                    .Open(this);
                Game.CityRoot.SetLastPlaceInfo(PlaceID, transform.position);
            }
            else if (building.BuildingComponent)
            {
                // The delayed call has no original event, so a new PointerEventData for the
                // current event system is passed on.
                building.BuildingComponent.OnPointerClick(new PointerEventData(EventSystem.current));
                return;
            }
            else
            {
                var cellId = new CityCellId(PlaceID);
                // Level 0 counts as not yet built and gets the general information window.
                if (building.Level == 0)
                {
                    Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation)
                        .Open(cellId, -1);
                }
                else
                {
                    Game.UI.GetBuildingTab(building.BuildingType)
                        .Open(cellId, -1);
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A tap within 1.5 seconds of the previous accepted one, or any tap while a UI
            // controller is active, is dropped without a sound.
            if (Time.time - _lastTime < 1.5f || Game.UI.Manager.HasActiveController)
            {
                return;
            }

            _lastTime = Time.time;
            _clickItem.Play(this);
            Invoke(nameof(ClickOnPlate), 0.2f);

            if (State == BuildingCellState.Free && _spotEffect)
            {
                _spotEffect.SetActive(true);
            }
        }

        public void HideSpot()
        {
            if (spotComponent != null)
            {
                spotComponent.SetActive(false);
            }
        }

        public void ShowSpot()
        {
            if (spotComponent != null)
            {
                spotComponent.SetActive(true);
            }
        }

        public void ShowPreloader()
        {
            if (_preloader != null)
            {
                _preloader.SetActive(true);
            }
        }

        public void HidePreloader()
        {
            if (_preloader != null)
            {
                _preloader.SetActive(false);
            }
        }

        public void PlayUpgradeAnimation()
        {
            if (_upgradeAnimation != null)
            {
                _upgradeAnimation.Play();
            }
        }

        public void StopUpgradeAnimation()
        {
            if (_upgradeAnimation != null)
            {
                _upgradeAnimation.Stop();
            }
        }
    }

    public class UnitComponent : MonoBehaviour
    {
        [SerializeField] private AudioItemProp _clickItem;
    }
}
