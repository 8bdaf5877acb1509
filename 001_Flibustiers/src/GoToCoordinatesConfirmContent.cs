/*
 * Confirmation popup for jumping to map coordinates. Show takes a Data holding the target location
 * and a callback, Coordinates renders the location as "X:.., Y:..", and the go button runs the
 * callback and closes the popup.
 */
using System;
using Binding;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;

public class GoToCoordinatesConfirmContent : PopupContent
{
    public class Data
    {
        public KingdomLocation Location;
        public Action SuccessCallback;
    }

    private Data _data;

    [Bindable]
    private string Coordinates
    {
        get
        {
            if (_data == null || _data.Location == null)
            {
                return string.Empty;
            }
            return string.Format("X:{0}, Y:{1}", _data.Location.X, _data.Location.Y);
        }
    }

    protected override void Show(object data)
    {
        _data = data as Data;
        // Null or wrongly typed data returns before binding and before base.Show.
        if (_data == null)
        {
            return;
        }
        MakeBindReadyAndRebindAll();
        base.Show(data);
    }

    public void OnGoToClick()
    {
        // The callback is optional; the popup closes either way.
        if (_data != null && _data.SuccessCallback != null)
        {
            _data.SuccessCallback();
        }
        CloseSelf();
    }
}
