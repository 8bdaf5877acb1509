/*
 * Treats a list of bundles as one unit for the bundle that needs them: retain, release and the
 * loaded check go to each listed bundle in turn. AsyncBundle retains it with itself as owner
 * during a load cycle and asks it whether every dependency is loaded.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace AsyncBundles
{
    /// <summary>
    /// The bundles one bundle needs loaded before its assets can be used. The list is the
    /// caller's own, so bundles it adds later count too.
    /// </summary>
    public class AsyncBundleDependency
    {
        private readonly IUriBundle _bundle;
        private readonly List<AsyncBundle> _dependencies;

        public AsyncBundleDependency(Lifetime lifetime, IUriBundle bundle, List<AsyncBundle> dependencies)
        {
            _bundle = bundle;
            _dependencies = dependencies;
        }

        public IEnumerable<AsyncBundle> Dependencies => _dependencies;

        /// <summary>
        /// An empty list counts as loaded; a single unloaded dependency makes this false.
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                foreach (var dependency in _dependencies)
                {
                    if (!dependency.IsLoaded)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Each dependency keeps owners in a set, so retaining twice with the same owner adds no
        /// second hold.
        /// </summary>
        public void Retain(object owner)
        {
            foreach (var dependency in _dependencies)
            {
                dependency.Retain(owner);
            }
        }

        public void Release(object owner)
        {
            foreach (var dependency in _dependencies)
            {
                dependency.Release(owner);
            }
        }

        /// <summary>
        /// The listener runs each time any one dependency fires, not once for all of them, so
        /// callers check IsLoaded themselves, as AsyncBundle.CheckLoaded does.
        /// </summary>
        public void SubscribeOnLoaded(Lifetime lifetime, Action listener)
        {
            foreach (var dependency in _dependencies)
            {
                dependency.SubscribeOnLoaded(lifetime, _ => listener());
            }
        }
    }
}
