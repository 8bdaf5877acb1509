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
