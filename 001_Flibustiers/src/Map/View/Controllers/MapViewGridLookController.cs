/*
 * Fades the map grid overlay in and out. The view's fade-in and fade-out events set the direction
 * of the fade, each LateUpdate advances the alpha, and the grid alpha is pushed to
 * MapGridSelectionManager only on frames where it actually changed. On dispose the grid alpha is
 * forced to zero.
 */
using System;
using Map.Utils;

namespace Map.View.Controllers
{
	public class MapViewGridLookController : MapViewController
	{
		private readonly Fade _fade = new Fade();

		protected override void Initialize()
		{
			// The alpha starts at 0, so the grid is hidden until a fade-in event arrives.
			_fade.Value = 0;

			View.SubscribeOnFadeIn(LifeTime, FadeInHandler);
			View.SubscribeOnFadeOut(LifeTime, FadeOutHandler);
			View.SubscribeOnLateUpdate(LifeTime, LateUpdateHandler);
		}

		protected override void OnDispose()
		{
			MapGridSelectionManager.SetGridAlpha(0);
		}

		private void LateUpdateHandler()
		{
			_fade.Update();
			// Writing the material only on change avoids a call on every frame once the fade has
			// settled.
			if (_fade.Changed) _fade.UpdateMaterial();
		}

		private void FadeOutHandler()
		{
			_fade.FadeOut();
		}

		private void FadeInHandler()
		{
			_fade.FadeIn();
		}

		private class Fade
		{
			/// <summary>
			/// Each step adds deltaTime divided by the time value, so a time value is the seconds
			/// needed for a full 0 to 1 change. The alpha is capped at MaxAlpha, so a fade-in
			/// reaches 0.5 in about 0.01 s, and a fade-out from 0.5 takes about 0.5 s (roughly 31
			/// frames at 0.016 s each).
			/// </summary>
			public float FadeInTime = 0.02f;
	        public float FadeOutTime = 1f;
	        public float MaxAlpha = 0.5f;
	        public bool Enabled;
	        private float _value;
	        private bool _isFadeIn;
	        private bool _changed;

	        public void Update()
	        {
		        _changed = false;
		        if (_isFadeIn)
		        {
			        // The 1e-6 tolerance stops the stepping once the clamped value sits at the
			        // target.
			        if (Math.Abs(_value - MaxAlpha) > 1e-6f)
			        {
				        float lastValue = _value;
				        Value += UnityEngine.Time.deltaTime / FadeInTime;
				        // A step that the clamp cancels out does not count as a change, so
				        // UpdateMaterial is skipped for that frame.
				        if (Math.Abs(lastValue - _value) > float.Epsilon)
				        {
					        _changed = true;
				        }
			        }
			        else
			        {
				        Enabled = false;
			        }
		        }
		        else if (Math.Abs(_value) > 1e-6f)
		        {
			        float lastValue = _value;
			        Value -= UnityEngine.Time.deltaTime / FadeOutTime;
			        if (Math.Abs(lastValue - _value) > float.Epsilon)
			        {
				        _changed = true;
			        }
		        }
		        else
		        {
			        Enabled = false;
		        }
	        }

	        public bool Changed
	        {
		        get { return _changed; }
	        }

	        public float Value
	        {
				get { return _value; }
		        // Clamps to the range 0 to MaxAlpha, so callers can overshoot freely with += and
		        // -=.
		        set
		        {
			        if (value < 0f) value = 0f;
			        if (value > MaxAlpha) value = MaxAlpha;

			        _value = value;
		        }
	        }

	        public bool IsFadeIn
	        {
		        get { return _isFadeIn; }
	        }

	        public void FadeIn()
	        {
		        _isFadeIn = true;
		        Enabled = true;
	        }

	        public void FadeOut()
	        {
		        _isFadeIn = false;
		        Enabled = true;
	        }

	        public void UpdateMaterial()
	        {
		        MapGridSelectionManager.SetGridAlpha(_value);
	        }
		}
	}
}
