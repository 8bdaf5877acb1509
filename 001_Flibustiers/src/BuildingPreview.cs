/*
 * Keeps one 3D building preview alive at a time. The static LoadBuilding picks a preview prefab
 * per building type from Resources and instantiates it, and the instance then fetches the building
 * model by name. A lifetime created on each call ties this together: ending it destroys the
 * instance and drops the UI subscription, and it ends on the next LoadBuilding call or when a UI
 * or tab is closed. The scale chosen in SetBuildingScale is kept in a static field that the
 * instance reads when the model is placed.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using System;
using UnityEngine;

public class BuildingPreview : MonoBehaviour
{
	[SerializeField]
	private AsyncPrefabInstance _asyncPrefab;

	private static BuildingPreview _instance;

	private static LifetimeDefinition _lifetimeDefinition;

	private static Vector3 _buildingScale = Vector3.one;

	public static void LoadBuilding(BuildingType buildingType, int buildingLevel)
	{
		// This must end before _instance is replaced, because the destroy action registered below
		// reads the static field when it runs.
		if (_lifetimeDefinition != null)
		{
			_lifetimeDefinition.Terminate();
		}
		_lifetimeDefinition = Lifetimes.Define(Game.Lifetime);
		string iconNumber = IconPreloader.MagicCitadelLevelToIconNumFormula(buildingLevel).ToString();
		// The asset name is the enum name followed by the level's icon number, lowercased before
		// lookup.
		string buildingAssetName = buildingType + iconNumber;
		SetBuildingScale(buildingType, buildingLevel);
		if (_instance != null)
		{
			UnityEngine.Object.DestroyImmediate(_instance.gameObject);
		}
		string previewPrefabName = GetPreviewPrefabName(buildingType);
		BuildingPreview original = Resources.Load<BuildingPreview>(previewPrefabName);
		_instance = UnityEngine.Object.Instantiate(original);
		_instance.transform.position = Vector3.zero;
		_lifetimeDefinition.Lifetime.AddAction(delegate
		{
			UnityEngine.Object.Destroy(_instance.gameObject);
		});
		_instance.LoadBuilding(buildingAssetName.ToLower(), _lifetimeDefinition.Lifetime);
		Game.UI.Manager.SubscribeOnUIAction(_lifetimeDefinition.Lifetime, delegate(Flibustiers.Client.Assets.System.Scripts.Components.GUI.UIActionKind action, object obj)
		{
			// Closing a UI or a tab ends the lifetime, which destroys the preview and removes this
			// subscription.
			if (action == Flibustiers.Client.Assets.System.Scripts.Components.GUI.UIActionKind.UIClosed || action == Flibustiers.Client.Assets.System.Scripts.Components.GUI.UIActionKind.TabClosed)
			{
				if (_lifetimeDefinition != null)
				{
					_lifetimeDefinition.Terminate();
				}
			}
		});
	}

	private void LoadBuilding(string _prefabName, Lifetime lifetime)
	{
		AsyncPrefab prefab = Game.ResourceProvider.GetPrefab(_prefabName);
		_asyncPrefab.Prefab = prefab;
		if (prefab.IsReady)
		{
			_asyncPrefab.Instance.SetLayer("BuildingPreview3D", includeChildren: true);
			_asyncPrefab.Instance.transform.localPosition = Vector3.zero;
			_asyncPrefab.Instance.transform.localScale = _buildingScale;
		}
		else
		{
			prefab.SubscribeOnLoaded(lifetime, delegate(AsyncPrefab asyncPrefab)
			{
				_asyncPrefab.Instance.SetLayer("BuildingPreview3D", includeChildren: true);
				_asyncPrefab.Instance.transform.localPosition = Vector3.zero;
				_asyncPrefab.Instance.transform.localScale = _buildingScale;
			});
		}
	}

	private static string GetPreviewPrefabName(BuildingType buildingType)
	{
		switch (buildingType)
		{
		case BuildingType.Citadel:
			return "UIPrefabs/BuildingInfo/BuildingPreviewCitadel";
		case BuildingType.Walls:
			return "UIPrefabs/BuildingInfo/BuildingPreviewWalls";
		case BuildingType.WatchTower:
			return "UIPrefabs/BuildingInfo/BuildingPreviewWatchtower";
		case BuildingType.StoreHouse:
			return "UIPrefabs/BuildingInfo/BuildingPreviewStorehouse";
		default:
			return "UIPrefabs/BuildingInfo/BuildingPreview";
		}
	}

	private static void SetBuildingScale(BuildingType buildingType, int level)
	{
		_buildingScale = Vector3.one;
		switch (buildingType)
		{
		case BuildingType.WatchTower:
		case BuildingType.Walls:
		case BuildingType.Citadel:
		case BuildingType.StoreHouse:
			break;
		default:
			// Types other than the four listed above are shown at 70% size, e.g. a scale of (0.7,
			// 0.7, 0.7).
			_buildingScale *= 0.7f;
			break;
		}
	}
}
