/*
 * Queues Resources.LoadAsync requests and runs at most Threads of them at once on a hidden host
 * object created on first use. Each request gets a child lifetime of the caller's lifetime. Ending
 * that lifetime removes a waiting item from the queue, or drops a running item from the running
 * list and stops its coroutine. When a load finishes, the item's lifetime is terminated, which
 * frees its slot, and ProcessQueue starts the next item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;
using Utils.Collections;

namespace UnityEngine
{
  public class AsyncPrefabResourceLoaderManager
  {
    private static AsyncPrefabResourceLoaderManager _instance;
    private CoroutineBehaviour                      _coroutineProvider;

    private LinkedQueue<QueueItem>                  _queue   = new LinkedQueue<QueueItem>();
    private List<QueueItem>                         _current = new List<QueueItem>();

    private int _threads = 1;

    private AsyncPrefabResourceLoaderManager() {}

    private static AsyncPrefabResourceLoaderManager Instance
    { get { return _instance ?? (_instance = InitializeInternal()); } }

    private static AsyncPrefabResourceLoaderManager InitializeInternal()
    {
      var result              = new AsyncPrefabResourceLoaderManager();
      var go                  = new GameObject(typeof(AsyncPrefabResourceLoaderManager).Name);
      
      result._coroutineProvider = go.AddComponent<CoroutineBehaviour>();
      // Keeps the host object and its coroutines alive across scene loads.
      Object.DontDestroyOnLoad(go);

      return result;
    }

    public static int Threads
    {
      get { return Instance._threads; }
      set
      {
        // Zero or a negative value would mean no load could ever start.
        Assert2.IsTrue(value > 0);
        Instance._threads = value;
      }
    }

    // ReSharper disable once InconsistentNaming
    public static void LoadAsync<T>(Lifetime lifetime, string pathName, Action<T> onComplete)
      where T : Object
    {
      Instance.Enqueue(lifetime, pathName, onComplete);
    }

    private void Enqueue<T>(Lifetime lifetime, string pathName, Action<T> onComplete)
      where T : Object
    {
      var lifetimeDefinition = Lifetimes.Define(lifetime);
      // The callback is wrapped so that the queue stores untyped items. The cast matches because
      // the load is requested with typeof(T).
      var item = new QueueItem(lifetimeDefinition, pathName, result =>
                                                               { onComplete((T)result); }, typeof(T));

      _queue.Enqueue(item);
      // If the caller's lifetime ends while the item is waiting, it leaves the queue and is never
      // loaded.
      lifetimeDefinition.Lifetime.AddAction(() => _queue.Remove(item));

      ProcessQueue();
    }

    private void ProcessQueue()
    {
      // Starts at most one load per call, and each finished load calls back in to start the next.
      // For example, with Threads 2 and three items enqueued, the first two calls start loads and
      // the third item waits until one of them finishes.
      if (_current.Count < _threads && _queue.Count > 0)
      {
        var item = _queue.Dequeue();
        _current.Add(item);

        var resourceRequest   = Resources.LoadAsync(item.PathName, item.Type);
        var coroutine         = _coroutineProvider.StartCoroutine(Load(resourceRequest, item));

        item.LifetimeDefinition.Lifetime.AddAction(() =>
                                                   {
                                                     _current.Remove(item);
                                                     _coroutineProvider.StopCoroutine(coroutine);
                                                     ProcessQueue();
                                                   });
      }
    }

    private IEnumerator Load(ResourceRequest request, QueueItem item)
    {
      yield return request;
      // The callback runs only when an asset was loaded and the item's lifetime is still alive.
      if (request.asset != null && !item.LifetimeDefinition.IsTerminated)
        item.OnComplete(request.asset);

      // Terminating runs the action added in ProcessQueue, which frees the slot before the next
      // item starts.
      item.LifetimeDefinition.Terminate();

      ProcessQueue();
    }

    private class QueueItem
    {
      public QueueItem(LifetimeDefinition lifetimeDefinition, string pathName, Action<Object> onComplete, Type type)
      {
        LifetimeDefinition = lifetimeDefinition;
        PathName  = pathName;
        OnComplete      = onComplete;
        Type      = type;
      }

      public LifetimeDefinition LifetimeDefinition { get; private set; }
      public string             PathName           { get; private set; }
      public Action<Object>     OnComplete         { get; private set; }
      public Type               Type               { get; private set; }
    }

    private class CoroutineBehaviour : MonoBehaviour {}
  }
}
