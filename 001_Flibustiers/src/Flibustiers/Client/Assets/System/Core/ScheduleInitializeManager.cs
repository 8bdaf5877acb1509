/*
 * Runs queued client managers' initialization one at a time, then reports the client as
 * initialized to the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ScheduleInitializeManager : AClientManager
    {
        #region fields
        private readonly Queue<AClientManager> _scheduleQueue = new Queue<AClientManager>();


        private bool _inited = false;
        #endregion

        public ScheduleInitializeManager(Lifetime lifetime)
        {
            this.lifetime = lifetime;
        }

        public void AddToInitializeQueue(AClientManager manager)
        {
            _scheduleQueue.Enqueue(manager);
        }

        private IEnumerator RunScheduleInitialise()
        {

            // Count is checked on each pass, so managers enqueued while another is initializing
            // still run before ClientInitialized is sent.
            while (_scheduleQueue.Count != 0)
            {
                var manager = _scheduleQueue.Dequeue();
                // FinalizeInit runs only after this manager's Initialize coroutine has completed,
                // and the next manager does not start before that.
                yield return Game.CoroutineProvider.StartCoroutine(manager.Initialize());
                manager.FinalizeInit();
            }
            _inited = true;
        }

        public override IEnumerator Initialize()
        {
            yield return Game.CoroutineProvider.StartCoroutine(RunScheduleInitialise());
            Game.Rpc.ClientInitialized(Void.Instance);
        }
    }
}
