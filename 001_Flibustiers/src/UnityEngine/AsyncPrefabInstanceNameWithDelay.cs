/*
 * Works like the name-based assigner, but during play it hands the template to the sibling
 * placement component only after _delay seconds of scaled time. The wait is a coroutine started in
 * Awake, and in edit mode the component only finds its sibling.
 */
using System;
using System.Collections;
using static Flibustiers.Client.Assets.System.Core.Game;
using UnityEngine;

namespace UnityEngine
{
  [RequireComponent(typeof(AsyncPrefabInstance))]
  [ExecuteInEditMode]
  public class AsyncPrefabInstanceNameWithDelay : MonoBehaviour
  {
    [SerializeField]
    private string _prefabName;
    
    [SerializeField]
    private float _delay;

    [SerializeField]
    private AsyncPrefabInstance _prefabInstance;

    public string PrefabName
    { get { return _prefabName; } }

    public AsyncPrefabInstance PrefabInstance
    { get { return _prefabInstance; } }

    private void Awake()
    {
      if (Application.isPlaying)
      {
        if (_prefabInstance == null)
          _prefabInstance = GetComponent<AsyncPrefabInstance>();

        if (_prefabInstance != null)
          StartCoroutine(WaitAndDo(() => {_prefabInstance.Prefab = ResourceProvider.GetPrefab(_prefabName); }, _delay));
      }
      else if (_prefabInstance == null)
        _prefabInstance = GetComponent<AsyncPrefabInstance>();
    }

    /// <summary>
    /// The coroutine runs on this component, so deactivating or destroying its object before the
    /// delay ends stops it, and the template is never assigned.
    /// </summary>
    private IEnumerator WaitAndDo(Action action, float delay)
    {
      yield return new WaitForSeconds(delay);
      action.Invoke();
    }
  }
}
