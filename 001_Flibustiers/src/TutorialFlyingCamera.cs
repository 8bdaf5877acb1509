/*
 * Flies the object along a Bezier curve over 10 seconds, taking the point at the elapsed fraction
 * each frame and facing the target, then stops.
 */
using UnityEngine;

public class TutorialFlyingCamera : MonoBehaviour
{
    public BezierCurve   _flyingWay;
    public Transform     _target;
    
    private float        _time = 0f;
    private float        _flyingTime = 10f;

    private void Start()
    {
        
    }

    private void Update()
    {
        if (this._time > _flyingTime) return;

        this._time += Time.deltaTime;
        var normValue = this._time / this._flyingTime;
        this.transform.position = this._flyingWay.GetPointAt(normValue);
        this.transform.LookAt(this._target);
    }
}
