/// <summary>
/// Equipment groups: sets, then the five single-piece kinds.
/// </summary>
public enum EquipmentKind
{
	Sets,
	Helmets,
	Armor,
	Weapon,
	Boots,
	Amulets
}
