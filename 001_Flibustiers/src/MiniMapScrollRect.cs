/*
 * Extends ScrollRect for the minimap, adding zoom and tap handling on top of normal panning. Every
 * zoom request goes out through onScrollAction as a delta, a screen point and a camera. They come
 * from the mouse wheel, a double tap, a double-tap-and-drag on non-PC builds, and a two-finger
 * pinch polled in Update. A single tap does not fire onClickAction at once: it is scheduled on
 * Game.Timeline after _maxDoubleTapDelay, so a second tap or a drag can cancel it. _tapCount is
 * the state these handlers share. CancelZoomByDoubleTap resets it, either from the timer or
 * directly.
 */
using System;
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

public class MiniMapScrollRect : ScrollRect, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Delay given to Game.Timeline for both the pending click and the reset of the tap count.
    /// </summary>
    [SerializeField] 
    private float _maxDoubleTapDelay;
    
    public float PixelsThreashold = 1;
    
    /// <summary>
    /// Receives the zoom delta, the screen point to zoom about and the camera.
    /// </summary>
    [SerializeField] private MyFloatEvent onScrollAction;
    [SerializeField] private MyPointerEvent onClickAction;
    
    private Camera _camera;
    private int _tapCount;
    private Vector2 _doubleTapPos;
    private bool _isZoomingByDoubleTap;
    /// <summary>
    /// Event data of the first tap, replayed by InvokeOnClick once the delay runs out.
    /// </summary>
    private PointerEventData _pointerClickEventData;
    /// <summary>
    /// Finger positions from the previous frame, used to measure how much a pinch has changed.
    /// </summary>
    private Vector2 _prevTouch1;
    private Vector2 _prevTouch2;
    /// <summary>
    /// True while a two-finger gesture is in progress.
    /// </summary>
    private bool _pressed;
    private float _dpi;

    [Serializable]
    public class MyFloatEvent : UnityEvent<float, Vector2, Camera>
    {
    }

    [Serializable]
    public class MyPointerEvent : UnityEvent<PointerEventData>
    {
    }
    
    protected override void OnEnable()
    {
        Input.multiTouchEnabled = true;
        _dpi = Screen.dpi;
        // Clears any tap count left over from before the component was disabled.
        CancelZoomByDoubleTap();
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        Input.multiTouchEnabled = true;
        base.OnDisable();
    }

    /// <summary>
    /// Taps are counted only with fewer than two fingers down. The first tap schedules both the
    /// click and the reset. On the second tap, the reset is still pending only if the tap came
    /// within the delay; in that case zoom mode starts and the click is dropped. A third tap resets
    /// the count.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (Input.touchCount < 2)
        {
            _tapCount++;

            if (_tapCount == 1)
            {
                _pointerClickEventData = eventData;
                Game.Timeline.AddAction(InvokeOnClick, _maxDoubleTapDelay);
                Game.Timeline.AddAction(CancelZoomByDoubleTap, _maxDoubleTapDelay);
            }
            if (_tapCount == 2)
            {
                if (Game.Timeline.RemoveAllActionOccurrences(CancelZoomByDoubleTap))
                {
                    _isZoomingByDoubleTap = true;
                    _doubleTapPos = eventData.position;
                    Game.Timeline.RemoveAllActionOccurrences(InvokeOnClick);
                }
            }

            if (_tapCount > 2)
            {
                CancelZoomByDoubleTap();
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing the second tap zooms by a fixed 0.05 at the release point and then resets the
        // count. Any release ends drag-zoom mode.
        if (_tapCount == 2)
        {
            var delta = 5f / 100;
            onScrollAction.Invoke(delta, eventData.position, eventData.enterEventCamera);
            CancelZoomByDoubleTap();
        }

        _isZoomingByDoubleTap = false;
    }

    public override void OnScroll(PointerEventData data)
    {
        _camera = data.enterEventCamera;
        
        // Maps the wheel's y from -1..1 onto -0.025..0.05 through Math2.Remap, so zoom-in steps
        // are larger than zoom-out steps.
        var delta = Math2.Remap(data.scrollDelta.y, -1, 1, -2.5f / 100, 5f / 100);
        onScrollAction.Invoke(delta, data.position, data.enterEventCamera);
    }

    public override void OnBeginDrag(PointerEventData data)
    {
        _camera = data.enterEventCamera;
        // Starting a drag cancels any double tap in progress.
        CancelZoomByDoubleTap();
        base.OnBeginDrag(data);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        // With several touches, the pending click is dropped and the drag is ended, so the pinch
        // handled in Update zooms instead of panning.
        if (TouchCount > 1)
        {
            Game.Timeline.RemoveAllActionOccurrences(InvokeOnClick);
            base.OnEndDrag(eventData);
            return;
        }
        if (_isZoomingByDoubleTap && !Game.IsPCVersion)
        {
            // The sign is negated, so dragging down (negative delta y) gives a positive zoom
            // value. The zoom is centred on the middle of the screen.
            var y = -eventData.delta.y;
            y = Utils.Math2.Remap(y, -Screen.height, Screen.height, -1, 1);
            var centerOfTheMap = new Vector2(Screen.width / 2f, Screen.height / 2f);
            onScrollAction.Invoke(y, centerOfTheMap, eventData.enterEventCamera);
            return;
        }
        // A plain pan drops the pending click and the tap reset before scrolling.
        Game.Timeline.RemoveAllActionOccurrences(InvokeOnClick);
        Game.Timeline.RemoveAllActionOccurrences(CancelZoomByDoubleTap);
        base.OnDrag(eventData);
    }

    
    
    private void CancelZoomByDoubleTap()
    {
        _tapCount = 0;
    }

    private void InvokeOnClick()
    {
        onClickAction.Invoke(_pointerClickEventData);
    }

    #region TOUCH_CONTROLS

    private void OnBeginTouch()
    {
        _prevTouch1 = GetTouch(0);
        _prevTouch2 = GetTouch(1);
    }


    /// <summary>
    /// The change in distance between the two fingers since the last frame is mapped from ±screen
    /// height to ±1 and sent with their midpoint as the focus. The camera used is the one cached by
    /// the last scroll or drag.
    /// </summary>
    private void OnTouchMove()
    {
        var firstTouch = GetTouch(0);
        var secondTouch = GetTouch(1);

        var v = (firstTouch - secondTouch);
        var prevV = _prevTouch1 - _prevTouch2;
        var deltaMagn = v.magnitude - prevV.magnitude;
        
        var y = Math2.Remap(deltaMagn, -Screen.height, Screen.height, -1, 1);

        onScrollAction.Invoke(y, Vector2.Lerp(firstTouch, secondTouch, 0.5f), _camera);

        _prevTouch1 = firstTouch;
        _prevTouch2 = secondTouch;
    }

    private void OnTouchEnd()
    {
    }

    private int TouchCount => Input.touchCount;

    private Vector2 GetTouch(int id) => Input.GetTouch(id).position;
    
    /// <summary>
    /// A small state machine on the touch count: reaching two touches records the start, staying at
    /// two applies the move, and dropping below two ends the gesture.
    /// </summary>
    private void Update()
    {
        if (!_pressed && TouchCount == 2)
        {
            _pressed = true;
            OnBeginTouch();
        }
        else if (_pressed && TouchCount == 2)
        {
            OnTouchMove();
        }
        else if (_pressed && TouchCount < 2)
        {
            _pressed = false;
            OnTouchEnd();
        }
    }
    #endregion
}
