/// <summary>
/// Battle side, where Attacker has value 0 and is therefore the default of an unset field.
/// </summary>
public enum BattleState
{
	Attacker,
	Defender
}
