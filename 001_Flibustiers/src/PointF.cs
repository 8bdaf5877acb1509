/// <summary>
/// A position on the plane with float coordinates. It is a class so a caller can hand one in to
/// be overwritten instead of allocating a new one.
/// </summary>
public class PointF
{
    public static readonly PointF Zero = new PointF(0f, 0f);

    public float x;
    public float y;

    public PointF(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public PointF SetTo(float x, float y)
    {
        this.x = x;
        this.y = y;
        return this;
    }

    public override string ToString()
    {
        return string.Format("({0}, {1})", x, y);
    }
}
