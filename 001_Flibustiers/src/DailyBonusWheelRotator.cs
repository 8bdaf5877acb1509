using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using System;
using UnityEngine;
using Utils;

public class DailyBonusWheelRotator : MonoBehaviour
{
	private float _targetValue;

	private float _duration;

	private Action _onStart;

	private Action _onFinish;

	private float _currenTime;

	private bool _rotated;

	private float _startValue;

	private LifetimeDefinition _lifetime;

	public void Rotate(float startValue, float targetValue, float duration, Action onStart, Action onFinish)
	{
		_startValue = startValue;
		// Stops 2 degrees short of the requested angle.
		_targetValue = targetValue - 2f;
		_duration = duration;
		_currenTime = 0f;
		_onStart = onStart;
		_onFinish = onFinish;
		_rotated = true;
		if (_onStart != null)
		{
			_onStart();
		}
	}

	private void OnEnable()
	{
		if (_lifetime != null)
		{
			_lifetime.Terminate();
			_lifetime = null;
		}
		// A new lifetime per enable so the transform-change registration ends with OnDisable.
		_lifetime = Lifetimes.Define(Game.Lifetime);
		Game.FpsManager.RegisterTransformChange(_lifetime.Lifetime, base.transform);
	}

	private void OnDisable()
	{
		if (_lifetime != null)
		{
			_lifetime.Terminate();
			_lifetime = null;
		}
	}

	private void Update()
	{
		if (_rotated)
		{
			_currenTime += Time.deltaTime;
			// Exponential ease-out from _startValue, adding the distance to _targetValue scaled by 1 - 2^(-10t);
			// at t = duration the factor is about 0.999, not exactly 1.
			float easedAngle = (_targetValue - _startValue) * (0f - (float)Math.Pow(2.0, -10f * _currenTime / _duration) + 1f) + _startValue;
			base.transform.localEulerAngles = base.transform.localEulerAngles.SetZ(easedAngle);
			if (_currenTime >= _duration)
			{
				// Snaps only when more than 2 degrees away from _targetValue; the eased value
				// ends near _targetValue, so the snap is normally skipped.
				if (Math.Abs(_targetValue - easedAngle) > 2f)
				{
					base.transform.localEulerAngles = base.transform.localEulerAngles.SetZ(_targetValue);
				}
				_rotated = false;
				if (_onFinish != null)
				{
					_onFinish();
				}
			}
		}
	}
}
