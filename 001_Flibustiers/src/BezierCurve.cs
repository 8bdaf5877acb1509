using UnityEngine;

/// <summary>
/// A Bezier curve through the serialized control points, given in this object's local space.
/// The length is measured by sampling and kept until SetDirty is called.
/// </summary>
public class BezierCurve : MonoBehaviour
{
    /// <summary>
    /// Samples used to measure the length.
    /// </summary>
    private const int LengthSamples = 100;

    [SerializeField] private Vector3[] _points = new Vector3[0];

    private bool _dirty = true;
    private float _length;

    public float length
    {
        get
        {
            if (_dirty)
            {
                _length = MeasureLength();
                _dirty = false;
            }

            return _length;
        }
    }

    public void SetDirty()
    {
        _dirty = true;
    }

    /// <summary>
    /// The point at t (0 is the first control point, 1 the last), by de Casteljau's construction,
    /// in world space. A curve without points gives this object's position.
    /// </summary>
    public Vector3 GetPointAt(float t)
    {
        if (_points == null || _points.Length == 0)
        {
            return transform.position;
        }

        var work = (Vector3[])_points.Clone();
        for (var count = work.Length - 1; count > 0; count--)
        {
            for (var i = 0; i < count; i++)
            {
                work[i] = Vector3.LerpUnclamped(work[i], work[i + 1], t);
            }
        }

        return transform.TransformPoint(work[0]);
    }

    private float MeasureLength()
    {
        var result = 0f;
        var previous = GetPointAt(0f);
        for (var i = 1; i <= LengthSamples; i++)
        {
            var point = GetPointAt(i / (float)LengthSamples);
            result += Vector3.Distance(previous, point);
            previous = point;
        }

        return result;
    }
}
