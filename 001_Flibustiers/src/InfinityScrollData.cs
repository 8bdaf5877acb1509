/// <summary>
/// Empty base type for scroll entries; the scroll looks them up with IndexOf.
/// </summary>
public abstract class InfinityScrollData
{

}
