/*
 * Minimap background tile that sets its rect size and position and builds an image name. A bound
 * property then loads the sprite by that name.
 */
using System;
using Binding;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using UnityEngine.UI;
using Utils;
// ReSharper disable InconsistentNaming

public class MiniMapBackZoomedItem : APropertyBindableBehaviour
{
	[SerializeField] private RectTransform _rectTransform;

	private string _imageName;
	[Bindable]
	private AsyncSprite BackImage { get { return IconPreloader.LoadExternalSprite(_imageName); } }

	
	public void Init(
		string imageName, 
		Vector2 position, Vector2 size)
	{
		// An image name of "Sand" becomes "minimap_sand".
		_imageName = "minimap_" + imageName.ToLower();

		_rectTransform.sizeDelta = size;
		_rectTransform.anchoredPosition = position;

		// Bindings are refreshed after the name is set, so BackImage loads the new sprite.
		MakeBindReadyAndRebindAll();
	}
}
