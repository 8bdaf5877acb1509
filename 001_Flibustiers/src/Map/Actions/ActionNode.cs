/*
 * Builds a tree of actions that run in order: each node keeps an ordered list of children and
 * starts them only after its own Success has marked it completed. A child is started by calling
 * its Process; on true it succeeds, which starts its own children, and on false it fails and stops
 * its later siblings. Children report back through success and fail signals that make the parent
 * resume its walk. A terminate signal makes the parent terminate too, so termination climbs to the
 * root. All child subscriptions use this node's own lifetime, defined inside the one passed to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;

namespace Map.Actions
{
    public class ActionNode
    {
        private readonly Signal<ActionNode> _onTerminate;
        private readonly Signal<ActionNode> _onSuccess;
        private readonly Signal<ActionNode> _onFail;
        private readonly List<ActionNode> _nodes;
        private readonly LifetimeDefinition _lifetimeDefinition;
        private bool _completed;
        private bool _processed;
        private bool _isSuccess;
        
        public ActionNode(Lifetime lifetime)
        {
            _nodes = new List<ActionNode>();
            _lifetimeDefinition = Lifetimes.Define(lifetime);
            _onSuccess = new Signal<ActionNode>(_lifetimeDefinition.Lifetime);
            _onFail = new Signal<ActionNode>(_lifetimeDefinition.Lifetime);
            _onTerminate = new Signal<ActionNode>(_lifetimeDefinition.Lifetime);
        }

        public bool IsSuccess
        {
            get { return _isSuccess; }
        }

        public bool IsComplete
        {
            // Recursive: with no children TrueForAll is true and the result is just _completed,
            // while one incomplete descendant anywhere makes the whole branch incomplete.
            get { return _completed && _nodes.TrueForAll(node => node.IsComplete);}
        }

        public void Subscribe(Lifetime lifetime, Action<ActionNode> onSuccess = null, Action<ActionNode> onFail = null)
        {
            if (onSuccess != null)
            {
                _onSuccess.Subscribe(lifetime, onSuccess);
            }
            if (onFail != null)
            {
                _onFail.Subscribe(lifetime, onFail);
            }
        }

        protected Lifetime Lifetime
        {
            get {
                return _lifetimeDefinition.Lifetime;    
            }
        }
        
        protected virtual bool Process()
        {
            return true;
        }

        protected void AddNested(ActionNode node)
        {
            // Children can still be added while this node or any of its children is unfinished;
            // once the whole branch is complete the call throws.
            if (IsComplete)
            {
                throw new ArgumentException();
            }
                
            _nodes.Add(node);
            node.Subscribe(Lifetime, NodeSuccessHandler, NodeFailHandler);
            node.SubscribeOnTerminate(Lifetime, NodeTerminateHandler);
        }
        
        protected void Success()
        {
            _completed = true;
            _isSuccess = true;
            ProcessNodes();
            _onSuccess.Fire(this);
        }

        /// <summary>
        /// Clears _completed so that ProcessNodes does not walk the children of a failed node.
        /// </summary>
        protected void Fail()
        {
            _isSuccess = false;
            _completed = false;
            ProcessNodes();
            _onFail.Fire(this);
        }

        protected void Terminate()
        {
            // Fired before ending the lifetime the signals were created on; each parent's handler
            // calls its own Terminate, so one termination climbs to the root.
            _onTerminate.Fire(this);
            _lifetimeDefinition.Terminate();
        }
        
        private void NodeSuccessHandler(ActionNode node)
        {
            ProcessNodes();
        }

        private void NodeFailHandler(ActionNode node)
        {
            ProcessNodes();
        }

        private void NodeTerminateHandler(ActionNode node)
        {
            Terminate();
        }

        private void SubscribeOnTerminate(Lifetime lifetime, Action<ActionNode> onTerminate)
        {
            _onTerminate.Subscribe(lifetime, onTerminate);
        }
        
        /// <summary>
        /// Walks children in order, skips children already complete, and stops at the first
        /// incomplete child already processed, the first incomplete success, or the first failure.
        /// Each child runs Process at most once because
        /// of the _processed flag.
        /// </summary>
        private void ProcessNodes()
        {
            if (_completed)
            {
                foreach (ActionNode node in EnumerablePool.Enumerator<ActionNode>(_nodes))
                {
                    if (node._processed)
                    {
                        if (node.IsComplete)
                        {
                            continue;
                        }
                        // A started child that is still unfinished blocks everything after it; a
                        // failed child stays here for good because Fail left it incomplete.
                        break;
                    }
                    
                    // Set before Process runs, because Success below fires signals that re-enter
                    // this parent's ProcessNodes while this loop is still running; the re-entrant
                    // walk then sees the flag and does not start this child again.
                    node._processed = true;
                    
                    if (node.Process())
                    {
                        node.Success();
                        if (node.IsComplete == false)
                        {
                            break;
                        }
                    }
                    else
                    {
                        node.Fail();
                        break;
                    }
                }
            }
        }
    }
}
