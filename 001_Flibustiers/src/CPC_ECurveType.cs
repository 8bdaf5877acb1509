/// <summary>
/// Curve choice: ease in and out, linear, or custom.
/// </summary>
public enum CPC_ECurveType
{
	EaseInAndOut,
	Linear,
	Custom
}
