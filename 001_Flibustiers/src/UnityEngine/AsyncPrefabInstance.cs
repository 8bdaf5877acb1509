/*
 * Keeps one placed copy of a shared template under this object while the component is enabled and
 * a template is assigned. Assigning a template subscribes to its unload event and retains it.
 * Enabling retains it and either places a copy at once or waits for the load event, and disabling
 * releases both unless _doNotUnload is set. Each subscription sits in its own lifetime definition,
 * which is terminated before it is replaced, so only one handler of each kind stays attached.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Utils;
using UnityEngine;

namespace UnityEngine
{
  [ExecuteInEditMode]
  public class AsyncPrefabInstance : MonoBehaviour
  {
    /// <summary>
    /// When set, disabling keeps the copy and the retained template; only reassigning the template
    /// or destroying the component releases them.
    /// </summary>
    [SerializeField]
    private bool              _doNotUnload;

    private AsyncPrefab       _prefab;
    private bool              _enabled;
    /// <summary>
    /// Set by OnApplicationQuit so that OnDestroy during shutdown skips releasing.
    /// </summary>
    private bool              _isApplicationQuited;

    private LifetimeDefinition _instanceDefinition = Lifetimes.Define(EternalLifetime.Instance);
    private LifetimeDefinition _loadDefinition;
    private LifetimeDefinition _unloadDefinition;

    private PrefabInstance     _instances;
    
    /// <summary>
    /// Created on the first subscription and fired each time a new non-null copy is placed.
    /// </summary>
    private Signal             _onReady;

    public override string ToString()
    {
      return string.Format("AsyncPrefabInstance(prefab:{0}, enabled:{1}, doNotUnload:{2})",
                           _prefab != null? _prefab.Name : "null",
                           _enabled, _doNotUnload);
    }

    public GameObject Instance
    { get { return _instances != null? _instances.Instance : null; } }

    public AsyncPrefab Prefab
    {
      get { return _prefab; }
      set { SetPrefab(value); }
    }
    
    public void SubscribeOnReady(Lifetime lifetime, Action listener)
    {
      if (_onReady == null)
        _onReady = new Signal(_instanceDefinition.Lifetime);

      _onReady.Subscribe(lifetime, listener);
    }

    private void Awake()
    {
      _isApplicationQuited = false;
    }

    private void OnEnable()
    {
      _enabled = true;
      Retain();
    }

    private void OnDisable()
    {
      _enabled = false;
      if (!_doNotUnload)
        Release();
    }

    private void OnDestroy()
    {
      if (!_isApplicationQuited)
        SetPrefab(null);

      _instanceDefinition.Terminate();
    }

    private void Release()
    {
      if (_prefab != null)
      {
        TerminateLoadDefinition();
        SetPrefabInstance(null);
        _prefab.Release(this);
      }
    }

    private void Retain()
    {
      if (_enabled && _prefab != null)
      {
        _prefab.Retain(this);

        // If the template is not ready, any earlier load subscription is dropped first, so
        // repeated enables leave only one pending handler.
        if (_prefab.IsReady)
          SetPrefabInstance(_prefab.Prefab.Instantiate(transform));
        else
        {
          TerminateLoadDefinition();
          _prefab.SubscribeOnLoaded(DefineLoadDefinition(), OnLoadedHandler);
        }
      }
    }

    private void SetPrefab(AsyncPrefab prefab)
    {
      // Assigning the same template again does nothing, so it is not retained twice.
      if (!ReferenceEquals(_prefab, prefab))
      {
        if (_prefab != null)
        {
          TerminateLoadDefinition();
          TerminateUnloadDefinition();
          Release();
          _prefab = null;
        }

        _prefab = prefab;

        if (prefab != null)
        {
          // The unload subscription holds while a template is assigned, not only while enabled, so
          // an unload clears the copy in either state.
          prefab.SubscribeOnUnload(DefineUnloadDefinition(), OnUnloadHandler);
          Retain();
        }
      }
    }

    private void OnLoadedHandler(AsyncPrefab asyncPrefab)
    {
      if (asyncPrefab.IsReady)
        SetPrefabInstance(asyncPrefab.Prefab.Instantiate(transform));
    }

    private void OnUnloadHandler(AsyncPrefab asyncPrefab)
    {
      SetPrefabInstance(null);
    }

    private void SetPrefabInstance(PrefabInstance instances)
    {
      // Destroys the previous copy before storing the new one; passing null clears it without
      // firing the signal.
      if (!ReferenceEquals(_instances, instances))
      {
        if (_instances != null)
          _instances.Release();

        _instances = instances;
        if (_onReady != null && _instances != null)
          _onReady.Fire();
      }
    }

    private void OnApplicationQuit()
    {
      _isApplicationQuited = true;
    }

    private Lifetime DefineLoadDefinition()
    {
      return _loadDefinition != null ? _loadDefinition.Lifetime : (_loadDefinition = Lifetimes.Define(EternalLifetime.Instance)).Lifetime;
    }

    private void TerminateLoadDefinition()
    {
      if (_loadDefinition != null)
      {
        // The field is cleared before terminating, so code run during termination finds no
        // definition to reuse or terminate again.
        var old = _loadDefinition;
        _loadDefinition = null;
        old.Terminate();
      }
    }

    private Lifetime DefineUnloadDefinition()
    {
      return _unloadDefinition != null ? _unloadDefinition.Lifetime : (_unloadDefinition = Lifetimes.Define(EternalLifetime.Instance)).Lifetime;
    }

    private void TerminateUnloadDefinition()
    {
      if (_unloadDefinition != null)
      {
        var old = _unloadDefinition;
        _unloadDefinition = null;
        old.Terminate();
      }
    }
  }
}
