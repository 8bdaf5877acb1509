/*
 * Root of an action tree bound to a lifetime; Add exposes the protected AddNested so outside code
 * can attach top-level nodes.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;

namespace Map.Actions
{
    public class ActionManager : ActionNode
    {
        public ActionManager(Lifetime lifetime) : base(lifetime)
        {
        }

        public void Add(ActionNode node)
        {
            AddNested(node);
        }
    }
}
