/// <summary>
/// Cache tab mode: showing info or inserting a gem.
/// </summary>
public enum CacheTabState
{
	Info,
	InsertingGem
}
