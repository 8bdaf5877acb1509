/*
 * Runs the tutorial flows for one client session. The constructor subscribes to campaign manager
 * initialisation and to act changes. Both paths start the campaign tutorial only once the city
 * viewport camera exists, and initialisation may also show the comic intro once per device.
 * Progress lives in a TutorialProgress object set through SetState and sent to the server on every
 * update. Finishing the campaign tutorial sets progress to 100, asks the server to move the player
 * to a random kingdom and fires the finish signal; quest and mini tutorials live in their own
 * managers, created on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Analytics;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;
using Game = Flibustiers.Client.Assets.System.Core.Game;

namespace Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class TutorialManager : Flibustiers.Client.Assets.System.Core.AClientManager
    {
        public TutorialManager(Lifetime lifetime) {
            // cya is this manager's lifetime, and the signals and subscriptions below are bound to
            // it.
            cya = lifetime;
            _onTutorialFinished = new Utils.Signal(cya);
            _onTutorialStart = new Utils.Signal(cya);
            // Reading the property creates the mini tutorial manager on cya before Init is called.
            MiniTutorialManager.Init();
            // FirstInit runs once the campaign manager reports it is initialised; each act change
            // retries starting the campaign tutorial.
            Game.State.CampaignManager.SubscribeOnManagerInitedAction(lifetime, FirstInit);
            Game.State.CampaignManager.SubscribeOnActChanged(cya, OnCampaignActChanged);
        }
        
        public TutorialCityController TutorialCityController
        {
            get {
                // Created on first access. FirstInit and StartTutorial also set these helpers
                // directly.
                _cityController = _cityController ?? TutorialCityController.GetInstance();
                return _cityController;
            }
        }
        public TutorialUtils TutorialUtils
        {
            get
            {
                _tutorialUtils = _tutorialUtils ?? new TutorialUtils();
                return _tutorialUtils;
            }
        }
        public TutorialPopupsManager PopupManager
        {
            get {
                if (_popupManager == null) {
                    _popupManager = new TutorialPopupsManager();
                }
                return _popupManager;
            }
        }
        public CampaignTutorialStep CurrentTutorialStep
        {
            get {
                if (_campaignTutor == null) {
                    return null;
                }
                // Null until a campaign tutorial starts, and null again after it finishes or after
                // Clear.
                return _campaignTutor.CurrentStep;
            }
        }
        
        public MiniTutorialManager MiniTutorialManager
        {
            get
            {
                _miniTutorialManager = _miniTutorialManager ?? new MiniTutorialManager(cya);
                return _miniTutorialManager;
            }
        }

        public MiniTutorialKind ActiveMiniTutorial
        {
            get { return MiniTutorialManager.ActiveMiniTutorial; }
        }
        public bool QuestTutorialInProgress
        {
            get {
                if (_questTutor == null) {
                    return false;
                }
                return _questTutor.CurrentStep != null;
            }
        }
        public bool TutorialInProgress
        {
            get
            {
                // Also true once the comic intro has been created, and Clear does not reset that
                // field.
                return Game.State.CampaignManager.IsTutorialEnabled() || _tutorialComixIntroController != null;
            }
        }
        public TutorialProgress TutorialProgress
        {
            get { return _tutorialProgress; }
        }
        
        public Action OnUIControllerClosedAction;

        private void FirstInit()
        {
            // This wait and the campaign start below run side by side: TryStartCampaignTutorial is
            // called right away and does its own waiting for the city.
            Game.CoroutineProvider.StartCoroutine(WaitInitCityAndStart(() => {
                 _cityController = TutorialCityController.GetInstance();
                 _popupManager = _popupManager ?? new TutorialPopupsManager();
                 _tutorialUtils = _tutorialUtils ?? new TutorialUtils();
                
                 // The lifetime may have ended while waiting for the city; in that case the intro
                 // is skipped.
                 if (!cya.IsTerminated && Game.State.CampaignManager.IsAfterPartyTutorialEnabled()) {
                     TryShowComixIntro();
                 }
             }
         ));

            TryStartCampaignTutorial();
        }
        
        private void OnCampaignActChanged(CampaignActState act)
        {
            TryStartCampaignTutorial();
        }
        
        private void TryStartCampaignTutorial()
        {
            // The null check keeps act changes from starting a second campaign tutorial while one
            // is already running.
            if (_campaignTutor == null && Game.State.CampaignManager.IsTutorialEnabled()) {
                Game.CoroutineProvider.StartCoroutine(WaitInitCityAndStart(StartTutorial));
            } else if (_campaignTutor == null && Game.State.ShouldMigrateToKingdom) {
                // Progress 100 means the tutorial is done. If it is not, the tutorial is finished
                // now, which also requests the kingdom move. If it is, the kingdom migration list
                // opens once the city is ready.
                if (TutorialProgress.Progress != 100) {
                    FinishGameTutorial();
                    return;
                }
                Game.CoroutineProvider.StartCoroutine(WaitInitCityAndStart(() => {
                    Game.UI.GetTopWindow<KingdomsListWindow>(WindowId.KingdomMigrationList).Open();
                    }));
            }
        }
        
        private IEnumerator WaitInitCityAndStart(Action action)
        {
            // Checked once a frame until the root, the viewport and the camera all exist; the
            // action then runs in that same frame.
            while (Game.CityRoot == null ||  Game.CityRoot.Viewport == null || Game.CityRoot.Viewport.Camera == null) {
                yield return null;
            }
            action();
        }
        
        private void StartTutorial()
        {
            InitTouchCamera();
            _cityController = TutorialCityController.GetInstance();
            // A fresh popup manager and utils replace any made earlier, so each campaign start
            // works with new instances.
            _popupManager = new TutorialPopupsManager();
            _tutorialUtils = new TutorialUtils();

            _campaignTutor = new CampaignTutorialManager(cya);
            _campaignTutor.InitCampaignTutorial();
            // When the campaign tutorial finishes, FinishGameTutorial runs, with the subscription
            // bound to cya.
            _campaignTutor.SubscribeOnTutorialFinish(cya, FinishGameTutorial);
            _onTutorialStart.Fire();
        }

        private void InitTouchCamera()
        {
            // Only the WebGL HUD kind changes the touch camera: its input is turned off and its X
            // bounds are set to -100 and 100.
            if (Game.DebugHudKind != HudKind.WebGl) {
                return;
            }
            var touchCamera= Game.CityRoot.Viewport.TouchCamera;
            if (touchCamera == null) {
                return;
            }
            touchCamera.IsEnableInput = false;
            
            touchCamera.BoundaryMax = touchCamera.BoundaryMax.SetX(100);
            touchCamera.BoundaryMin = touchCamera.BoundaryMin.SetX(-100);
        }
        
        public void SetState(TutorialProgress progress)
        {
            _tutorialProgress = progress;
        }
        
        public void UpdateTutorialProgress(int stepId)
        {
            // Mutates the object given to SetState and sends that same object to the server, so
            // SetState must have run first.
            _tutorialProgress.Progress = stepId;
            Game.Rpc.SetTutorialProgress(_tutorialProgress);
        }
        
        public void StartQuestTutorial(QuestDescriptor questDescriptor)
        {
            // Quest tutorials never start while the main tutorial or the comic intro is active.
            // One QuestTutorialManager is reused for every later quest.
            if (TutorialInProgress) {
                return;
            }

            if (questDescriptor == null) {
                return;
            }

            if (_questTutor == null) {
                _questTutor = new QuestTutorialManager(cya);
            }

            _questTutor.RunQuestTutorial(questDescriptor);
        }
        
        
        public Action StartCampaignQuestTutorial(CampaignQuestState quest)
        {
            QuestDescriptor questDescr = null;
            // The descriptor is looked up by trigger building, or else by trigger research. The
            // first matching quest is used; if none matches, it stays null.
            if (quest.Descriptor.Building != null) {
                questDescr = Game.Data.GetAllQuests().Find(q => quest.Descriptor.Building.Equals(q.TriggerBuilding));
            } else if (quest.Descriptor.Research != null) {
                questDescr = Game.Data.GetAllQuests().Find(q => quest.Descriptor.Research.Equals(q.TriggerTech));
            }
            if (quest == null) {
                return null;
            }

            
            // Nothing starts here: the caller gets an action that starts the quest tutorial later,
            // and with a null descriptor that action does nothing.
            return () => StartQuestTutorial(questDescr);
        }
        
        private void FinishGameTutorial()
        {
            // Progress 100 is the value TryStartCampaignTutorial and SkipGameTutorial treat as
            // finished.
            UpdateTutorialProgress(100);
            // Clearing the campaign manager lets TryStartCampaignTutorial run again on a later act
            // change.
            _campaignTutor = null;
            Game.Manager.PreloaderFadeIn();
            Game.Rpc.MoveToRandomKingdomAfterTutorial(BelneVo.Flibustiers.Common.Api.Void.Instance)
                .Then((BoolAck res) => {
                if (res.Result) {
                    // The game restarts only when the server reports a successful move.
                    Game.Root.RestartGame();
                }
            });
            // Fires right away, without waiting for the server reply above.
            _onTutorialFinished.Fire();
        }
        
        public void SkipGameTutorial()
        {
            // Only logs the skip event, and a tutorial already at progress 100 logs nothing.
            if (_tutorialProgress.Progress == 100) {
                return;
            }
            AnalyticsContext.LogEvent("E_TutorialSkip", null);
        }

        public void SendAnalitics(int tutorialStepId)
        {
            // Outside the tutorial, the step id is neither saved nor logged.
            if (!TutorialInProgress) {
                return;
            }

            UpdateTutorialProgress(tutorialStepId);
            AnalyticsContext.LogTutorialProgressEvent(tutorialStepId);
        }

        public void ListernOnTutorialFinished(Lifetime lifetime, Action action)
        {
            _onTutorialFinished.Subscribe(lifetime, action);
        }
        
        public void ListernOnTutorialStart(Lifetime lifetime, Action action)
        {
            _onTutorialStart.Subscribe(lifetime, action);
        }
        
        
        private void TryShowComixIntro()
        {
            // The flag defaults to 1, so the intro shows on the first run; the stored 0 then keeps
            // it from showing again.
            var showComixIntroFlag = PlayerPrefs.GetInt("ShowComixIntro", 1);

            if (showComixIntroFlag == 1)
            {
                _tutorialComixIntroController = TutorialComixIntroController.Init();
                
                PlayerPrefs.SetInt("ShowComixIntro", 0);
                PlayerPrefs.Save();
            }
        }
        
        public bool IsFirstSessionAfterTutor()
        {
            // Returns the value read before clearing it. During the tutorial the flag stays at 1,
            // so the first call after the tutorial returns true and later calls return false.
            var isFirstSession = PlayerPrefs.GetInt("IsFirstSessionAfterTutor", 1).ToBool();

            if (isFirstSession && !TutorialInProgress)
            {
                PlayerPrefs.SetInt("IsFirstSessionAfterTutor", 0);
                PlayerPrefs.Save();
            }
            return isFirstSession;
        }

        public void Clear()
        {
            // The popup manager, city controller, progress and comic intro controller are kept.
            _tutorialUtils = null;
            _questTutor = null;
            _campaignTutor = null;
            _miniTutorialManager = null;
        }

        private TutorialCityController _cityController;
        
        private TutorialUtils _tutorialUtils;
        
        private TutorialPopupsManager _popupManager;
        private TutorialComixIntroController _tutorialComixIntroController;
        /// <summary>
        /// Set by StartTutorial and cleared by FinishGameTutorial and by Clear.
        /// </summary>
        private CampaignTutorialManager _campaignTutor;
        private QuestTutorialManager _questTutor;
        private MiniTutorialManager _miniTutorialManager;
        
        private TutorialProgress _tutorialProgress;
        private Utils.Signal _onTutorialFinished;
        private Utils.Signal _onTutorialStart;

        private bool _useTutorialShadow = true;
    }
}
