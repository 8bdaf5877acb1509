/*
 * Declares an empty tab; all its behaviour comes from ATab.
 */
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

public class Equipment_ModifyItemTab : ATab
{
}
