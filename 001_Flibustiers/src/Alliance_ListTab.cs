using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

/// <summary>
/// The alliance list tab of the AllianceCreate and Alliance windows (TabId.Alliance_ListTab). Its
/// openers only open it; it adds nothing to a plain tab.
/// </summary>
public class Alliance_ListTab : ATab
{
}
