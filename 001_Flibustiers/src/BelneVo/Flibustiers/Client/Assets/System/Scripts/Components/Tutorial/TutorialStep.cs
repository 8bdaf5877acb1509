/*
 * Base class for one tutorial step. Each step owns a lifetime definition built from the lifetime
 * it is given; Finish and ForceFinish both end it through Dispose. Only Finish marks the step
 * complete and fires the finish signal. Subclasses react to OnTutorialAction and OnUIAction, reach
 * the shared tutorial helpers through the protected accessors, and can poll a condition with
 * WaitForTrueThenAction.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial;
using UnityEngine;
using Game = Flibustiers.Client.Assets.System.Core.Game;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public abstract class TutorialStep : IDisposable
    {
        protected UnityEngine.Coroutine _coroutine;
        private readonly LifetimeDefinition _lifetimeDefinition;
        private readonly Utils.Signal _onFinish;
        
        public TutorialStep(Lifetime lifetime)
        {
            // Lifetime exposes this definition, and Dispose terminates only this definition, not
            // the lifetime passed in.
            _lifetimeDefinition = Lifetimes.Define(lifetime);
            // The finish signal is bound to the constructor's lifetime, not the step's own, so
            // Finish can still fire it after Dispose has ended the step lifetime.
            _onFinish = new Utils.Signal(lifetime);
        }

        protected Lifetime Lifetime
        {
            get { return _lifetimeDefinition.Lifetime; }
        }
        public virtual bool IsComplete { get; private set; }
        
        public virtual bool InProgress { get; private set; }

        protected TutorialArrow arrow {
            get { return TutorialArrow.GetInstance(); }
        }
        
        protected TutorialCityController city {
            get { return Game.TutorialManager.TutorialCityController; }
        }
        
        protected TutorialPopupsManager popup {
            get { return Game.TutorialManager.PopupManager; }
        }

        protected TutorialLockImage lockImage
        {
            get { return TutorialLockImage.GetInstance(); }
        }
        
        protected TutorialUtils utils {
            get { return Game.TutorialManager.TutorialUtils; }
        }
        
        public void SubscribeOnFinish(Lifetime lifetime, Action action)
        {
            _onFinish.Subscribe(lifetime, action);
        }
        
        public virtual void OnTutorialAction(object obj)
        {
        }
        
        public virtual void OnUIAction(UIActionKind kind, object obj)
        {
        }

        public virtual void Start()
        {
        }
        
        public virtual void Finish()
        {
            // The step is marked complete and its lifetime ended before the signal fires, so
            // subscribers already see IsComplete as true.
            IsComplete = true;
            Dispose();
            _onFinish.Fire();
        }

        public virtual void ForceFinish()
        {
            // Ends the step without setting IsComplete and without firing the finish signal.
            Dispose();
        }
        
        public void Dispose()
        {
            _lifetimeDefinition.Terminate();
            _lifetimeDefinition.Dispose();
        }

        protected void ShowProgressPopup()
        {
            var dict = new global::System.Collections.Generic.Dictionary<TutorialPopupAction, Action>()
            {
                {TutorialPopupAction.Continue, () => {
                        // Continue closes the popup and then completes the step through Finish.
                        popup.Hide();
                        Finish();
                    }}
            };
            popup.ShowBigLocale("TutorialAlreadyInProcess", dict);
        }
        
        protected void StopMyCoroutine()
        {
            if (_coroutine != null) {
                Game.CoroutineProvider.StopCoroutine(_coroutine);
            }
        }
        
        protected void WaitForTrueThenAction(DG.Tweening.Core.DOGetter<bool> action, Action callback)
        {
            // Any earlier wait is stopped first, so a new wait replaces the one started before it.
            // The condition is then checked every 0.2 seconds by TutorialUtils.WaitForTrue.
            StopMyCoroutine();
            _coroutine = Game.CoroutineProvider.StartCoroutine(utils.WaitForTrue(action, callback));
        }
    }
}
