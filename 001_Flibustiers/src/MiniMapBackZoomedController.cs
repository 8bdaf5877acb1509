/*
 * Crossfades two canvas groups as the minimap zoom changes. Init stores the bounds and subscribes
 * to the zoom signal, and each zoom value drives both alphas from one curve.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class MiniMapBackZoomedController : MonoBehaviour
{
	#region OLD

	[Header("Old one")]
	[SerializeField] private CanvasGroup _canvasGroup;
	[SerializeField] private Transform _container;
	[SerializeField] private AnimationCurve _alphaCurve;
	[SerializeField] private MiniMapBackZoomedItem _prefab;
	[SerializeField] private Image _decorImage;
	
	[SerializeField] private List<string> _groundsNames;

	#endregion

	[Space]
	[Header("New one")]
	[SerializeField] private CanvasGroup _backIn;
	[SerializeField] private CanvasGroup _backOut;
	private Map.Objects.MapBackgroundCell[,] _backCells;
	private TrapezeBound _bounds;
	private Vector2 _itemSize;
	private Vector2 _itemsCount;

	public void Init(
		Lifetime lifetime, 
		Signal<float> onZoomedSignal, 
		TrapezeBound bounds)
	{
		_bounds = bounds;
		
		// The handler stays subscribed for the given lifetime.
		onZoomedSignal.Subscribe(lifetime, OnMapZoomed);
	}


	private void OnMapZoomed(float normScale)
	{
		// The two alphas always add up to 1: if the curve gives 0.3, the inner group gets 0.3 and
		// the outer 0.7.
		_backIn.alpha = _alphaCurve.Evaluate(normScale);
		_backOut.alpha = 1f - _alphaCurve.Evaluate(normScale);
	}
}
