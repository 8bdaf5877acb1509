/*
 * Debug shortcuts that advance the player's campaign by sending repeated complete-current-act RPC
 * requests. CompleteCampaignTutorial reads the current act number and starts a coroutine on
 * Game.CoroutineProvider. The coroutine sends one request at a time, waits for each to finish and
 * pauses briefly before the next. It then marks the tutorial done and requests a move to a random
 * kingdom.
 */
namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    using UnityEngine;
    using Flibustiers.Client.Assets.System.Core;
    using BelneVo.Flibustiers.Common.Api;

    public static class DebugCheatManager
    {
        public static void CompleteCampaignTutorial()
        {
            // With no current act there is nothing to complete. A non-numeric ActId fails TryParse
            // and also does nothing, as does any act number of 9 or more.
            if (Game.State.CampaignManager.CurrentAct == null) return;
            int actId = -1;
            if (int.TryParse(Game.State.CampaignManager.CurrentAct.ActId.Id, out actId))
            {
                if (actId < 9)
                {
                    Game.CoroutineProvider.StartCoroutine(WaitAndComplete(9 - actId));
                }
            }
        }

        static global::System.Collections.IEnumerator WaitAndComplete(int id)
        {
            // The loop runs while id is zero or more, so it sends id + 1 requests. For example,
            // actId 7 gives id 2, and requests go out for 2, 1 and 0, which is three in all.
            while (id >= 0)
            {
                var task = Game.Rpc.Cheat_CompleteCurrentAct(Void.Instance);
                while (!task.Finished)
                {
                    yield return null;
                }
                yield return new WaitForSeconds(0.2f);
                id--;
            }
            Game.TutorialManager.UpdateTutorialProgress(100);
            Game.Rpc.MoveToRandomKingdomAfterTutorial(Void.Instance);
        }

        public static void CompleteCampaignAct()
        {
            if (Game.State.CampaignManager.IsCompleted)
            {
                Debug.Log("Campaign is already finished");
                return;
            }
            Debug.LogFormat("try finifh act = {0}", Game.State.CampaignManager.CurrentAct.ActId.Id);
            Game.Rpc.Cheat_CompleteCurrentAct(Void.Instance).Then(
                ack =>
                {
                    // Only failures are logged; a successful acknowledgement is ignored.
                    if (!ack.Result)
                    {
                        Debug.LogError(ack.ErrorMessageId);
                    }
                });
        }
    }
}
