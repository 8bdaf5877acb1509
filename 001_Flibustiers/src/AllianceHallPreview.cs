/*
 * Shows a prefab, fetched by name from the game's resource provider, through an
 * AsyncPrefabInstance and moves the instance onto the BuildingPreview3D layer, either at once if
 * already loaded or in a load callback tied to the given lifetime.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;

public class AllianceHallPreview : MonoBehaviour
{
	[SerializeField]
	private AsyncPrefabInstance _asyncPrefab;

	[SerializeField]
	private Camera _camera;

    public Camera Camera => _camera;

    public void LoadPrefab(string _prefabName, Lifetime lifetime)
	{
		if (_asyncPrefab == null)
		{
			return;
		}
		AsyncPrefab prefab = Game.ResourceProvider.GetPrefab(_prefabName);
		_asyncPrefab.Prefab = prefab;
		if (prefab.IsReady)
		{
			_asyncPrefab.Instance.SetLayer("BuildingPreview3D", includeChildren: true);
			return;
		}
		prefab.SubscribeOnLoaded(lifetime, delegate
		{
			_asyncPrefab.Instance.SetLayer("BuildingPreview3D", includeChildren: true);
			_asyncPrefab.Instance.transform.localPosition = Vector3.zero;
		});
	}
}
