/*
 * Builds the citadel statistics list. On each activation it empties the items container. It then
 * adds a header widget and a row of stat widgets for each of four groups, in order: resources,
 * military, bonuses and miscellaneous. Resource rows carry a localized per-hour production figure
 * read from the local boosts bag, while other rows carry an empty value. On the first opening it
 * also asks the server for the user's statistics, which arrive asynchronously and are kept in a
 * field. Clicking any row opens the statistics info tab for that row's type and hands it whatever
 * statistics have been stored by then.
 */
using UnityEngine;

using I2.Loc;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.ResourceSystem;
using System;

public class Citadel_StatisticsTab : AnItemsTab
{
	[SerializeField]
	private GenericBindableWidget _category;

	[SerializeField]
	private GenericBindableWidget _item;

	/// <summary>
	/// Null until the server reply from the first activation arrives. The click handlers read it
	/// when clicked, not when their row is built, so rows built before the reply still pass the
	/// later value.
	/// </summary>
	private MyUserStatistics _myStatistics;

	protected override void ActivateCore(object data)
	{
		if (IsFirstTimeOpened)
		{
			Game.Rpc.GetMyStatistics(BelneVo.Flibustiers.Common.Api.Void.Instance).Then(FillServerStatistics, null, null);
		}
		// The container is emptied before every rebuild so that reactivating the tab does not
		// stack a second copy of every row.
		ClearContainer(_itemsContainer);
		FillResources();
		FillMilitary();
		FillBonuses();
		FillMisc();
		ResetScrollPosition(true);
		MakeBindReadyAndRebindAll();
	}

	private void FillServerStatistics(MyUserStatistics statistics)
	{
		_myStatistics = statistics;
		// Marks the tab as opened so later activations skip the server request.
		IsFirstTimeOpened = false;
	}

	private void FillResources()
	{
		AddCategory("Resources_Stat");
		// Casts enum values 0 through 4. Only this group gets its value text, from
		// GetResourcesPerHour.
		for (int i = 0; i <= 4; i++)
		{
			AddItem((CitadelStatisticsType)i, GetResourcesPerHour((CitadelStatisticsType)i));
		}
	}

	private void FillMilitary()
	{
		AddCategory("Military_Stat");
		// Six consecutive enum values, 5 through 10, added with no value text.
		for (int i = 5; i <= 10; i++)
		{
			AddItem((CitadelStatisticsType)i);
		}
	}

	private void FillBonuses()
	{
		AddCategory("Bonuses_Stat");
		AddItem(CitadelStatisticsType.Knowledge);
		AddItem(CitadelStatisticsType.Buildings);
		AddItem(CitadelStatisticsType.AllianceHalls);
	}

	private void FillMisc()
	{
		AddCategory("Misc_Stat");
		// Three consecutive enum values, 14 through 16, added with no value text.
		for (int i = 14; i <= 16; i++)
		{
			AddItem((CitadelStatisticsType)i);
		}
	}

	private void AddCategory(string titleKey)
	{
		GenericBindableWidget genericBindableWidget = SpawnWidget<GenericBindableWidget>(_itemsContainer, _category, true);
		genericBindableWidget.SetValue("Title", ScriptLocalization.Get(titleKey));
		genericBindableWidget.MakeBindReadyAndRebindAll();
	}

	private void AddItem(CitadelStatisticsType statType, string value = "")
	{
		GenericBindableWidget genericBindableWidget = SpawnWidget<GenericBindableWidget>(_itemsContainer, _item, true);
		genericBindableWidget.SetValue("Icon", GetIcon(statType));
		// The localization key is the enum name plus a suffix, so Knowledge becomes
		// "Knowledge_Stat".
		genericBindableWidget.SetValue("Title", ScriptLocalization.Get(statType + "_Stat"));
		genericBindableWidget.SetValue("Value", value);
		// The handler captures this row's statType, and it reads _myStatistics at click time.
		genericBindableWidget.Click += delegate
		{
			Game.UI.GetTab<Citadel_StatInfoTab>(WindowId.CitadelStatisticsInfo, 0).Open(statType, _myStatistics);
		};
		genericBindableWidget.MakeBindReadyAndRebindAll();
	}

	private AsyncSprite GetIcon(CitadelStatisticsType statType, string path = "")
	{
		string iconName = string.Empty;
		switch (statType)
		{
		case CitadelStatisticsType.Food:
			iconName = "stats_res_food";
			break;
		case CitadelStatisticsType.Lumbert:
			iconName = "stats_res_wood";
			break;
		case CitadelStatisticsType.Iron:
			iconName = "stats_res_iron";
			break;
		case CitadelStatisticsType.Stone:
			iconName = "stats_res_stone";
			break;
		case CitadelStatisticsType.Silver:
			iconName = "stats_res_silver";
			break;
		case CitadelStatisticsType.Attack:
			iconName = "stats_military_attack";
			break;
		case CitadelStatisticsType.Defense:
			iconName = "stats_military_defence";
			break;
		case CitadelStatisticsType.Espionage:
			iconName = "stats_military_scouts";
			break;
		case CitadelStatisticsType.Reinfocement:
			iconName = "stats_military_reinfortsments";
			break;
		case CitadelStatisticsType.Hero:
			iconName = "stats_military_hero";
			break;
		case CitadelStatisticsType.Misc:
			iconName = "stats_other_category";
			break;
		case CitadelStatisticsType.Knowledge:
			iconName = "stats_bonuses_knowledge";
			break;
		case CitadelStatisticsType.Buildings:
			iconName = "stats_bonuses_buildings";
			break;
		case CitadelStatisticsType.AllianceHalls:
			iconName = "stats_bonuses_alliance_halls";
			break;
		case CitadelStatisticsType.Influence:
			iconName = "stats_other_influence";
			break;
		case CitadelStatisticsType.ResourcesAid:
			iconName = "stats_other_convoys";
			break;
		case CitadelStatisticsType.Resources:
			iconName = "stats_other_resources";
			break;
		}
		// A type without a case leaves the name empty and gets a null icon instead of a load
		// attempt.
		if (string.IsNullOrEmpty(iconName))
		{
			return null;
		}
		return IconPreloader.LoadExternalSprite(iconName);
	}

	private string GetResourcesPerHour(CitadelStatisticsType type)
	{
		long productionPerHour = 0L;
		// Any type other than the five listed falls through with 0 and still gets a formatted
		// per-hour string.
		switch (type)
		{
		case CitadelStatisticsType.Food:
			productionPerHour = Game.State.BoostsBag.GetFoodProductionPerHour();
			break;
		case CitadelStatisticsType.Lumbert:
			productionPerHour = Game.State.BoostsBag.GetWoodProductionPerHour();
			break;
		case CitadelStatisticsType.Iron:
			productionPerHour = Game.State.BoostsBag.GetIronProductionPerHour();
			break;
		case CitadelStatisticsType.Stone:
			productionPerHour = Game.State.BoostsBag.GetStoneProductionPerHour();
			break;
		case CitadelStatisticsType.Silver:
			productionPerHour = Game.State.BoostsBag.GetSilverProductionPerHour();
			break;
		}
		// The number goes through DataFormatEx.ToCommaString and is placed into the localized
		// PerHour_Stat format string.
		return string.Format(ScriptLocalization.PerHour_Stat, DataFormatEx.ToCommaString(productionPerHour));
	}
}
