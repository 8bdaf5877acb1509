/*
 * Drives city-side tutorial steps through a singleton, created on first use and parented to the
 * city root, that indexes every PlaceComponent under the city places by PlaceID. On Awake it hides
 * the spots of places not listed as visible and turns off all colliders, unless the list holds
 * 100, which the code treats as every place and leaves them all untouched. Activation turns a
 * place's collider and spot back on, with a 1.5 second spot effect unless forced. ActivatePlaces
 * and SetFocusToBuilding first fly the camera over the average of the chosen places, with input
 * disabled, and act only when the move completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts.Components.City;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class TutorialCityController : MonoBehaviour
{
    private TutorialCameraTools _cameraTools;

    private static TutorialCityController _instance;

    private Dictionary<int, PlaceComponent> _places = new Dictionary<int, PlaceComponent>();

    public List<int> AvailablePlaces => CampaignTutorialUtils.GetVisiblePlacesInCity();
    
    public static TutorialCityController GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>("TutorialCityController"));
            TutorialCityController._instance = go.GetComponent<TutorialCityController>();
            TutorialCityController._instance.transform.SetParent(Game.CityRoot.transform, false);
            TutorialCityController._instance.transform.position = Vector3.zero;
            TutorialCityController._instance.transform.localScale = Vector3.one;
        }
        return TutorialCityController._instance;
    }

    private void Awake()
    {
        this.InitPlaces();
    }

    private void InitPlaces()
    {
        var allPlaces = new List<PlaceComponent>();
        Game.CityRoot.Places.GetComponentsInChildren<PlaceComponent>(true, allPlaces);

        // Two places with the same PlaceID make Dictionary.Add throw.
        this._places = new Dictionary<int, PlaceComponent>();

        var visiblePlaces = AvailablePlaces;
        if (visiblePlaces.Contains(100))
        {
            allPlaces.ForEach(place => { this._places.Add(place.PlaceID, place);});
            return;
        }

        foreach (var p in allPlaces)
        {
            if (p.Spot != null)
            {
                if (visiblePlaces.Contains(p.PlaceID) == false)
                {
                    p.Spot.SetActive(false);
                }
            }

            this._places.Add(p.PlaceID, p);
            p.Collider = false;
        }
    }

    /// <summary>
    /// Returns null for an id that was not found when the places were indexed.
    /// </summary>
    public Transform GetPlaceById(int id)
    {
        PlaceComponent place = null;
        if (this._places.TryGetValue(id, out place))
        {
            return place.transform;
        }

        return null;
    }

    private IEnumerator Test()
    {
        yield return new WaitForSeconds(10);
        foreach(var kv in _places)
        {
            ActivatePlace(kv.Key);
            yield return new WaitForSeconds(4);
        }
    }

    public void ActivatePlace(int placeId, bool force = false)
    {
        // Ids unknown to the index and cells in any state other than None are skipped; a missing
        // cell counts as empty.
        if (!_places.ContainsKey(placeId)) return;
        
        var cell = Game.State.City.GetCell(new CityCellId(placeId));
        if (cell != null && cell.State != BuildingCellState.None) return;

        AnimateActivationPlace(placeId, force);
    }

    public void AnimateActivationPlace(int placeId, bool force = false)
    {
        // Indexes directly, so the id must be registered; ActivatePlace checks this, but direct
        // callers must check it themselves.
        var place = this._places[placeId];
        place.Collider = true;

        // Forced activation shows the spot without the effect.
        if (force)
        {
            if (place.Spot != null)
                place.Spot.SetActive(true);
            return;
        }
        
        var anim = place.SpotEffect;
        if (anim)
        {
            anim.SetActive(true);
            // The effect is switched off again 1.5 seconds later on the game timeline.
            Game.Timeline.AddAction(() => anim.SetActive(false), 1.5f);
        }

        if (place.Spot != null)
            place.Spot.SetActive(true);
    }

    public void ActivatePlacesForce(List<int> targetPlaces)
    {
        foreach (var item in targetPlaces)
        {
            ActivatePlace(item, true);
        }
    }
    
    /// <summary>
    /// Only hides spots; colliders keep whatever state they had.
    /// </summary>
    public void LockAllPlaces()
    {
        foreach(var kv in _places)
        {
            if (kv.Value.Spot != null)
            {
                kv.Value.Spot.SetActive(false);
            }
        }
    }

    public void LockAllBuildings()
    {
        // Every BuildingType value is mapped to its city button, and that button is set Inactive.
        var values = System.Enum.GetValues(typeof(BuildingType));
        foreach(BuildingType value in values)
        {
            var kind = Game.State.CityButtonsManager.BuildingTypeToButtonKind(value);
            Game.State.CityButtonsManager.SetButtonState(kind, CityButtonsManager.CityButtonState.Inactive);
        }
    }

    public void ActivatePlaces(List<int> targetPlaces, bool placesIsActive = false, Action onFinishAction = null)
    {
        // The 100 marker expands to every place under the city places, and those places are
        // activated forced, without effects.
        if (targetPlaces.Contains(100))
        {
            var allPlaces = new List<PlaceComponent>();
            Game.CityRoot.Places.GetComponentsInChildren<PlaceComponent>(true, allPlaces);
            targetPlaces = new List<int>();
            allPlaces.ForEach(place =>
            {
                targetPlaces.Add(place.PlaceID);
            });
            placesIsActive = true;
        }

        var targetPos = this.GetAveragePlacesPosition(targetPlaces);
        targetPos = this.GetAdaptedTargetPosition(targetPos);
        this.MoveCameraTo(targetPos, () =>
        {
            // Runs after the camera arrives, so places are activated once they are in view.
            foreach (var place in targetPlaces)
            {
                var cell = Game.State.City.GetCell(new CityCellId { Id = place });
                // A target id with no cell in the city state is treated as an empty plot.
                if (cell == null || cell.State == BuildingCellState.None)
                    this.ActivatePlace(place, placesIsActive);
            }
            if (onFinishAction != null)
            {
                onFinishAction();
            }
        });
    }

    public void SetFocusToBuilding(int place, Action onFinishAction = null)
    {
        var targetPos = this.GetAveragePlacesPosition(new List<int> {place});
        targetPos = this.GetAdaptedTargetPosition(targetPos);
        this.MoveCameraTo(targetPos, onFinishAction);
    }

    /// <summary>
    /// Input is off and scrolling is stopped for the 1 second move so that touches can't move the
    /// camera during it; boundaries are reset on every tween step, and input returns on completion.
    /// </summary>
    private void MoveCameraTo(Vector3 targetPosition, Action onFinishAction = null)
    {
        var MobileCamera = Game.CityRoot.Viewport.TouchCamera;
        MobileCamera.IsEnableInput = false;
        MobileCamera.StopScrolling();
        MobileCamera.Transform.DOMove(targetPosition, 1f).OnComplete(() =>
        {
            MobileCamera.IsEnableInput = true;
            if (onFinishAction != null)
            {
                onFinishAction();
            }
        }).OnUpdate(MobileCamera.ResetCameraBoundaries);
    }
    
    /// <summary>
    /// Turns a ground point into a camera position that looks at it. The point is moved back along
    /// the unit vector (0, sin a, -cos a), where a is the camera's x pitch, by h = (height - y) /
    /// sin a, so the result sits at the target height (100, or 65 for the WebGl hud). For example,
    /// a pitch of 30 degrees and a point at y 0 give h = 200 and an offset of (0, 100, -173.2).
    /// </summary>
    private Vector3 GetAdaptedTargetPosition(Vector3 targetPosition)
    {
        var mainCamLocalEulerAngles = Game.CityRoot.TouchCamera.transform.localEulerAngles;
        var degreeAngle = mainCamLocalEulerAngles.x;
        var angle = Mathf.PI * degreeAngle / 180;
        var targetCamHeight = 100f;
        if (Game.DebugHudKind == HudKind.WebGl)
        {
            targetCamHeight = 65f;
        }

        Vector3 point = targetPosition;
        point.z -= Mathf.Cos(angle);
        point.y += Mathf.Sin(angle);

        Vector3 cameraVector = (point - targetPosition).normalized;
        var h = (targetCamHeight - targetPosition.y) / Mathf.Sin(angle);
        targetPosition += cameraVector * h;
        return targetPosition;
    }

    /// <summary>
    /// Averages the world positions of the registered ids and skips unknown ones; for example,
    /// places at (0,0,0) and (10,0,20) give (5,0,10).
    /// </summary>
    private Vector3 GetAveragePlacesPosition(List<int> targetPlaces)
    {
        var res = Vector3.zero;
        var counter = 0;
        foreach (var place in targetPlaces)
        {
            if (!this._places.ContainsKey(place)) continue;
            counter++;
            res.x += this._places[place].transform.position.x;
            res.y += this._places[place].transform.position.y;
            res.z += this._places[place].transform.position.z;
        }
        res /= counter;
        return res;
    }
}
