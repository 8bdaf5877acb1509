/// <summary>
/// Kinds of map location; Undefined is last, not the zero default.
/// </summary>
public enum ELocationType
{
	Town,
	Farmlands,
	GoldFields,
	IronDeposits,
	SilverAltar,
	HewersCamp,
	LumberjacksShed,
	Invader,
	InvadersLair,
	Ruins,
	Undefined
}
