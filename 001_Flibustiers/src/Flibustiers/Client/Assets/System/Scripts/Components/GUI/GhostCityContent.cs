/*
 * Popup content with no behaviour of its own: Show only passes the data on to the base
 * PopupContent.
 */
using BelneVo.Flibustiers.Common.Api;
using Binding;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Core.Extensions;
using I2.Loc;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public class GhostCityContent : PopupContent
    {   

        protected override void Show(object data)
        {
            base.Show(data);
        }

    }
}
