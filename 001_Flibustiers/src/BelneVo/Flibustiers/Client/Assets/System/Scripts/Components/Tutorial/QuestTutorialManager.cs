/*
 * Runs at most one quest tutorial step at a time. RunQuestTutorial ignores a null descriptor and
 * force-finishes any running step. It builds a research, build or train step from the quest's
 * trigger, subscribes to that step's finish to clear the reference, and then starts it.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class QuestTutorialManager
    {
        /// <summary>
        /// Shared by every step created here; their subscriptions are tied to it.
        /// </summary>
        private Lifetime _lifetime;
        private TutorialStep _currentStep;

        
        public TutorialStep CurrentStep => _currentStep;


        public QuestTutorialManager(Lifetime lifetime)
        {
            _lifetime = lifetime;
        }

        public void RunQuestTutorial(QuestDescriptor questDescriptor)
        {
            if (questDescriptor == null)
            {
                return;
            }

            // The previous step is force-finished before a new one is created, so only one step
            // stays active.
            if (_currentStep != null)
            {
                _currentStep.ForceFinish();
                _currentStep = null;
            }
            
            // A trigger not listed here runs no tutorial step.
            switch (questDescriptor.TriggerAction)
            {
                case QuestTrigger.Tech:
                    _currentStep = new QuestResearch(questDescriptor.TriggerTech, _lifetime);
                    break;
                case QuestTrigger.Build:
                    _currentStep = new QuestBuild(questDescriptor.TriggerBuilding, _lifetime);
                    break;
                case QuestTrigger.BuyCombatUnit:
                    _currentStep = new QuestTrain(questDescriptor.TriggerUnitId, _lifetime);
                    break;
                default:
                    return;
            }
            // The finish handler is subscribed before Start, so a step that finishes during Start
            // still clears the current step.
            _currentStep.SubscribeOnFinish(_lifetime, OnQuestFinished);
            _currentStep.Start();
        }

        private void OnQuestFinished()
        {
            _currentStep = null;
        }
    }
}
