/*
 * Drives the selection highlight pulse. Animate stores a world position and a time window, and
 * Update sends that position to MapGridSelectionManager every frame with a sine-shaped intensity
 * in w. When the window ends it sends w as zero and disables itself.
 */
using Map.Utils;
using UnityEngine;

namespace Map.View.Components {

    public class MapViewSelectComponent : MonoBehaviour {

        [SerializeField, Range(0, 1)] private float _maxAlpha = 1;
        private float _startTime;
        private float _finishTime;
        private Vector4 _value;

        public void SetMaterials() {
            enabled = false;
        }

        public void Animate(Vector3 position, float duration = 0.2f) {
            _value.Set(position.x, position.y, position.z, _value.w);
            _startTime = Time.time;
            _finishTime = _startTime + duration;
            this.enabled = true;
            Update();
        }

        private void Update() {
            var remainingTime = _finishTime - Time.time;
            // A zero duration ends here, before the division below, so the code never divides by
            // zero.
            if (remainingTime <= 0) {
                this.enabled = false;
                _value.w = 0;
                MapGridSelectionManager.SetSelectionOffset(_value);
                return;
            }
            var duration = _finishTime - _startTime;
            var delta = Time.time - _startTime;
            // Example: with duration 0.2 and 0.05 s elapsed, progress is 0.25 and pulse is
            // sin(π/4) ≈ 0.71, so w ≈ 0.71 × _maxAlpha; the pulse peaks at the midpoint.
            var progress = delta / duration;
            var pulse = Mathf.Sin(progress * Mathf.PI);
            _value.w = pulse * _maxAlpha;
            MapGridSelectionManager.SetSelectionOffset(_value);
        }

    }
}
