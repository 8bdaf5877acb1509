using System.Collections;
using System.IO;
using UnityEngine;
using UnityTools.Threading;

namespace Utils
{
    /// <summary>
    /// Reads one file of the build's streaming assets (through WWW, as Android's packed assets
    /// need). The read starts on the first Result() and is shared by later calls; a file that
    /// can't be read is logged and its task never resolves.
    /// </summary>
    public class StreamingAssetFileLoader
    {
        private readonly string _fileName;
        private readonly IDispatcher _dispatcher;
        private readonly ICoroutineProvider _coroutineProvider;
        private UnityTask<byte[]> _task;

        public StreamingAssetFileLoader(string fileName, IDispatcher dispatcher, ICoroutineProvider coroutineProvider)
        {
            _fileName = fileName;
            _dispatcher = dispatcher;
            _coroutineProvider = coroutineProvider;
        }

        public IUnityTask<byte[]> Result()
        {
            if (_task == null)
            {
                _task = new UnityTask<byte[]>(_dispatcher);
                // The read is a coroutine, so it starts on the main thread even when a worker asks
                // (a map grid's load runs its body on the thread pool).
                _dispatcher.Dispatch(() => _coroutineProvider.StartCoroutine(Load()));
            }
            return _task;
        }

        private IEnumerator Load()
        {
            var path = Path.Combine(Application.streamingAssetsPath, _fileName);
            var www = new WWW(path.Contains("://") ? path : "file://" + path);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                _task.Resolve(www.bytes);
            }
            else
            {
                Debug.LogError("[StreamingAssetFileLoader] " + _fileName + ": " + www.error);
            }
            www.Dispose();
        }
    }
}
