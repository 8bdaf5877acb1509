/*
 * Loads one bit-area file from streaming assets and caches the result until Reload. The first
 * request creates a file loader, parses its bytes on a new thread, and resolves a cached task that
 * also fires the ready signal. GetGridAsync hands an already loaded result straight to the
 * callback; otherwise it subscribes the callback to that signal for the given lifetime.
 */
using System.Threading;
using Map.Objects;
using Map.Serializers;
using UnityTools.Threading;
using Utils;

namespace Map.Utils
{
    public class MapBitAreaLoader
    {
        private readonly IDispatcher _dispatcher;
        private BitArea _cells;
        private IUnityTask<BitArea> _task;
        private readonly System.Func<StreamingAssetFileLoader> _loaderFactory;
        private readonly Signal<BitArea> _onReady;
        private StreamingAssetFileLoader _loader;

        public MapBitAreaLoader(string fileName, GameContextProvider contextProvider)
        {
            _dispatcher = contextProvider.Dispatcher;
            _onReady = new Signal<BitArea>(contextProvider.Lifetime);
            _loaderFactory = () =>
                new StreamingAssetFileLoader(fileName, contextProvider.Dispatcher, contextProvider.CoroutineProvider);
        }

        public void GetGridAsync(BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime lifetime,
            System.Action<BitArea> callBack)
        {
            var task = GetGrid();
            if (task.Finished)
            {
                callBack(task.Result);
            }
            else
            {
                _onReady.Subscribe(lifetime, callBack);
            }
        }

        /// <summary>
        /// Does nothing while a load is in progress. After a finished load, it drops the cached
        /// task and starts a new one, and subscribers that are still alive get the signal again.
        /// </summary>
        public void Reload()
        {
            if (GetGrid().Finished)
            {
                _task = null;
                GetGrid();
            }
        }

        private IUnityTask<BitArea> GetGrid()
        {
            if (_task != null)
            {
                return _task;
            }

            _loader = _loaderFactory();
            return _task = new UnityTask<BitArea>(GetGridInternal, _dispatcher).Then(data => _onReady.Fire(data));
        }

        private void GetGridInternal(IUnityTask<BitArea> task)
        {
            _loader.Result().Then(bytes =>
            {
                // Parsing runs on its own thread, so task.Resolve is called off the calling
                // thread.
                new Thread(() =>
                {
                    var data = MapBitAreaSerializer.FromBytes(bytes);
                    task.Resolve(data);
                }).Start();
            });
        }
    }
}
