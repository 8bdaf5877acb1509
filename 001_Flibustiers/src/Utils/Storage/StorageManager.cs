using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using UnityTools.Threading;

namespace Utils.Storage
{
    /// <summary>
    /// The game's local storage root: the folder it keeps files in, the lifetime it lives for,
    /// the dispatcher its callbacks go through and the logger it reports to.
    /// </summary>
    public class StorageManager
    {
        private readonly string _path;
        private readonly Lifetime _lifetime;
        private readonly IDispatcher _dispatcher;
        private readonly ILogger _logger;

        public StorageManager(string path, Lifetime lifetime, IDispatcher dispatcher, ILogger logger)
        {
            _path = path;
            _lifetime = lifetime;
            _dispatcher = dispatcher;
            _logger = logger;
        }
    }
}
