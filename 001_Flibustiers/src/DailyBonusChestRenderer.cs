/*
 * Renders a separately instantiated chest scene into a RawImage through a render texture, and
 * forwards day, rarity and animation commands to its DailyBonusChestController. Init must run
 * before the other public methods, since it creates the controller they call; RemoveScene and
 * OnDestroy tear down the scene and the texture.
 */
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusChestRenderer : MonoBehaviour
{
	[SerializeField]
	private GameObject _chestScenePrefab;

	private DailyBonusChestController _chestController;

	[SerializeField]
	private RawImage _rawImage;

	[SerializeField]
	private Material _chestMaterial;

	private RenderTexture _renderTexture;

	public void Init(int currentDay)
	{
		InitTableRoomRenderTexture();
		_chestController.SetDay(currentDay);
	}

	public void SetRarityColor(ItemRarityKind rarity)
	{
		_chestController.SetRarityColor(rarity);
	}

	public void Animate(bool force)
	{
		_chestController.Spin(force);
	}

	public void AnimateOpen()
	{
		_chestController.Open();
	}

	public void AnimateClaim()
	{
		_chestController.ClaimChest();
	}

	public void ResetChest()
	{
		_chestController.ResetChest();
	}

	private void InitTableRoomRenderTexture()
	{
		// The chest scene is created once and reused on later Init calls until RemoveScene clears
		// it.
		if (!(_chestController != null))
		{
			GameObject gameObject = Object.Instantiate(_chestScenePrefab);
			_chestController = gameObject.GetComponent<DailyBonusChestController>();
			_chestController.transform.localScale = Vector3.one;
			_chestController.transform.localPosition = new Vector3(-100f, 0f, 0f);
			_chestController.Init();
		}
		// The texture matches the RawImage's size in pixels and has a 24-bit depth buffer; the old
		// texture is released only after the camera and the image point at the new one.
		RenderTexture texture = new RenderTexture((int)_rawImage.rectTransform.rect.width, (int)_rawImage.rectTransform.rect.height, 24, RenderTextureFormat.ARGB32);
		_chestController.Camera.targetTexture = texture;
		_rawImage.material = _chestMaterial;
		_rawImage.texture = texture;
		ReleaseRenderTexture();
		_renderTexture = texture;
	}

	private void ReleaseRenderTexture()
	{
		if (_renderTexture != null)
		{
			_renderTexture.Release();
			Object.Destroy(_renderTexture);
			_renderTexture = null;
		}
	}

	public void RemoveScene()
	{
		if (_chestController != null)
		{
			Object.DestroyImmediate(_chestController.gameObject);
		}
		_chestController = null;
	}

	private void OnDestroy()
	{
		RemoveScene();
		ReleaseRenderTexture();
	}
}
