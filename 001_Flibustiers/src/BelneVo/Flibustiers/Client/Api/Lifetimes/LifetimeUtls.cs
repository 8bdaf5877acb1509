using System.Collections.Generic;

namespace BelneVo.Flibustiers.Client.Api.Lifetimes
{
    public static class LifetimeUtls
    {
        /// <summary>Adds <paramref name="item"/> to <paramref name="collection"/> for as long as <paramref name="lifetime"/> lives.</summary>
        public static void Add<T>(this ICollection<T> collection, Lifetime lifetime, T item)
        {
            collection.Add(item);
            lifetime.AddAction(() => collection.Remove(item));
        }
    }
}
