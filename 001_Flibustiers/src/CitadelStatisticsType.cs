/// <summary>
/// Citadel statistics categories, from resources to combat and alliance figures.
/// </summary>
public enum CitadelStatisticsType
{
	Food,
	Lumbert,
	Iron,
	Stone,
	Silver,
	Attack,
	Defense,
	Espionage,
	Reinfocement,
	Hero,
	Misc,
	Knowledge,
	Buildings,
	AllianceHalls,
	Influence,
	ResourcesAid,
	Resources
}
