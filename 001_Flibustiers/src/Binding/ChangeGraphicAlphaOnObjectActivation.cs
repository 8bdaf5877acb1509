/*
 * Sets a graphic's alpha to _onActive when this component becomes enabled and to _onInactive when
 * it is disabled, leaving the RGB channels alone. With the default values that means fully opaque
 * when on and fully transparent when off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Binding
{
    public class ChangeGraphicAlphaOnObjectActivation : MonoBehaviour
    {
        [SerializeField] private Graphic _widget;
        [SerializeField] private float _onInactive;
        [SerializeField] private float _onActive = 1f;

        private void OnEnable()
        {
            var color = _widget.color;
            color.a = _onActive;
            _widget.color = color;
        }

        private void OnDisable()
        {
            var color = _widget.color;
            color.a = _onInactive;
            _widget.color = color;
        }
    }
}
