/*
 * Sits at the root of the game UI. On Awake it registers itself as Game.Internal.UI and as the
 * connection manager's active watcher, and it clears the UI reference again on destroy. It holds
 * the inspector-set canvas, camera, colour tables, image maps and managers. Its lookup methods
 * turn rarities, building types and map cells into colours, info tabs and popups, and they pass
 * window and popup work on to UIManager. As the connection watcher, it restarts the game when the
 * connection is lost or fails, or flags a restart for after the pause while the game is paused.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityTools.Threading;
using ConnectionManager = Flibustiers.Client.System.Scripts.RPC.ConnectionManager;

public class UIRoot : MonoBehaviour, ConnectionManager.IWatcher
{
    [Header("Misc")]
    public Canvas Canvas = null;

    public Camera Camera = null;

    public LayoutElement WindowDecorLevator = null;

    [Header("RarityColors")]
    public Color32 RaritySimple;

    public Color32 RarityUsual;
    public Color32 RarityUnusual;
    public Color32 RarityRare;
    public Color32 RarityEpic;
    public Color32 RarityLegendary;

    [Header("ChatColors")]
    public Color32 ChatNameMy;

    public Color32 ChatNameOthers;

    [Header("Managers")]
    public UIManager Manager = null;

    public PopupWindows Popups = null;
    public TopWindowsAnim TopWindows = null;

    public TreeConfig TreeConfig { get; private set; }

    [Header("Alliance Banner")]
    public Color[] bannerColors;

    [Header("Image maps")]
    public EnumToImageMap BoostKindImages;

    public CvCEnumToImageMap CvCTaskKindImages;

    [Header("Loading")]
    public GameObject LoadingPanel;
    
    [SerializeField] private GameObject _fpsCounterPrefab;
    /// <summary>
    /// Static so that the debug FPS counter outlives any single UIRoot. With DontDestroyOnLoad it
    /// survives scene loads, and the null check in Awake stops later UIRoot instances from creating
    /// a second one.
    /// </summary>
    private static GameObject _fpsCounter;

    private void Awake()
    {
        Game.Internal.UI = this;
        Game.ConnectionManager.ActiveWatcher = this;
        Popups.gameObject.SetActive(false);
        
        // TreeConfig must be on the same GameObject, otherwise the property stays null.
        TreeConfig = GetComponent<TreeConfig>();

        if (Game.IsDebug && _fpsCounter == null && _fpsCounterPrefab != null)
        {
            if (_fpsCounter == null)
            {
                _fpsCounter = Instantiate(_fpsCounterPrefab);
                DontDestroyOnLoad(_fpsCounter);
            }
        }
    }

    private void Start()
    {
        // Runs the schedule manager's initialization as a coroutine owned by this component, so it
        // spreads over frames and stops if this object is destroyed or deactivated.
        StartCoroutine(Game.State.ScheduleInitializeManager.Initialize());
    }
    
    private void OnDestroy()
    {
        Game.Internal.UI = null;
    }

    /// <summary>
    /// Canvases are rebuilt at once when the application regains focus. Losing focus does nothing.
    /// </summary>
    public void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            Canvas.ForceUpdateCanvases();
        }
    }

    /// <summary>
    /// None maps to fully transparent black. Any value outside the listed kinds throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public Color32 GetRarityColor(ItemRarityKind rarity)
    {
        switch (rarity)
        {
            case ItemRarityKind.None: return new Color32(0, 0, 0, 0);
            case ItemRarityKind.Simple: return RaritySimple;
            case ItemRarityKind.Usual: return RarityUsual;
            case ItemRarityKind.Unusual: return RarityUnusual;
            case ItemRarityKind.Rare: return RarityRare;
            case ItemRarityKind.Epic: return RarityEpic;
            case ItemRarityKind.Legendary: return RarityLegendary;
            default:
                throw new ArgumentOutOfRangeException("rarity", rarity, "Argument rarity has incorrect value: " + rarity);
        }
    }

    /// <summary>
    /// Resolves the first tab (index 0) of the window that belongs to a building type. Traps and
    /// the four resource buildings share a window: the plain general-information window while a
    /// tutorial runs, and the resource variant otherwise. Any type not listed falls back to the
    /// general-information window.
    /// </summary>
    public GeneralInfoTab GetBuildingTab(BuildingType buildingType)
    {
        switch (buildingType)
        {
            case BuildingType.Barracks:
                return Game.UI.GetTab<GeneralInfoTab>(WindowId.BarracksWide, 0);
            case BuildingType.Academy:
                return Game.UI.GetTab<GeneralInfoTab>(WindowId.Academy, 0);
            case BuildingType.Hospital:
                return Game.UI.GetTab<GeneralInfoTab>(WindowId.Hospital, 0);
            case BuildingType.Citadel:
                return Game.UI.GetTab<GeneralInfoTab>(WindowId.Citadel, 0);
            case BuildingType.Forge:
                return Game.UI.GetTab<GeneralInfoTab>(WindowId.Forge, 0);
            case BuildingType.Workshop:
                return Game.UI.GetTab<GeneralInfoTab>(WindowId.Workshop, 0);
            case BuildingType.WatchTower:
                return Game.UI.GetTab<GeneralInfoTab>(WindowId.Watchtower, 0);
            case BuildingType.Market:
                return Game.UI.GetTab<GeneralInfoTab>(WindowId.Market, 0);
            case BuildingType.Staff:
                return Game.UI.GetTab<GeneralInfoTab>(WindowId.Staff, 0);
            case BuildingType.Menagerie:
                return Game.UI.GetTab<GeneralInfoTab>(WindowId.Menagerie, 0);
            case BuildingType.Garrison:
                return Game.UI.GetTab<GeneralInfoTab>(WindowId.Garrison, 0);
            case BuildingType.ShrineOfWar:
                return Game.UI.GetTab<GeneralInfoTab>(WindowId.ShrineOfWar, 0);
            case BuildingType.HeroHouse:
                return Game.UI.GetTab<GeneralInfoTab>(WindowId.HeroHouseWide, 0);
            case BuildingType.Trap:
            case BuildingType.ResourceQuarry:
            case BuildingType.ResourceLumberMill:
            case BuildingType.ResourceStoneMason:
            case BuildingType.ResourceFlaxField:
                if (Game.TutorialManager.TutorialInProgress)
                {
                    return Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation, 0);
                }
                else
                {
                    return Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralResourceInformation, 0);
                }
        }

        return Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation, 0);
    }

    /// <summary>
    /// Unlike GetBuildingTab, only traps and resource buildings are special-cased here, and every
    /// other type resolves to the general-information tab. For example, Forge gives the Forge
    /// window tab in GetBuildingTab but GeneralInformation here.
    /// </summary>
    public GeneralInfoTab GetTabForConstruction(BuildingType buildingType)
    {
        switch (buildingType)
        {
            case BuildingType.Trap:
            case BuildingType.ResourceQuarry:
            case BuildingType.ResourceLumberMill:
            case BuildingType.ResourceStoneMason:
            case BuildingType.ResourceFlaxField:
                if (Game.TutorialManager.TutorialInProgress)
                {
                    return Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation, 0);
                }
                else
                {
                    return Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralResourceInformation, 0);
                }
        }

        return Game.UI.GetTab<GeneralInfoTab>(WindowId.GeneralInformation, 0);
    }

    /// <summary>
    /// Chooses the popup for a kingdom map cell. A missing cell, or a cell without data, opens the
    /// empty-cell popup. Most popups get the location as init data, but the alliance hall popup
    /// gets the hall id instead. An object type not covered by the switch opens no popup.
    /// </summary>
    public void OpenMapObject(KingdomLocation location)
    {
        Map.Objects.MapCell cell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get(location);

        if (cell == null || cell.Data == null)
        {
            OpenPopup(PopupId.EmptyCellPopUp, location);
            return;
        }

        switch (cell.ObjectType)
        {
            case KingdomCellObjectType.Home:
                OpenPopup(PopupId.MonsterPopUp, location);
                break;
            case KingdomCellObjectType.EmptyKingdomCell:
                OpenPopup(PopupId.EmptyCellPopUp, location);
                break;
            case KingdomCellObjectType.Monster:
                // Monster kind 0 opens the grey monster popup, and any other kind opens the red
                // one.
                OpenPopup(cell.Data.MonsterKindId == 0 ? PopupId.MonsterGreyPopUp : PopupId.MonsterRedPopUp, location);
                break;
            case KingdomCellObjectType.GhostCity:
                OpenPopup(PopupId.GhostCityPopUp, location);
                break;
            case KingdomCellObjectType.UserCity:
                OpenPopup(PopupId.UserCityPopUp, location);
                break;
            case KingdomCellObjectType.AllianceHall:
                OpenPopup(PopupId.AllianceHallPopUp, cell.Data.AllianceHallId);
                break;
            case KingdomCellObjectType.NPCOrcs:
                OpenPopup(PopupId.NpcOrcsPopup, location);
                break;
            case KingdomCellObjectType.NPCVillage:
                OpenPopup(PopupId.NpcVillagePopup, location);
                break;
            case KingdomCellObjectType.PassiveRuins:
                OpenPopup(PopupId.RuinsPopUp, location);
                break;
            case KingdomCellObjectType.NpcCitadel:
                OpenPopup(PopupId.NpcCitadelPopup, location);
                break;
        }

    }

    public T GetTopWindow<T>(WindowId windowId) where T:TopWindow
    {
        return Manager.GetTopWindow<T>(windowId);
    }

    public T GetTab<T>(WindowId windowId, int index = 0) where T : ATab
    {
        // This is a direct cast, so a tab of another type throws InvalidCastException, while a
        // null tab comes back as null.
        return (T)Manager.GetTab(windowId, index);
    }

    public ATab GetTab(WindowId windowId, int index = 0)
    {
        return Manager.GetTab(windowId, index);
    }

    public ATab GetTab(WindowId windowId, Type tabType)
    {
        return Manager.GetTab(windowId, tabType);
    }
    
    public void OpenPopup(PopupId popupId, object initData = null)
    {
        Manager.OpenPopup(popupId, initData);
    }

    #region ConnectionManager.IWatcher implement
    
    void ConnectionManager.IWatcher.SetStatus(string status)
    {
    }

    void ConnectionManager.IWatcher.ConnectionFinded(bool needReconnect)
    {
    }

    void ConnectionManager.IWatcher.LoginFailed(LoginResponse response)
    {
    }

    void ConnectionManager.IWatcher.Redirect()
    {
    }

    void ConnectionManager.IWatcher.SetProgres(float progress)
    {
    }

    void ConnectionManager.IWatcher.ConnectionDone()
    {
    }

    /// <summary>
    /// While the game is paused, the restart is only flagged in Game.ShouldRestartGameAfterPause.
    /// </summary>
    void ConnectionManager.IWatcher.ConnectionLost()
    {
        if (Game.OnPause == false)
        {
            Game.Root.RestartGame();
        }
        else
        {
            Game.ShouldRestartGameAfterPause = true;
        }
    }

    public UnityTask<bool> LicenseAgreementUpdate(LicenseAgreementVersion license)
    {
        return null;
    }

    /// <summary>
    /// Only the first failure reason is kept, because once LastError is no longer Empty, later
    /// failures are ignored entirely. While paused, the reason is not stored and only the
    /// deferred-restart flag is set, so a later failure can still record its reason.
    /// </summary>
    void ConnectionManager.IWatcher.ConnectionFail(ErrorMessageId reason)
    {
        if (Game.Root.LastError != ErrorMessageId.Empty)
            return;

        if (Game.OnPause == false)
        {
            Game.Root.LastError = reason;
            Game.Root.RestartGame();
        }
        else
        {
            Game.ShouldRestartGameAfterPause = true;
        }
    }

    void ConnectionManager.IWatcher.SetPingPongTime(int seconds)
    {
    }

    #endregion
}
