/*
 * Converts between kingdom coordinates and local positions inside a trapezoid set by four corner
 * transforms. The top and bottom sides are treated as horizontal. The bounding box of the corners
 * is cached in _squareBounds. It is rebuilt on every read of MaxHeight or MaxWidth and in
 * OnValidate, and filled in KingdomLocationToLocalPos only while still empty. Both conversions
 * work row by row: the vertical fraction interpolates the row's width and start x between the
 * bottom and top edges.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Utils;

public class TrapezeBound : MonoBehaviour
{
    [SerializeField] private Transform _topLeft;
    [SerializeField] private Transform _topRight;
    [SerializeField] private Transform _bottomRight;
    [SerializeField] private Transform _bottomLeft;

    private Bounds _squareBounds;

    public Vector2 TopLeft => _topLeft.localPosition.ToVector2FromXY();
    public Vector2 TopRight => _topRight.localPosition.ToVector2FromXY();
    public Vector2 BottomLeft => _bottomLeft.localPosition.ToVector2FromXY();
    public Vector2 BottomRight => _bottomRight.localPosition.ToVector2FromXY();
    /// <summary>
    /// Side lengths are measured along x only.
    /// </summary>
    public float TopSideLength => TopRight.x - TopLeft.x;
    public float BottomSideLenght => BottomRight.x - BottomLeft.x;
    
    public float MaxHeight
    {
        get
        {
            CalculateSquareBounds();
            return _squareBounds.size.y;
        }
    }

    public float MaxWidth
    {
        get
        {
            CalculateSquareBounds();
            return _squareBounds.size.x;
        }
    }

    /// <summary>
    /// The location's 0..1 y is flipped, so y 0 lands on the top edge. Example with bottom x 0..100
    /// at y 0 and top x 20..80 at y 50: location (0.5, 0.5) gives yPos 25, a row length of 80 and a
    /// start of 10, so x = 10 + 40 = 50.
    /// </summary>
    public Vector2 KingdomLocationToLocalPos(KingdomLocation location)
    {
        // The bounds are computed here only while still empty. Later corner moves are picked up
        // only through MaxHeight, MaxWidth or OnValidate.
        if(_squareBounds.size == Vector3.zero)
            CalculateSquareBounds();

        var yCoeff = 1 - location.To01Vector().y;
        var xCoeff = location.To01Vector().x;
        var yPos = (_squareBounds.min.y + _squareBounds.size.y * yCoeff);

        var trapezoidLength = Mathf.Lerp(BottomSideLenght, TopSideLength, yCoeff);
        var trapezeStartXPos = Mathf.Lerp(BottomLeft.x, TopLeft.x, yCoeff);
        var trapezeEndXPos = trapezeStartXPos + trapezoidLength * xCoeff;
        return new Vector2(trapezeEndXPos, yPos);
    }

    /// <summary>
    /// The inverse, read from the corner positions rather than the cached bounds. With the same
    /// example, point (50, 25) gives a bottom-based fraction of 0.5, so yCoeff is 0.5 and xCoeff is
    /// (50 - 10) / 80 = 0.5.
    /// </summary>
    public KingdomLocation LocalPosToKingdomLocation(Vector2 point)
    {
        var yCoeff = 1 - ((point.y - BottomLeft.y) / (TopLeft.y - BottomLeft.y));
        var trapezoidLength = Mathf.Lerp(BottomSideLenght, TopSideLength, 1 - yCoeff);
        var trapezeStartXPos = Mathf.Lerp(BottomLeft.x, TopLeft.x, 1 - yCoeff);
        var xCoeff = (point.x - trapezeStartXPos) / trapezoidLength;
        var unitVector = new Vector2(xCoeff, yCoeff);

        return unitVector.UnitVectorToKingdomLocation();
    }

    public float GetTrapezeWidthAtGivenHeight(float height)
    {
        var yCoeff = 1 - ((height - BottomLeft.y) / (TopLeft.y - BottomLeft.y));
        return Mathf.Lerp(BottomSideLenght, TopSideLength, yCoeff);
    }

    private void OnValidate()
    {
        CalculateSquareBounds();
    }

    /// <summary>
    /// Starting from the first corner means only the corners are included in the box.
    /// </summary>
    private void CalculateSquareBounds()
    {
        _squareBounds = new Bounds(TopLeft, Vector3.zero);
        _squareBounds.Encapsulate(TopLeft);
        _squareBounds.Encapsulate(TopRight);
        _squareBounds.Encapsulate(BottomLeft);
        _squareBounds.Encapsulate(BottomRight);
    }

    /// <summary>
    /// Draws the outline in world space from the transforms, while the conversions use their local
    /// positions.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(_topLeft.position, _topRight.position);
        Gizmos.DrawLine(_topRight.position, _bottomRight.position);
        Gizmos.DrawLine(_bottomRight.position, _bottomLeft.position);
        Gizmos.DrawLine(_bottomLeft.position, _topLeft.position);
    }
}
