/*
 * Sets up the city scene and gives the rest of the game one entry point for building queries.
 * Awake creates a lifetime nested under the game lifetime and a pool container. It collects every
 * PlaceComponent under Places and builds the buildings manager, then the tooltip manager, which
 * needs that manager. It wires tooltip repositioning and build sounds to manager events, registers
 * the root as Game.Internal.City and deactivates it. Start then loads buildings into managers that
 * Awake has created, and OnDestroy clears the registration and terminates the lifetime, ending
 * every subscription made in Awake.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts;
using Flibustiers.Client.Assets.System.Scripts.City;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.City;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System.Linq;
using System.Runtime.CompilerServices;
using BitBenderGames;
using Flibustiers.Client.System.Audio;
using BelneVo.Flibustiers.Client.Api;
using UnityEngine;
using Utils;

public class CityRoot : RootBase
{
    public GameObject Places;
    public GameObject Buildings;
    public CityViewport Viewport;
    public MobileTouchCamera TouchCamera;
    public GameObject LevelFlagContainer;
    public GameObject LevelFlag;

    public int LastActivePlaceID
    {
        get { return this._buildingsManager.LastActivePlaceId; }
    }
    public BuildingPreviewCamera RenderCamera
    {
        get { return this._renderCamera; }
    }

    private void Awake()
    {
        // The touch camera gets a predicate that is false whenever a UI controller is active, so
        // its input is gated by open UI.
        TouchCamera.NeedUpdate = () => !Game.UI.Manager.HasActiveController;

        // Every subscription below binds to this lifetime, so terminating it in OnDestroy removes
        // them together.
        _lifetime = Lifetimes.Define(Game.Lifetime, null);
        Game.FpsManager.RegisterTransformChange(_lifetime.Lifetime, TouchCamera.Transform);
        _poolContainer = new GameObject("Pool").transform;
        // Passing false keeps the pool container at the root's local origin instead of preserving
        // its world position.
        _poolContainer.SetParent(transform, false);

        _places = this.Places.GetComponentsInChildren<PlaceComponent>();
        _buildingsManager = new CityRootBuildingsManager(_lifetime.Lifetime, _places, Game.State.City, Buildings, _poolContainer);

        _tooltipManager = new CityBuildingTooltipManager(_lifetime.Lifetime, _buildingsManager, LevelFlagContainer, LevelFlag, _poolContainer);
        // Tooltips are repositioned when buildings change and again every LateUpdate.
        _buildingsManager.SubscibeOnChanged(_lifetime.Lifetime, _tooltipManager.UpdatePosition);

        _buildingsManager.SubscribeOnBuildingStarted(_lifetime.Lifetime, () => _buildingStarted.Play(this));
        // Starting and upgrading a building play the same sound.
        _buildingsManager.SubscribeOnBuildingUpgraded(_lifetime.Lifetime, () => _buildingStarted.Play(this));
        _buildingsManager.SubscribeOnBuildingDestroyed(_lifetime.Lifetime, () => _buildingDestroyed.Play(this));

        Game.Internal.City = this;
        Deactivate();
    }

    private void Start()
    {
        // Loading waits for Start, so it runs after Awake has created both managers and the event
        // subscriptions are already in place.
        _buildingsManager.Load();
    }

    public void ResetInputData()
    {
        TouchCamera.StopScrolling();
    }

    public void SetLastPlaceInfo(int placeID, Vector3 placePosition)
    {
        _buildingsManager.LastActivePlaceId = placeID;
    }

    public bool IsBuildingAlreadyExist(BuildingType buildingType)
    {
        return _buildingsManager.IsBuildingAlreadyExist(buildingType);
    }

    public bool IsLastBuilding(BuildingType buildingType)
    {
        return _buildingsManager.IsLastBuilding(buildingType);
    }

    /// <summary>
    /// Scans place ids from the highest down, skipping ids with no place and places that already
    /// hold a building. It returns the first place reserved for exactly this type, or whose
    /// PlaceType plus one equals the descriptor's Slot. Example: ids 0 to 5, place 5 occupied,
    /// place 4 with PlaceType 1 and Slot 2 gives CityCellId(4). It returns null when nothing fits,
    /// and needs at least one place because Max throws on an empty array.
    /// </summary>
    public CityCellId GetFreeCellIdForBuild(BuildingType buildingType)
    {
        var bd = Game.Data.GetAllBuildingDescriptors().Find(x => x.BuildingType == buildingType);
        var maxPlaceID = _places.Max(c => c.PlaceID);

        for (var i = maxPlaceID; i >= 0; i--)
        {
            var cityPlace = _places.FirstOrDefault(c => c.PlaceID == i);
            if (cityPlace == null || GetBuildingComponent(i) != null)
                continue;

            if (cityPlace.ExactBuilding == buildingType)
                return new CityCellId(i);

            // PlaceType values are offset by one from the Slot values they accept.
            if ((int)cityPlace.PlaceType + 1 == (int)bd.Slot)
                return new CityCellId(i);
        }

        return null;
    }

    private void OnDestroy()
    {
        Game.Internal.City = null;
        // Terminating the lifetime ends the camera registration, event and sound subscriptions
        // made in Awake.
        _lifetime?.Terminate();
    }

    public CityBuilding CreateFakeBuilding(BuildingType buildingType, int level, PlaceComponent place)
    {
        return _buildingsManager.CreateFakeBuilding(buildingType, level, place);
    }

    public CityBuilding GetBuilding(int placeId)
    {
        return _buildingsManager.GetBuildingByPlaceId(placeId);
    }

    public BuildingComponent GetBuildingComponent(int placeId)
    {
        return _buildingsManager.GetBuildingComponent(placeId);
    }

    public PlaceComponent GetPlaceComponent(int placeId)
    {
        // First throws when no place has this id.
        return _places.First(place => place.PlaceID == placeId);
    }

    void LateUpdate()
    {
        // Runs after Update each frame, so tooltips follow camera moves made during that frame.
        _tooltipManager.UpdatePosition();
    }

    [ContextMenu("Test Hammer Animation")]
    public void RunHammerAnimation()
    {
        // Editor test only: probes place ids 0 to 99 and starts the build animation on each
        // existing building.
        for (int i = 0; i < 100; i++)
        {
            var b = _buildingsManager.GetBuildingByPlaceId(i);
            if (b != null)
                b.StartBuildAnimation();
        }
    }

    [SerializeField] private AudioItemProp _buildingStarted;
    [SerializeField] private AudioItemProp _buildingDestroyed;
    [SerializeField] private BuildingPreviewCamera _renderCamera;

    private LifetimeDefinition _lifetime;

    private Vector3 _lastViewposrPosition;
    private float _lastViewportSize;

    private CityRootBuildingsManager _buildingsManager;
    private CityBuildingTooltipManager _tooltipManager;

    private PlaceComponent[] _places;
    private Transform _poolContainer;
}
