using System;

namespace BelneVo.Flibustiers.Client.Api.Lifetimes
{
    public static class Lifetimes
    {
        /// <summary>A definition nested in <paramref name="parent"/>: it ends when the parent ends, or sooner.</summary>
        public static LifetimeDefinition Define(Lifetime parent, string id = null)
        {
            var definition = new LifetimeDefinition(id);
            Nest(parent, definition);
            return definition;
        }

        /// <summary>A definition that ends as soon as any of <paramref name="lifetimes"/> ends.</summary>
        public static LifetimeDefinition CreateIntersection(params Lifetime[] lifetimes)
        {
            var definition = new LifetimeDefinition();
            foreach (var lifetime in lifetimes)
                Nest(lifetime, definition);
            return definition;
        }

        private static void Nest(Lifetime parent, LifetimeDefinition child)
        {
            Action terminate = child.Terminate;
            parent.AddAction(terminate);
            child.Lifetime.AddAction(() => parent.RemoveAction(terminate));
        }
    }
}
