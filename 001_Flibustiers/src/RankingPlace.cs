/// <summary>
/// Ranking tiers counted from 1: Gold 1, Silver 2, Bronse 3, Other 4.
/// </summary>
public enum RankingPlace
{
	Gold = 1,
	Silver,
	Bronse,
	Other
}
