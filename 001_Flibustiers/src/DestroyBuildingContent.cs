/*
 * Popup for removing the city building on a given cell, either at once by spending a
 * building-removal card or over time through a server deconstruction order. Show must run first:
 * it stores the cell, validates the building's requirements and picks the card item, and the bound
 * properties and both action methods read that stored state. Server replies arrive through promise
 * callbacks that close the UI on success or route errors.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.RequirementsSystem;
using JetBrains.Annotations;
using AsyncSprite = UnityEngine.AsyncSprite;

public class DestroyBuildingContent : PopupContent
{
    /// <summary>
    /// Cell received in Show; both RPCs send it, so the actions depend on Show having stored a
    /// non-null value.
    /// </summary>
    private CityCellId _cellId;
    private ValidationResult _validationResult;
    private ItemId _card;


    /// <summary>
    /// Displays half of the validated time, e.g. a TimeInSecs of 3600 shows 1800 seconds formatted
    /// as a time string; before validation it shows an empty string.
    /// </summary>
    [Bindable]
    private string TimeCost
    {
        get { return _validationResult == null ? string.Empty : (_validationResult.TimeInSecs / 2).ToTimeString(false); }
    }

    [Bindable]
    private AsyncSprite BoostIcon
    {
        get { return IconPreloader.LoadIcon(_card, false); }
    }

    /// <summary>
    /// Reads the live inventory count on every rebind, so the text follows purchases made while the
    /// popup is open.
    /// </summary>
    [Bindable]
    private string CardHaveCount
    {
        get { return ScriptLocalization.YouHave_Hint + " x" + Game.State.Inventory.Get(_card.Str); }
    }
	
	protected override void Show(object data)
	{
	    // A direct cast, so data of another type throws, while null passes and is caught by the
	    // check below.
	    _cellId = (CityCellId)data;
	    if (_cellId == null)
	    {
	        // Returning here skips base.Show, so the popup is not shown without a cell.
	        return;
	    }
	    var building = Game.State.City.GetCell(_cellId).Building;

        // Requirements are checked for the building's current type and level at the current game
        // time; TimeCost reads the result.
        _validationResult = Game.RequirementsManager.ValidateBuildingRequirements(building.BuildingType, building.Level, Game.TimeSource.Now);
        _card = ItemId.Make(ItemKind.CardDeleteBuilding);

        // Properties must be bound before base.Show so the first frame shows this cell's values.
        MakeBindReadyAndRebindAll();
	    base.Show(data);
	}

	public void DestryImmediate()
	{
	    // With no card in the inventory the player is sent to the buy-card popup for that card
	    // kind instead of calling the server.
	    var boostCard = Game.State.Inventory.GetEx(ItemKind.CardDeleteBuilding.ToString());
        if (boostCard.Count == 0)
        {
            Game.UI.OpenPopup(PopupId.BuyCardPopup, new BuyCardContent.Data { itemKind = boostCard.Kind });
            return;
        }

	    DestroyBuildingWithCard();
	}
    

	private void DestroyBuildingWithCard()
	{
	    Game.Rpc.DestroyBuildingImmediately(_cellId)
	        .Then(res =>
            {
                if (res.Result)
                {
                    // Success closes every open UI window, not just this popup; a failed result is
                    // ignored here.
                    Game.UI.Manager.CloseAll();
                }
            });
	}

	
    public void DestroyInTime()
    {
        Game.Rpc.DeconstructBuilding(_cellId)
            .Then(res =>
            {
                if (!res.Result)
                {
                    // A busy build queue is not shown as an error; the task queue window opens so
                    // the player can see what blocks the order.
                    if (res.ErrorMessageId == ErrorMessageId.BuildQueueIsNotEmpty)
                    {
                        Game.UI.Manager.GetTab(WindowId.TaskQueue, 0).Open();
                    }
                    else
                    {
                        Game.UI.Manager.ShowError(res.ErrorMessageId);
                    }
                }
                else
                {
                    CloseSelf();
                }
            });
    }
}
