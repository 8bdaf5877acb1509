/*
 * Slides a RectTransform toward one border and back. A fade value of 0 is the rest position, and 1
 * is the rest position shifted by Size toward the chosen side. FadeIn and FadeOut animate through
 * a coroutine while the object is active, or jump straight to the end when it is inactive, and an
 * optional parallel callback receives each intermediate value. Two static lists track instances:
 * AllList holds those registered in Awake, ActiveList holds those currently enabled. The rest
 * position is captured in Start and is the zero vector until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	[RequireComponent(typeof(RectTransform))]
    public class FadeControl : UIBehaviour
    {
        public static readonly List<FadeControl> ActiveList = new List<FadeControl>();
        public static readonly List<FadeControl> AllList = new List<FadeControl>();
        /// <summary>
        /// Only Awake checks this flag; ActiveList takes every enabled instance regardless of it.
        /// </summary>
        [SerializeField] private bool AddToGlobalList = true;
        [SerializeField] private BorderAlignment _align = default;
        [SerializeField] private float _size;
        [SerializeField] private bool _resizable        = false;
        /// <summary>
        /// Holds the last requested end value, 0 after FadeIn and 1 after FadeOut.
        /// </summary>
        private float _target = 0f;
        private float _currentFadeVal = 0f;
        private Coroutine _fadeCoroutine = null;
        private Vector3 _startPosition = Vector3.zero;
        private RectTransform _rectTransform = null;
        /// <summary>
        /// When resizable, the current height is added; for example, _size 20 and height 100 give a
        /// full slide of 120.
        /// </summary>
        public float Size => _size + (_resizable ? _rectTransform.sizeDelta.y : 0);
        private Action<float> _parralelFadeAction;
		
        protected override void Awake()
        {
            base.Awake();
            if (AddToGlobalList) 
                AllList.Add(this);
        }

        protected override void OnDestroy()
        {
            AllList.Remove(this);
            base.OnDestroy();
        }

        protected override void OnEnable()
        {
            ActiveList.Add(this);
            base.OnEnable();
        }
        
        protected override void OnDisable()
        {
            ActiveList.Remove(this);
            // Disabling stops this behaviour's coroutines, so a running fade is finished at once
            // at its target and its handle cleared, rather than being left stuck midway.
            if (_fadeCoroutine != null)
            {
                _currentFadeVal = _target;
                _rectTransform.localPosition = GetPosition(_target);
                _fadeCoroutine = null;
            }
            base.OnDisable();
        }
        
        protected override void Start()
        {
            base.Start();
            _rectTransform = GetComponent<RectTransform>();
            _startPosition = _rectTransform.localPosition;
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            // While a fade runs, the coroutine places the object every frame; otherwise the
            // position is recomputed, since Size can depend on the height.
            if (_fadeCoroutine == null && _rectTransform != null)
                _rectTransform.localPosition = GetPosition(_currentFadeVal);
        }

        public void SetParralelAction(Action<float> parralelFadeAction)
        {
            _parralelFadeAction = parralelFadeAction;
        }
		
        /// <summary>
        /// Rounds to 0 or 1; for example, 0.6 midway through a fade-out gives 1.
        /// </summary>
        public int FadePosition() => Mathf.RoundToInt(_currentFadeVal);
		
        public void FadeIn()
        {
            // Stops any running fade so that two coroutines never move the object at once; the new
            // fade continues from the current value, so a reversal is smooth.
            if (_fadeCoroutine != null) 
                StopCoroutine(_fadeCoroutine);

            UIUtils.FindAndSet(ref _rectTransform, gameObject);

            // A coroutine cannot start on an inactive object, so the value and position jump to
            // the end straight away.
            if (!gameObject.activeInHierarchy)
            {
                _currentFadeVal = 0f;
                _rectTransform.localPosition = GetPosition(0f);
            }
            else
            {
                _fadeCoroutine = StartCoroutine(Fade(0f));
            }
            _target = 0;
        }

        public void FadeOut()
        {
            if (_fadeCoroutine != null) 
                StopCoroutine(_fadeCoroutine);
            
            UIUtils.FindAndSet(ref _rectTransform, gameObject);

            if (!gameObject.activeInHierarchy)
            {
                _currentFadeVal = 1f;
                _rectTransform.localPosition = GetPosition(1f);
            }
            else
            {
                _fadeCoroutine = StartCoroutine(Fade(1f));
            }

            _target = 1;
        }

        private IEnumerator Fade(float target, float speed = 7f)
        {
            var delta = target > _currentFadeVal ? 1 : -1;
            // Lerp by a frame fraction only narrows the gap, so the value snaps to the target once
            // approximately equal. At speed 7 and 60 fps, each frame closes about 12% of the gap.
            while (Math.Abs(_currentFadeVal - target) > float.Epsilon)
            {
                _currentFadeVal = Mathf.Lerp(_currentFadeVal, target, Time.deltaTime * speed);
                // Keeps the value within 0 to 1.
                _currentFadeVal = Mathf.Clamp01(_currentFadeVal);
                if (Mathf.Approximately(_currentFadeVal, target))
                    _currentFadeVal = target;
                _rectTransform.localPosition = GetPosition(_currentFadeVal);
                if (_parralelFadeAction != null)
                    _parralelFadeAction(_currentFadeVal);
                yield return null;
            }
			
            // Clearing the handle tells OnDisable and OnRectTransformDimensionsChange that no fade
            // is running.
            _fadeCoroutine = null;
        }
		
        private Vector3 GetPosition(float fade)
        {
            switch (_align)
            {
                // For example, Bottom with Size 120 and fade 0.5 puts the object 60 units below
                // its rest position.
                case BorderAlignment.Bottom: return _startPosition - new Vector3(0,  Size * fade, 0);
                case BorderAlignment.Left:   return _startPosition - new Vector3(Size  * fade, 0, 0);
                case BorderAlignment.Top:    return _startPosition + new Vector3(0,  Size * fade, 0);
                case BorderAlignment.Right:  return _startPosition + new Vector3(Size  * fade, 0, 0);
            }

            // Any other alignment leaves the position unchanged.
            return _rectTransform.localPosition;
        }
    }
}
