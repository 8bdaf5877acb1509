/*
 * Keeps the watchtower quick-search filter and the map objects it matches, and moves the map view
 * through the first few of them on repeated clicks. Init fetches the stored filter from the
 * server, and fetches it again whenever the user moves. When the server reports the default
 * filter, a monster filter built from the unlocked level is saved back first. Each filter change
 * ends with a fetch of matching objects, which replaces the cached list and fires the update
 * signal. ShowNearestMonster shares the click counter with MoveToNextInvader, which picks the
 * object to show.
 */
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ClientWatchtowerNavigationManager : Flibustiers.Client.Assets.System.Core.AClientManager
{
    private WatchTowerRequest _fastFilterRequest;
    private List<WatchTowerObject> _fastFilterObjects;
    private Utils.Signal _onFilterUpdated;
    /// <summary>
    /// Counts clicks since the last refresh and is reset to 0 whenever the filter is fetched again.
    /// </summary>
    private int _invaderClickCount = 0;
    /// <summary>
    /// At most this many of the fetched objects are cycled through before a refresh.
    /// </summary>
    private int _maxClickCount = 3;
    public ClientWatchtowerNavigationManager(Lifetime lifetime)
    {
        cya = lifetime;
        _onFilterUpdated = new Utils.Signal(cya);
    }
    WatchTowerRequest DefaultRequest
    {
        get
        {
            var minLevel = 1;
            // The upper level bound comes from the monster research the hero has unlocked, as
            // counted by GetMonsterUnlockedLvl.
            var maxLevel = GetMonsterUnlockedLvl(); 
            return new WatchTowerRequest
            {
                GeneratorKind = (int)KingdomCellGeneratorType.EmptyGenerator,
                ObjectType = (int)KingdomCellObjectType.Monster,
                GeneratorIsMonsterHideout = false,
                PageNumber = 0,
                IsDescendingLevelOrder = true,
                Range = new ObjectLevelRange {
                    MinimalLevel = minLevel,
                    MaximalLevel = maxLevel,
                },
            }; 
        }
    }

    public WatchTowerRequest FastFilterRequest => _fastFilterRequest;
    public List<WatchTowerObject> FastFilterObjects => _fastFilterObjects;

    public override IEnumerator Initialize()
    {
        Init();
        yield return true;
    }

    void Init()
    {
        UpdateFastFilter();
        Game.State.MapManager.Context.User.SubscribeOnMove(cya, UpdateFastFilter);
    }

    public void ShowNearestMonster()
    {
        // Also fires while the list is still unset, before the first fetch completes.
        if(_fastFilterObjects == null || _fastFilterObjects.Count == 0)
        {
            Game.UI.OpenPopup(Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupId.OkDialogPopUp, new Flibustiers.Client.Assets.System.Scripts.Components.GUI.OkContent.Data()
            {
                Content = I2.Loc.ScriptLocalization.Get("QuickSearchNotFound_Desc"),
                Title = I2.Loc.ScriptLocalization.Get("QuickSearchNotFound_Title"),
            });
            return;
        }
        // Worked cycle with 5 objects: the limit is 3, so clicks show indices 0, 1 and 2, and the
        // fourth click finds 3 % 3 == 0, refreshes and starts again at 0. With 2 objects the cycle
        // is 0, 1.
        var maxFastclick = System.Math.Min(_maxClickCount, _fastFilterObjects.Count);
        if(_invaderClickCount % maxFastclick == 0)
        {
            // The refresh is asynchronous, so this click still moves using the current list; only
            // the counter resets at once.
            Game.State.WatchtowerNavigationManager.UpdateFastFilter();
            _invaderClickCount = 0;
        }
        MoveToNextInvader();
    }

    void MoveToNextInvader()
    {
        var maxFastclick = System.Math.Min(_maxClickCount, _fastFilterObjects.Count);
        var index = _invaderClickCount % maxFastclick;
        Game.State.MapManager.View.Load(_fastFilterObjects[index].Location);
        _invaderClickCount++;
    }

    public WatchTowerRequest SaveFastRequest(WatchTowerRequest request)
    {
        _fastFilterRequest = request;
        // Page, lower level bound and order are forced whatever the caller passed; the other
        // fields carry through unchanged.
        _fastFilterRequest.PageNumber = 0;
        _fastFilterRequest.Range.MinimalLevel = 1;
        _fastFilterRequest.IsDescendingLevelOrder = true;

        // The server stores the filter, and the object list is fetched again for it, which fires
        // the update signal when the reply arrives.
        Game.Rpc.SetWatchTowerFilter(_fastFilterRequest);
        UpdateFilterObjects();
        return _fastFilterRequest;
    }

    public void ListenOnFastFilterUpdated(Lifetime lifetime, System.Action action)
    {
        if(action != null)
            _onFilterUpdated.Subscribe(lifetime, action);
    }

    public void UpdateFastFilter()
    {
        _invaderClickCount = 0;
        Game.Rpc.GetWatchTowerFilter(Void.Instance)
            .Then(res =>
            {
                // On the default branch SaveFastRequest has already started an object fetch, and
                // the call below starts another one.
                _fastFilterRequest = res.IsDefaultFilter ? SaveFastRequest(DefaultRequest) : res;
                UpdateFilterObjects();
            });
    }

    public void UpdateFilterObjects()
    {
        GetTowerObjects(_fastFilterRequest).Then(wo =>
        {
            _fastFilterObjects = wo.Objects;
            _onFilterUpdated.Fire();
        });
    }

    public UnityTools.Threading.IUnityTask<WatchTowerObjects> GetTowerObjects(WatchTowerRequest request)
    {
        return Game.Rpc.GetWatchTowerObjects(request);
    }

    private int GetMonsterUnlockedLvl()
    {
        // Trace: if the hero holds the talents for steps 1 and 2 but not for step 3, the loop
        // stops with step 3, which is returned. With none held it returns 1.
        var step = 1;
        var researchId = Game.Data.GetResearchIdForMonsterUnlock(step);
        while (Game.State.HeroSkills.GetAllHeroTalents().FirstOrDefault(t => t.TalentId == researchId) != null)
            researchId = Game.Data.GetResearchIdForMonsterUnlock(++step);
        return step;
    }
}
