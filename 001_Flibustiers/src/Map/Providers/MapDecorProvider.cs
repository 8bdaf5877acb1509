/*
 * Loads the decor grid from a streaming-asset file and deserializes it. GetGrid creates the task
 * on its first call and returns that same task afterwards, so the file is read and parsed once per
 * provider.
 */
using Map.Objects;
using Map.Serializers;
using UnityEngine;
using UnityTools.Threading;
using Utils;

namespace Map.Providers
{
    public class MapDecorProvider
    {
        private IDispatcher _dispatcher;
        private IUnityTask<DecorCell[,]> _task;
        private StreamingAssetFileLoader _loader;

        public MapDecorProvider(IDispatcher dispatcher, ICoroutineProvider coroutineProvider)
        {
            _dispatcher = dispatcher;
            _loader = new StreamingAssetFileLoader("map_decor.bytes", dispatcher, coroutineProvider);
        }

        public IUnityTask<DecorCell[,]> GetGrid()
        {
            // The ??= pattern stores the task, so repeated calls share one pending or finished
            // result.
            return _task ??
                   (_task = new UnityTask<DecorCell[,]>(GridInternalMethod, _dispatcher).Then(null, Debug.LogException, null));
        }

        private void GridInternalMethod(IUnityTask<DecorCell[,]> task)
        {
            // Resolves the outer task with the parsed grid once the loader's bytes arrive.
            _loader.Result().Then(bytes =>
            {
                var grid = MapDecorCellSerializer.FromBytes(bytes);
                task.Resolve(grid);
            });
        }
    }
}
