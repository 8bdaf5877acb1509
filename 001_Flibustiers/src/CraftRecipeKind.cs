/// <summary>
/// The row kinds of the forge's recipe list: single equipment recipes or whole sets.
/// </summary>
public enum CraftRecipeKind
{
    Standard,
    Sets
}
