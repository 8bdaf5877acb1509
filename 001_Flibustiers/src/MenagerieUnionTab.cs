/*
 * Union tab for the menagerie, offered only when the city already has a Menagerie building.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;

public class MenagerieUnionTab : AUnionTab
{
    public override bool AvailableToShow(object data)
    {
        return Game.CityRoot.IsBuildingAlreadyExist(BuildingType.Menagerie);
    }
}
