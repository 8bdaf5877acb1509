/// <summary>
/// The tab buttons of the hero house window, by tab index (tab 1 is the hero's equipment doll).
/// </summary>
public enum MenuButton
{
    Equipment = 1,
}
