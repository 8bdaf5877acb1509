/// <summary>
/// HUD layout by platform; lowercase none is the zero default.
/// </summary>
public enum HudKind
{
	none,
	Mobile,
	Standalone,
	WebGl
}
