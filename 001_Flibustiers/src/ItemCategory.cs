/// <summary>
/// Categories items fall into; Other catches the rest, Resources is zero.
/// </summary>
public enum ItemCategory
{
	Resources,
	TimeBooster,
	Equipment,
	VIPItem,
	ResBooster,
	HeroItem,
	Shield,
	ArmyBoosters,
	Material,
	Gem,
	Unit,
	Other
}
