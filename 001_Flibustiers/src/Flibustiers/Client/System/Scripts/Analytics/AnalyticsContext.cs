/*
 * Routes game analytics events to a fixed list of analytics strategies. Each Log method builds a
 * dictionary of event fields and hands it to LogEvent (every strategy except the excluded types)
 * or LogEventOnly (only the listed types). Both go through Tell, which filters the static
 * Analytics list by exact runtime type and, while IsAnalyticsDisabled is true, keeps only
 * strategies whose IsDebug is set. Tell<T> and Get<T> reach a single strategy by type instead. The
 * Once variants store a PlayerPrefs flag named after the event, so that event is sent only while
 * that key is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevToDev;
using Flibustiers.Client.Assets.Scripts.Services.Analytics;
using Flibustiers.Client.Assets.System.Scripts.Analytics;
using Flibustiers.Client.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.System.Scripts.Analytics
{
    ///<summary>
    /// All events keys must be placed in English language. (Locale = UK or US)
    /// </summary>
    public static class AnalyticsContext
    {
        /// <summary>
        /// Event names passed as eventName to every strategy; the Once helpers also use the same
        /// string as their PlayerPrefs key.
        /// </summary>
        public const string ETutorialProgress = "E_TutorialProgress";
        public const string ETutorialSkip = "E_TutorialSkip";
        public const string EHeroLevelChanged = "E_HeroLevelChanged";
        public const string EVipStatusChanged = "E_VipStatusChanged";
        public const string EItemBought = "E_ItemBought";
        public const string EIAPValidationSuccess = "E_IAPValidationSuccess";
        public const string EServerConnected = "E_ServerConnected";
        public const string EServerDisconnected = "E_ServerDisconnected";
		public const string ECityOpenedFirstTime = "E_CityOpenedFirstTime";
		public const string EResearchStarted = "E_ResearchStarted";
		public const string EBuildStarted = "E_BuildStarted";
		public const string ETrainStarted = "E_TrainStarted";
		public const string EBeastTrainStarted = "E_BeastTrainStarted";
		public const string ECombineMaterials = "E_CombineMaterials";
		public const string EFuseGem = "E_FuseGem";
		public const string ECraftEquipmentStarted = "E_CraftEquipmentStarted";
		public const string EIAPPurchaseSuccess = "E_IAPPurchaseSuccess";
		public const string EResearchBoost = "E_ResearchBoost";
		public const string ECraftEquipmentBoost = "E_CraftEquipmentBoost";
		public const string EBuildBoost = "E_BuildBoost";
		public const string EActiveBoosterChanged = "E_ActiveBoosterChanged";
		public const string EMarchStarted = "E_MarchStarted";
		public const string EMarchCancelled = "E_MarchCancelled";
		public const string EDailyBonusCollected = "E_DailyBonusCollected";
		public const string ESpecialOfferState = "E_SpecialOfferState";
		public const string EBundlesLoaded = "E_BundlesLoaded";
		public const string EArmyTrain = "E_ArmyTrain";
		public const string EArmyHeal = "E_ArmyHeal";
		public const string EArmyResurrect = "E_ArmyResurrect";
		public const string EArmyFromChest = "E_ArmyFromChest";
		public const string ECampaignAct = "E_CampaignAct";

		/// <summary>
		/// Base name only; LogGachaChestEvent appends a two-digit spin suffix before sending.
		/// </summary>
		public const string EGachaChest = "E_GachaChest";

		/// <summary>
		/// List order matters: Tell calls strategies in this order, and Get&lt;T&gt; returns the
		/// first entry assignable to T.
		/// </summary>
		private static readonly List<IAnalytics> Analytics = new List<IAnalytics>
		{
			new AppsFlyerAnalyticsStrategy(),
			new FacebookAnalytics(),
			new BackOfficeAnalyticsStrategy(),
			new DevToDevAnalyticsStrategy(),
			new GuruTraffAnalyticsStrategy(),
			new FirebaseAnalyticsStrategy(),
		};

		/// <summary>
		/// True only when the client is a debug build and the connected server also supports debug;
		/// then only IsDebug strategies receive events.
		/// </summary>
		private static bool IsAnalyticsDisabled => Game.IsDebug && Game.ServerInfo.SupportsDebug;

		/// <summary>
		/// A null filter means no restriction, but an empty one differs: an empty exclude removes
		/// nothing, while an empty only matches nothing. Matching uses GetType equality, so a
		/// subclass of a listed type is not matched, unlike Get&lt;T&gt; which uses "is". ToList
		/// makes the result a snapshot.
		/// </summary>
		public static IEnumerable<IAnalytics> AnalyticsFilter(IEnumerable<Type> exclude = null, IEnumerable<Type> only = null)
		{
			var result = Analytics
				.Where(a => exclude == null || !exclude.Any(e => e == a.GetType()))
				.Where(a => only == null || only.Any(e => e == a.GetType()))
				.ToList();
			return result;
		}

		public static void Tell(Action<IAnalytics> action, IEnumerable<Type> exclude = null, IEnumerable<Type> only = null)
		{
			if (action == null)
				return;

			// This branch runs outside Catch.Error, so an exception from a debug strategy
			// propagates to the caller.
			if (IsAnalyticsDisabled)
			{
				foreach (var analytics in AnalyticsFilter(exclude, only).Where(a => a.IsDebug))
					action(analytics);

				return;
			}
			// The whole loop is one action, so if one strategy throws, the strategies after it in
			// the list are not reached in that call.
			Catch.Error(() =>
			{
				foreach (var analytics in AnalyticsFilter(exclude, only))
					action(analytics);
			}, "Analytics error: {0}");
		}

		/// <summary>
		/// Unlike Tell, there is no Catch.Error wrapper and no type filter; a strategy that is not
		/// registered is silently skipped.
		/// </summary>
		public static void Tell<T>(Action<T> action) where T : IAnalytics
		{
			if (action == null)
				return;

			var analytics = Get<T>();
			if (analytics == null)
				return;

			if (IsAnalyticsDisabled && !analytics.IsDebug)
				return;

			action(analytics);
		}

		public static T Get<T>() where T : IAnalytics
		{
			foreach (var analytics in Analytics)
			{
				if (analytics is T)
					return (T) analytics;
			}
			// No registered strategy is assignable to T, so the result is null and Tell<T> returns
			// without acting.
			return default(T);
		}

		/// <summary>
		/// With no types given, params yields an empty array rather than null, so AnalyticsFilter
		/// matches nothing and no strategy receives the event.
		/// </summary>
		public static void LogEventOnly(string eventName, Dictionary<string, object> eventData = null,
			params Type[] onlyAnalytics)
		{
			Tell(a => a.LogEvent(eventName, eventData), only: onlyAnalytics);
		}

		private static void LogEventOnlyOnce(string eventName, Dictionary<string, object> eventData = null,
			params Type[] onlyAnalytics)
		{
			// The check runs before the flag is written, so events dropped in disabled mode leave
			// no flag and are still sent once on a later non-debug run.
			if (IsAnalyticsDisabled)
				return;

			if (PlayerPrefs.HasKey(eventName))
				return;

			// The flag is written and saved before logging, so if sending fails the event is still
			// treated as sent. The key is the bare event name, shared with LogEventOnce for the
			// same name.
			PlayerPrefs.SetString(eventName, $"{eventName} has been triggered already");
			PlayerPrefs.Save();
			LogEventOnly(eventName, eventData, onlyAnalytics);
		}

		///<summary>
		/// Logs events for each integration
		/// </summary>
		public static void LogEvent(string eventName, Dictionary<string, object> eventData = null,
			params Type[] except)
		{
			// Calling with no except types passes an empty array, which excludes nothing, so every
			// strategy gets the event.
			Tell(a => a.LogEvent(eventName, eventData), except);
		}

		///<summary>
		/// Logs event at the first time for each integration
		/// </summary>
		private static void LogEventOnce(string eventName, Dictionary<string, object> eventData = null)
		{
			if (IsAnalyticsDisabled)
				return;

			if (PlayerPrefs.HasKey(eventName))
				return;

			PlayerPrefs.SetString(eventName, $"{eventName} has been triggered already");
			PlayerPrefs.Save();
			LogEvent(eventName, eventData);
		}

		/// <summary>
		/// Two separate passes: every strategy runs Init before any strategy receives SetUserId.
		/// </summary>
		public static void Init(string userId)
		{
			Tell(a => a.Init());
			Tell(a => a.SetUserId(userId));
		}

		public static void OnApplicationQuit()
		{
			Tell(a => a.OnApplicationQuit());
		}

		public static void LogPayment(PurchaseEventArgs eventArgs, BankOffer bankOffer, double priceInUSD,
			string analyticsPackName)
		{
			Tell(a => a.LogPayment(eventArgs, bankOffer, priceInUSD, analyticsPackName));
		}

		#region Army

		/// <summary>
		/// This goes only to PrireVoAnalyticsStrategy, which is not in the registered list, so
		/// AnalyticsFilter matches nothing as the list stands. A null actionKind is sent as an
		/// empty string.
		/// </summary>
		public static void LogArmyEvent(string eventName, ulong count, CombatUnitKind kind, int tier,
			ActionKind? actionKind)
		{
			// The dictionary is built in the caller, before Tell runs, so a failure there is not
			// covered by Catch.Error.
			LogEventOnly(
				eventName, new Dictionary<string, object>
				{
					{"count", count}, {"unitKind", kind}, {"unitTier", tier},
					{"ationKind", actionKind == null ? string.Empty : actionKind.ToString()}
				},
				typeof(PrireVoAnalyticsStrategy));
		}

		#endregion

		#region Playwar

		/// <summary>
		/// DevToDevAnalyticsStrategy also gets a dedicated Tutorial call with the step id. That
		/// call goes through Get directly, so it bypasses both the debug gate and Catch.Error.
		/// </summary>
		public static void LogTutorialProgressEvent(int tutorialStepId)
		{
			LogEvent(ETutorialProgress, new Dictionary<string, object> {{ "stepId", tutorialStepId } });
			Get<DevToDevAnalyticsStrategy>().Tutorial(tutorialStepId);
		}

		public static void LogHeroLevelChangedEvent(uint newLevel)
		{
			LogEvent(EHeroLevelChanged, new Dictionary<string, object>
			{
				{"newLevel", newLevel},
			});
		}

		public static void LogVipStatusChangedEvent(uint vipLevel, bool isVipStatusActive)
		{
			LogEvent(EVipStatusChanged, new Dictionary<string, object>
			{
				{"vipStatusLevel", vipLevel},
				{"vipStatusIsActive", isVipStatusActive},
			});
		}

		public static void LogItemBoughtEvent(ulong itemGoldPrice, ulong goldLeft, ItemKind itemKind, string croppedId)
		{
			LogEvent(EItemBought, new Dictionary<string, object>
			{
				{"goldAmount", itemGoldPrice},
				{"goldLeft", goldLeft},
				{"itemType", itemKind},
				{"itemName", croppedId},
			});
		}

		public static void LogIAPValidationSuccessEvent(string productId)
		{
			LogEvent(EIAPValidationSuccess, new Dictionary<string, object> {{"productId", productId}});
		}

		public static void LogServerConnectedEvent(string advertisingId)
		{
			LogEvent(EServerConnected, new Dictionary<string, object> {{"advertisingId", advertisingId}});
		}

		/// <summary>
		/// Connection type is read from Application.internetReachability at the time of logging,
		/// not at the moment of disconnect.
		/// </summary>
		public static void LogServerDisconnectedEvent(string reason)
		{
			LogEvent(EServerDisconnected, new Dictionary<string, object>
			{
				{"Reason", reason},
				{"ConnectionType", Application.internetReachability},
			});
		}

		public static void LogCityOpenedFirstTimeEvent()
		{
			// No event data; sent only the first time this device records the key
			// E_CityOpenedFirstTime.
			LogEventOnce(ECityOpenedFirstTime);
		}

		public static void LogResearchStartedEvent(string researchId, int newLevel, int academyLevel, bool forGold)
		{
			LogEvent(EResearchStarted, new Dictionary<string, object>
			{
				{"researchId", researchId},
				{"newLevel", newLevel},
				{"academyLevel", academyLevel},
				{"forGold", forGold}
			});
		}

		public static void LogBuildStartedEvent(BuildingType buildingType, int newLevel, int citadelLevel, int cellId, bool forGold)
		{
			LogEvent(EBuildStarted, new Dictionary<string, object>
			{
				{"buildingType", buildingType},
				{"newLevel", newLevel},
				{"citadelLevel", citadelLevel},
				{"cellId", cellId},
				{"forGold", forGold}
			});
		}

		/// <summary>
		/// unitType is sent as its ToString name, whereas most other methods put enum values into
		/// the dictionary as enum objects.
		/// </summary>
		public static void LogTrainStartedEvent(CombatUnitType unitType, ulong amount, int barracksLevel, bool forGold)
		{
			LogEvent(ETrainStarted, new Dictionary<string, object>
			{
				{"unitType", unitType.ToString()},
				{"unitAmount", amount},
				{"barracksLevel", barracksLevel},
				{"forGold", forGold}
			});
		}

		public static void LogBeastTrainStartedEvent(CombatUnitType unitType, ulong amount, int menagerieLevel, bool forGold)
		{
			LogEvent(EBeastTrainStarted, new Dictionary<string, object>
			{
				{"unitType", unitType.ToString()},
				{"unitAmount", amount},
				{"menagerieLevel", menagerieLevel},
				{"forGold", forGold}
			});
		}

		/// <summary>
		/// newRarity is the rarity after combining: M is reported unchanged, and any other value is
		/// reported one enum step higher, so a rarity whose underlying value is 2 is sent as 3.
		/// </summary>
		public static void LogCombineMaterialsEvent(string materialId, ItemRarityKind currentRarity, int forgeLevel)
		{
			LogEvent(ECombineMaterials, new Dictionary<string, object>
			{
				{"materialId", materialId},
				{"newRarity", currentRarity == ItemRarityKind.M ? currentRarity : currentRarity + 1},
				{"forgeLevel", forgeLevel},
			});
		}

		public static void LogFuseGemEvent(string gemId, ItemRarityKind currentRarity, int workshopLevel, bool forGold)
		{
			LogEvent(EFuseGem, new Dictionary<string, object>
			{
				{"gemId", gemId},
				{"newRarity", currentRarity == ItemRarityKind.M ? currentRarity : currentRarity + 1},
				{"workshopLevel", workshopLevel},
				{"forGold", forGold}
			});
		}

		public static void LogCraftEquipmentStartedEvent(string equipmentId, EquipmentSlot equipmentType, int forgeLevel,
			bool forGold)
		{
			LogEvent(ECraftEquipmentStarted, new Dictionary<string, object>
			{
				{"equipmentId", equipmentId},
				{"equipmentType", equipmentType},
				{"forgeLevel", forgeLevel},
				{"forGold", forGold}
			});
		}

		/// <summary>
		/// lootContent joins items as "id:count" separated by semicolons, for example two items
		/// give "A:100;B:5". An empty sequence gives an empty string, and a null sequence throws in
		/// Select before Tell runs.
		/// </summary>
		public static void LogIAPPurchaseSuccessEvent(string transactionId, string price, BankBundleType2 productName,
			IEnumerable<InventoryItem> lootContentItems, double multiplier, double approxPriceUSD)
		{
			LogEvent(EIAPPurchaseSuccess, new Dictionary<string, object>
			{
				{"transactionId", transactionId},
				{"price", price},
				{"productName", productName},
				{"lootContent", string.Join(";", lootContentItems.Select(x => x.Itemid + ":" + x.Count).ToArray())},
				{"multiplier", multiplier},
				{"approxPriceUSD", approxPriceUSD}
			});
		}

		public static void LogBankOpenEvent(string transactionId, string price, BankBundleType2 productName,
			IEnumerable<InventoryItem> lootContentItems, double multiplier, double approxPriceUSD)
		{
			LogEvent(EIAPPurchaseSuccess, new Dictionary<string, object>
			{
				{"transactionId", transactionId},
				{"price", price},
				{"productName", productName},
				{"lootContent", string.Join(";", lootContentItems.Select(x => x.Itemid + ":" + x.Count).ToArray())},
				{"multiplier", multiplier},
				{"approxPriceUSD", approxPriceUSD}
			});
		}

		public static void LogResearchBoostEvent(string researchId, int newLevel, string jumpValue)
		{
			LogEvent(EResearchBoost, new Dictionary<string, object>
			{
				{"researchId", researchId},
				{"newLevel", newLevel},
				{"jumpValue", jumpValue},
			});
		}

		public static void LogCraftEquipmentBoostEvent(string equipmentId, EquipmentSlot equipmentType, string jumpValue)
		{
			LogEvent(ECraftEquipmentBoost, new Dictionary<string, object>
			{
				{"equipmentId", equipmentId},
				{"equipmentType", equipmentType},
				{"jumpValue", jumpValue},
			});
		}

		public static void LogBuildBoostEvent(BuildingType buildingType, int newLevel, string jumpValue)
		{
			LogEvent(EBuildBoost, new Dictionary<string, object>
				{
					{"buildingType", buildingType},
					{"newLevel", newLevel},
					{"jumpValue", jumpValue}
				});
		}

		public static void LogActiveBoosterChangedEvent(string boosterId, string boosterName, string boosterValue)
		{
			LogEvent(EActiveBoosterChanged, new Dictionary<string, object>
				{
					{"boosterId", boosterId},
					{"boosterName", boosterName},
					{"boosterValue", boosterValue}
				});
		}

		public static void LogMarchStartedEvent(MarchKind marchKind, KingdomCellObjectType targetType,
			string targetCoordinates, bool isHeroChosen)
		{
			LogEvent(EMarchStarted, new Dictionary<string, object>
			{
				{"marchKind", marchKind},
				{"targetType", targetType},
				{"targetCoordinates", targetCoordinates},
				{"isHeroChosen", isHeroChosen},
			});
		}

		public static void LogMarchCancelledEvent(MarchKind marchKind, KingdomCellObjectType targetType,
			string targetCoordinates, bool isHeroChosen)
		{
			LogEvent(EMarchCancelled, new Dictionary<string, object>
			{
				{"marchKind", marchKind},
				{"targetType", targetType},
				{"targetCoordinates", targetCoordinates},
				{"isHeroChosen", isHeroChosen}
			});
		}

		public static void LogDailyBonusCollectedEvent(int day, int week)
		{
			LogEventOnly(EDailyBonusCollected,
				new Dictionary<string, object> {{"day", day}, {"week", week}},
				typeof(PlaywarAnalyticsStrategy));
		}

		public static void LogCampaignActFinishedEvent(string stepId)
		{
			LogEventOnly(ECampaignAct, new Dictionary<string, object> {{"stepId", stepId}},
				typeof(PlaywarAnalyticsStrategy));
		}

		public static void LogAppLaunchedEvent()
		{
			LogEventOnly("E_AppLaunched", new Dictionary<string, object>
			{
				{"DeviceId", SystemInfo.deviceUniqueIdentifier}
			}, typeof(PlaywarAnalyticsStrategy));
		}

		public static void LogSpecialOfferEvent(string offerStepId)
		{
			LogEventOnly(ESpecialOfferState, new Dictionary<string, object> {{"stepId", offerStepId}},
				typeof(PlaywarAnalyticsStrategy));
		}

		public static void LogBundlesLoaded()
		{
			// Combines the once-per-key flag with the only-listed-types filter and sends no event
			// data.
			LogEventOnlyOnce(EBundlesLoaded, null, typeof(PlaywarAnalyticsStrategy));
		}

		#endregion

		#region Gacha

		public static void LogGachaChestEvent(int spin, ItemRarityKind currentRarity)
		{
			// Spin is left-padded to two digits, so spin 3 gives "E_GachaChest_03" and spin 12
			// gives "E_GachaChest_12". Three or more digits are kept as is, so 123 gives "_123".
			string eventName = $"{EGachaChest}_{spin.ToString().PadLeft(2, '0')}";
			LogEvent(eventName, new Dictionary<string, object> {{"Rarity", currentRarity}});
		}

		#endregion

		#region Tutorial

		public static void LogTutorialEvent(string eventName)
		{
			LogEventOnly("Tutorial ", new Dictionary<string, object>
			{
				{"step_key", eventName}
			}, typeof(BackOfficeAnalyticsStrategy));
		}

		#endregion

		#region Dorbero

		/// <summary>
		/// Each Tell&lt;T&gt; applies the debug gate to its own strategy independently, so in
		/// disabled mode only the strategies marked IsDebug receive the one-shot event.
		/// </summary>
		public static void LogDorberoEvent(DorberoEventKind eventKind)
		{
			Tell<FacebookAnalytics>(fb => fb.LogEventOneShot(eventKind));
			Tell<AppsFlyerAnalyticsStrategy>(af => af.LogEventOneShot(eventKind));
		}

		#endregion

		#region BackOffice

		public static void LogOpenBankEvent(object data)
		{
			var eventInfo = new Dictionary<string, object>();

			// An ItemId argument marks an automatic open: IsAuto is 1, with the item's string and
			// category as the trigger. Any other value, including null, is treated as a manual
			// store open with trigger "store".
			if (data != null && data is ItemId)
			{
				var itemId = (ItemId) data;
				eventInfo.Add("IsAuto", 1);
				eventInfo.Add("TriggerID", itemId.Str);
				eventInfo.Add("TriggerSourceID", itemId.ToCategory());
			}
			else
			{
				eventInfo.Add("IsAuto", 0);
				eventInfo.Add("TriggerID", "store");
				eventInfo.Add("TriggerSourceID", "store");
			}

			// Alliance id is 0 when the user has no alliance. The remaining fields are read from
			// Game.State and Game.ServerInfo at call time.
			var allianceId = Game.State.AlliancesManager.UserHasAlliance ? Game.State.AlliancesManager.UserAllianceId.Id : 0;
			eventInfo.Add("AlianceID", allianceId);
			eventInfo.Add("KingdomID", Game.State.StartUserInfo.NativeKingdomId);
			eventInfo.Add("CaptainLevel", Game.State.Hero.HeroInfo.Level);
			eventInfo.Add("MainBuildingLevel", Game.State.City.CitadelLevel);
			eventInfo.Add("BalanceVersion", Game.ServerInfo.GdVersion.ToString());

			AnalyticsContext.LogEventOnly("BankOpen", eventInfo, typeof(BackOfficeAnalyticsStrategy));
		}

		public static void LogTriggeredOfferShow(BankOffer offer)
		{
			LogTriggeredOffer(true, offer, false);
		}

		public static void LogTriggeredOfferBuy(BankOffer offer, bool immediately)
		{
			LogTriggeredOffer(false, offer, immediately);
		}

		/// <summary>
		/// Shared body for the show and buy variants: show sends Status "OfferAvailable" with no
		/// BuyAction key, and buy sends "BuyOffer" plus BuyAction.
		/// </summary>
		private static void LogTriggeredOffer(bool show, BankOffer offer, bool immediately)
		{
			var data = new Dictionary<string, object>();
			data.Add("Status", show ? "OfferAvailable" : "BuyOffer");
			data.Add("TriggerCategoryId", offer.TriggeredOfferType.ToString());
			if (!show)
			{
				data.Add("BuyAction", immediately ? "immediately_buy" : "shop_buy");
			}

			// For example, MultiplierWeight 2, BundleType2 X and PriceTier 3 give "trigger_2_X_3".
			data.Add("ProductId",
				"trigger" + "_" + offer.MultiplierWeight + "_" + offer.BundleType2 + "_" +
				offer.PriceTier);


			var price = 0f;

			// If the tier lookup or the USD price search throws, for example when no USD entry
			// exists, the exception is logged and PriceInUsd stays 0, so the event is still sent.
			try
			{
				var priceData = Game.Data.GetPriceDataByTier(offer.PriceTier);
				price = (float) priceData.Prices.Find(i => i.Currency == (int)Currency.Usd).Amount;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}


			data.Add("PriceInUsd", price);
			data.Add("CaptainLevel", Game.State.Hero.HeroInfo.Level);
			data.Add("MainBuildingLevel", Game.State.City.CitadelLevel);

			// Here the alliance id comes from a null check on UserAllianceInfo rather than
			// UserHasAlliance; it is 0 when that info is null.
			var allianceId = Game.State.AlliancesManager.UserAllianceInfo == null
				? 0
				: Game.State.AlliancesManager.UserAllianceInfo.AllianceId.Id;
			data.Add("AllianceID", allianceId);
			data.Add("KingdomID", Game.State.StartUserInfo.NativeKingdomId);
			data.Add("BalanceVersion", Game.ServerInfo.GdVersion.ToString());

			AnalyticsContext.LogEventOnly("SpecialTriggerOffer", data, typeof(BackOfficeAnalyticsStrategy));
		}

		#endregion
	}
}
