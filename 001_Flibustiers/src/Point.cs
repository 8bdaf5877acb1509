using BelneVo.Flibustiers.Common.Api;

/// <summary>
/// A cell position on an integer grid: x is the column and y the row. Two points with the same
/// coordinates are equal, so points can key sets and maps.
/// </summary>
public struct Point
{
    public static readonly Point Zero = new Point(0, 0);

    public int x;
    public int y;

    public Point(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// A kingdom location names the same cell: X is the column and Y the row.
    /// </summary>
    public static implicit operator Point(KingdomLocation location)
    {
        return new Point(location.X, location.Y);
    }

    public static Point operator +(Point a, Point b)
    {
        return new Point(a.x + b.x, a.y + b.y);
    }

    /// <summary>
    /// Divides both coordinates with integer division, e.g. (7, 9) / 4 = (1, 2).
    /// </summary>
    public static Point operator /(Point a, int divisor)
    {
        return new Point(a.x / divisor, a.y / divisor);
    }

    /// <summary>
    /// Straight-line distance in cells, as KingdomLocation.DistanceTo measures it.
    /// </summary>
    public static float Distance(Point a, Point b)
    {
        float dx = b.x - a.x;
        float dy = b.y - a.y;
        return (float)System.Math.Sqrt(dx * dx + dy * dy);
    }

    public void SetTo(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public bool Equals(int x, int y)
    {
        return this.x == x && this.y == y;
    }

    public static bool operator ==(Point a, Point b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(Point a, Point b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is Point && this == (Point)obj;
    }

    public override int GetHashCode()
    {
        return (x * 397) ^ y;
    }

    public override string ToString()
    {
        return string.Format("({0}, {1})", x, y);
    }
}
