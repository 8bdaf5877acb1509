/*
 * Popup content with no behaviour beyond its PopupContent base.
 */
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

public class ClanWarsCantParticipateContent : PopupContent
{
}
