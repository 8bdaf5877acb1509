/*
 * Popup content type with no members of its own, so it inherits PopupContent's opening, showing
 * and closing behaviour unchanged.
 */
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents
{
    public class ModerationPopupContent : PopupContent
    {

    }
}
