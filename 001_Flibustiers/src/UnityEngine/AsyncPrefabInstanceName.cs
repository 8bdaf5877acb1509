/*
 * In play mode, assigns the template named in the inspector to the sibling placement component
 * during Awake, first finding that component if the field is empty. In edit mode it only finds the
 * component.
 */
using static Flibustiers.Client.Assets.System.Core.Game;
using UnityEngine;

namespace UnityEngine
{
  [RequireComponent(typeof(AsyncPrefabInstance))]
  [ExecuteInEditMode]
  public class AsyncPrefabInstanceName : MonoBehaviour
  {
    [SerializeField]
    private string _prefabName;

    [SerializeField]
    private AsyncPrefabInstance _prefabInstance;

    public string PrefabName
    { get { return _prefabName; } }

    public AsyncPrefabInstance PrefabInstance
    { get { return _prefabInstance; } }

    private void Awake()
    {
      // Outside play mode no template is assigned, so nothing is loaded while editing.
      if (Application.isPlaying)
      {
        if (_prefabInstance == null)
          _prefabInstance = GetComponent<AsyncPrefabInstance>();

        if (_prefabInstance != null)
          _prefabInstance.Prefab = ResourceProvider.GetPrefab(_prefabName);
      }
      else if (_prefabInstance == null)
        _prefabInstance = GetComponent<AsyncPrefabInstance>();
    }
  }
}
