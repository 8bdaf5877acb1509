/*
 * Draws a prize wheel whose coloured segments are sized by chest rarity probabilities, spins it
 * idly, then spins it so a random point in a chosen rarity's segment ends at zero angle.
 * FillRarityChances records each rarity's start and end angles in _rarityAngles, which
 * GetTargetAngle reads, so Init must run before DoSpin. The final spin is driven by
 * DailyBonusWheelRotator, and its completion callback stops the rotation sound and shrinks the
 * wheel and arrow away.
 */
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class DailyBonusWheel : MonoBehaviour
{
	[SerializeField]
	private Transform _wheelTransform;

	[SerializeField]
	private Transform _arrowTransform;

	[SerializeField]
	private Image _rarityItemBlank;

	[SerializeField]
	private Transform _rarityContainer;

	[SerializeField]
	private Image _stickItemBlank;

	[SerializeField]
	private Transform _sticksContainer;

	[SerializeField]
	private DailyBonusWheelRotator _rotator;

	private float _startAngle;

	private Dictionary<ItemRarityKind, float[]> _rarityAngles = new Dictionary<ItemRarityKind, float[]>();

	private float _rotationTime = 5f;

	private ItemRarityKind _targetRarity;

	public void Init(List<ChestSpinProbability> chances)
	{
		HideWheel(0f);
		_wheelTransform.localEulerAngles = Vector3.zero;
		ClearContainers();
		FillRarityChances(chances);
	}

	public void DoIdleRotation()
	{
		ShowWheel();
		float currentAngle = _wheelTransform.localEulerAngles.z % 360f;
		float loopEndAngle = currentAngle - 360f;
		// Loops one full clockwise turn every 12 seconds, forever and at constant speed.
		_wheelTransform.DORotate(new Vector3(0f, 0f, loopEndAngle), 12f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
	}

	public void DoSpin(float rotationTime, ItemRarityKind targetRarity, bool force)
	{
		if (force)
		{
			HideWheel(0f);
			return;
		}
		base.transform.DOKill();
		int extraTurns = 6;
		float targetAngle = GetTargetAngle(targetRarity) - 360f * extraTurns;
		_rotationTime = rotationTime;
		_targetRarity = targetRarity;
		Rotate(_rotationTime, targetRarity);
	}

	public void ShowWheel()
	{
		_wheelTransform.DOKill();
		_wheelTransform.DOScale(1f, 0.8f).SetEase(Ease.InOutBack);
		_arrowTransform.DOKill();
		_arrowTransform.DOScale(1f, 0.8f).SetEase(Ease.InOutBack);
	}

	public void HideWheel(float time, float delay = 0.1f)
	{
		_wheelTransform.DOKill();
		// Shrinks to a scale of 0.1 rather than zero; Init passes a time of 0 to hide the wheel at
		// once after the default delay.
		_wheelTransform.DOScale(0.1f, time).SetEase(Ease.InOutBack).SetDelay(delay);
		_arrowTransform.DOKill();
		_arrowTransform.DOScale(0.1f, time).SetEase(Ease.InOutBack).SetDelay(delay);
	}

	private List<ChestSpinProbability> GetAdaptedChances(List<ChestSpinProbability> chancesList)
	{
		// Sorting by probability ascending puts the largest chance last, where it takes the
		// remainder. Every other entry is raised to at least 0.1; e.g. 0.05, 0.25, 0.7 becomes
		// 0.1, 0.25, 0.65. The items are changed in place, and the list must be non-empty for
		// Last().
		chancesList.Sort((ChestSpinProbability left, ChestSpinProbability right) => left.Probability.CompareTo(right.Probability));
		ChestSpinProbability last = chancesList.Last();
		double remainingProbability = 1.0;
		double minProbability = 0.1;
		foreach (ChestSpinProbability item in chancesList)
		{
			if (item == last)
			{
				item.Probability = remainingProbability;
				break;
			}
			item.Probability = Mathf.Max((float)item.Probability, (float)minProbability);
			remainingProbability -= item.Probability;
		}
		// The segments are then laid out from the highest rarity level downward.
		chancesList.Sort((ChestSpinProbability left, ChestSpinProbability right) => right.RarityLevel.CompareTo(left.RarityLevel));
		return chancesList;
	}

	private void FillRarityChances(List<ChestSpinProbability> chancesList)
	{
		List<ChestSpinProbability> adaptedChances = GetAdaptedChances(chancesList);
		_rarityAngles = new Dictionary<ItemRarityKind, float[]>();
		float segmentStartAngle = _startAngle;
		foreach (ChestSpinProbability item in adaptedChances)
		{
			Image image = UnityEngine.Object.Instantiate(_rarityItemBlank, _rarityContainer, worldPositionStays: false);
			image.gameObject.SetActive(value: true);
			// Probability times 360 gives degrees: 0.25 yields a 90 degree segment and a
			// fillAmount of 0.25.
			float segmentAngle = (float)item.Probability * 100f * 3.6f;
			image.color = Game.UI.GetRarityColor((ItemRarityKind)item.RarityLevel);
			image.fillAmount = segmentAngle / 360f;
			image.transform.localEulerAngles = new Vector3(0f, 0f, segmentStartAngle);
			_rarityAngles[(ItemRarityKind)item.RarityLevel] = new float[2]
			{
				segmentStartAngle,
				segmentStartAngle - segmentAngle
			};
			// Segments run clockwise, each starting where the previous one ended, with a divider
			// stick at each end.
			segmentStartAngle -= segmentAngle;
			AddStick(segmentStartAngle);
		}
	}

	private void AddStick(float angle)
	{
		Image image = UnityEngine.Object.Instantiate(_stickItemBlank, _sticksContainer, worldPositionStays: false);
		image.gameObject.SetActive(value: true);
		image.transform.localEulerAngles = new Vector3(0f, 0f, angle);
	}

	private void ClearContainers()
	{
		foreach (Transform item in _rarityContainer)
		{
			if (!(item.transform == _rarityItemBlank.transform))
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
		foreach (Transform stick in _sticksContainer)
		{
			if (!(stick.transform == _stickItemBlank.transform))
			{
				UnityEngine.Object.Destroy(stick.gameObject);
			}
		}
	}

	private void Rotate(float time, ItemRarityKind rarity)
	{
		_wheelTransform.DOKill();
		_arrowTransform.DOKill();
		int extraTurns = 6;
		float targetAngle = GetTargetAngle(rarity) - 360f * extraTurns;
		float currentAngle = _wheelTransform.localEulerAngles.z % 360f;
		// The duration scales with distance relative to six full turns; e.g. time 5, current 0 and
		// target 45 - 2160 = -2115 give about 4.9 seconds.
		time = time / (360f * extraTurns) * Mathf.Abs(currentAngle - targetAngle);
		_wheelTransform.localEulerAngles = new Vector3(0f, 0f, currentAngle);
		_rotator.Rotate(currentAngle, targetAngle, time, OnRotateStart, OnRotateComplete);
	}

	private void OnRotateStart()
	{
		Game.Audio.Play(AudioId.ArrowRotation, loop: false);
	}

	private void OnRotateComplete()
	{
		Game.Audio.Stop(AudioId.ArrowRotation);
		HideWheel(0.6f, 1.5f);
	}

	private float GetTargetAngle(ItemRarityKind rarity)
	{
		float[] segmentAngles = _rarityAngles[rarity];
		float segmentStart = segmentAngles[0];
		float segmentEnd = segmentAngles[1];
		// Picks a random angle inside the segment and negates it, so rotating the wheel by it
		// brings that point to zero; a segment of [0, -90] gives 0 to 90.
		return 0f - UnityEngine.Random.Range(Mathf.Min(segmentStart, segmentEnd), Mathf.Max(segmentStart, segmentEnd));
	}
}
