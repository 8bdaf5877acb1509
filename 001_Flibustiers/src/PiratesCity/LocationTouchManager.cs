/*
 * Subscribes a touch handler to the global input controller on wake. It keeps state for tap and
 * drag detection on a location: the pressed cell, timing, offsets and a drag distance threshold
 * scaled to the screen.
 */
using System;
using UnityEngine;

namespace PiratesCity
{
    public class LocationTouchManager : MonoBehaviour
    {
        [SerializeField]
        private LocationViewManager ViewManager;
        [SerializeField]
        private GlobalInputController GlobalInputController;
        [SerializeField]
        private CoordinateConverter Converter;

        /// <summary>
        /// Ячейка на которой произошло нажатие
        /// </summary>
        private int _beganCellId = 0;

        /// <summary>
        /// Был ли смещен вид локации
        /// </summary>
        private bool _viewPositionChanged;

        private int _touchId;

        private bool _startDrag;
        private bool _startDragFail;
        private float _beganTime;
        /// <summary>
        /// Starts as NaN in both coordinates, so any numeric comparison against it is false until
        /// it is given real values.
        /// </summary>
        private readonly PointF _touchOffset = new PointF(float.NaN, float.NaN);
        private readonly PointF _touchViewHVPosition = new PointF(0, 0);
        private int _lastCellId;
        private float _finishSelect;
        private float _distanceDrag;

        /// <summary>
        /// Последняя ячейка выделенная при начале таскания
        /// </summary>
        private int _startSelectCellId = -1;


        private static float SelectDelay = 0.5f;
        private static float DelayDrag = 1.5f;
        private static float MaxDistanceDrag = 15f;

        private Vector3 _beganPoint;

        private void Awake()
        {
            GlobalInputController.OnTouch += TouchHandler;
            // Scales the drag threshold by screen width against a 1080-pixel reference, so on a
            // 2160-pixel-wide screen 15 becomes 30.
            _distanceDrag = MaxDistanceDrag * Screen.width / 1080f;
        }


        public void TouchHandler(PiratesCity.Touch[] touches)
        {

        }

        private void ShowDragError()
        {

        }
    }
}
