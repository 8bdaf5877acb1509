/*
 * Drives a popup for one alliance hall: its capture status, owning alliance, boosts and shield
 * timer, plus buttons that lead to spy, attack, joint attack and reinforcement flows. Show chooses
 * the hall in one of two ways. If an AllianceHallId is passed, it shows that single hall. If no
 * data is passed, it uses tab mode (MultiplyMode) and picks from the manager's hall list by the
 * selected tab index. Init copies the chosen hall into _info, _infoFull and _boostList, and every
 * bindable reads those fields, so Init must run before binding. Capture, hall-state and calendar
 * notifications are tied to the popup's lifetime and refresh the cached shield event and bindings.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom {
	public class AllianceHallPopUpContent : PopupContent 
	{
		/// <summary>
		/// The button panel switches on these states; PopupButtonsState picks one of them on each
		/// rebind.
		/// </summary>
		public enum ButtonsState
		{
			NotInAlliance,
			ActiveShield,
			IsMyHall,
			CanAttack,
			EmptyEvent
		}
		
		AllianceHallInfoCropped _info;
		AllianceHallEssentialInfo _infoFull;
		CalendarItemData _calendarEvent;
		List<SimpleBoostValue> _boostList;

		[Bindable]
		bool MultiplyMode { get; set; }


		[Bindable(ReturnType = typeof(ButtonsState))]
		Enum PopupButtonsState 
		{ 
			// Checks run in priority order: a missing shield event wins over an active shield,
			// which wins over not being in an alliance, which wins over owning the hall. So a
			// player outside any alliance still gets ActiveShield while the hall's shield is up.
			get 
			{
				if (Game.State.EventsCalendarManager.GetShieldEvent() == null)
					return ButtonsState.EmptyEvent;
				if (Game.State.AllianceHallManager.ShieldIsUp(_info.HallId))
					return ButtonsState.ActiveShield;
				if (Game.State.AlliancesManager.UserAllianceInfo == null)
					return ButtonsState.NotInAlliance;
				if (Game.State.AlliancesManager.IsMyAlliance(_info.AllianceInfoCropped))
					return ButtonsState.IsMyHall;
				return ButtonsState.CanAttack;
			}
		}
		[Bindable]
		bool ShieldIsActive { get { return false; } }
		[Bindable]
		AsyncSprite BackgroundImage { get { return IconPreloader.LoadBackground(_info); } }

		[Bindable]
		AsyncSprite AllianceHallPreview { get { return IconPreloader.LoadAHPreview(_info); } }

		[Bindable]
		string HallName { get { return _info.GetLocalizedName(); } }

		[Bindable]
		bool IsCaptured { get { return _info.AllianceInfoCropped != null; } }

		[Bindable]
		bool IsCapturedByMyAlliance { get { return Game.State.AlliancesManager.IsMyAlliance(_info.AllianceInfoCropped); } }

		[Bindable]
		bool InAlliance { get { return Game.State.AlliancesManager.UserAllianceInfo != null; } }

		/// <summary>
		/// Expects a captured hall (AllianceInfoCropped set), unlike AllianceBanner below, which
		/// returns null for an uncaptured one.
		/// </summary>
		[Bindable]
		string AllianceName { get { return _info.AllianceInfoCropped.GetNameWithTag(); } }

		[Bindable]
		AllianceBanner AllianceBanner { get { return _info.AllianceInfoCropped == null? null: _info.AllianceInfoCropped.AllianceBanner; } }

		[Bindable]
		string Location { get { return _info.Location.ToTagString(); } }

		[SerializeField]
		BoostItemWidget _boost;
		[SerializeField]
		GenericAllianceBannerWidget _allianceBanner;

		[Bindable]
		bool TabIsActive(int index) 
		{
			// Tab indexes are compared with the raw AllianceHallIndex value held in _selectedHall.
			return index == _selectedHall;
		}

		/// <summary>
		/// Starting tab in tab mode; Show switches it to CityHall when the popup is reached by
		/// moving back, and SelectTab overwrites it.
		/// </summary>
		int _selectedHall = (int)AllianceHallIndex.B;

		[Bindable]
		string ShieldTimer
		{
			get
			{
				// With no shield event cached by CheckAHState, the timer shows a fixed zero.
				if (_calendarEvent == null)
					return "0:00";
				TimeSpan time;
				// FinishTime is read as UTC ticks, and subtracting the current UTC ticks gives the
				// time left; a finish one hour ahead gives a one-hour span, formatted with days
				// enabled.
				var finish = new TimeSpan(_calendarEvent.FinishTime());
				time = finish.Subtract(new TimeSpan(DateTime.UtcNow.Ticks));
				return time.ToTimerStr(displayDays: true);
			}
		}

		[Bindable]
		Collection AHBoostCollection { get { return new Collection(_boostList); } }
		
		protected override void Show(object data)
		{
			// Null data means tab mode; any other data is taken as the AllianceHallId of one
			// specific hall.
			if (data == null)
			{
				MultiplyMode = true;
				// Moving back through UI history opens the CityHall tab rather than the last
				// selection.
				if (Game.UI.Manager.GetHistoryDirection() == UIHistoryMoveDirection.Backward)
				{
					_selectedHall = (int)AllianceHallIndex.CityHall;
				}
				Init(Game.State.AllianceHallManager.AllianceHalls.Find(item => item.Info.HallId.Id == _selectedHall));
			}
			else
			{
				MultiplyMode = false;
				var localData = data as AllianceHallId;
				Init(Game.State.AllianceHallManager.GetAllianceHallInfo(localData));
			}
			// A capture rebinds everything, while state and calendar changes first refresh the
			// cached shield event through CheckAHState.
			Game.State.AllianceHallManager.SubscribeOnAHCaptured(LifetimeDefinition.Lifetime,
																 id => { MakeBindReadyAndRebindAll(); });
			Game.State.AllianceHallManager.SubscribeOnAHStatesChanged(LifetimeDefinition.Lifetime,
																	  state => { CheckAHState(); });
			Game.State.EventsCalendarManager.ListenEventsCalendarChanged(LifetimeDefinition.Lifetime, CheckAHState);
			base.Show(data);
			// Runs after Init has loaded the hall, so every bindable reads the newly chosen hall.
			MakeBindReadyAndRebindAll();
		}

		/// <summary>
		/// Keeps both the cropped and the full hall record, makes the banner clickable for the
		/// capturing alliance, loads the hall's boosts and refreshes the shield event, which also
		/// rebinds.
		/// </summary>
		private void Init(AllianceHallEssentialInfo info)
		{
			_info = info.Info;
			_infoFull = info;
			_allianceBanner.SetBannerClickable(_info.CapturedBy);
			_boostList = _info.GetAllianceHallBoost();
			CheckAHState();
		}

		/// <summary>
		/// Initializes a spawned boost widget from a SimpleBoostValue item; items of any other type
		/// leave the widget untouched.
		/// </summary>
		public void SetupBoosts(GameObject gameObject, object data, bool isNew)
		{
			BoostItemWidget boost = gameObject.GetComponent<BoostItemWidget>();
			if (data is SimpleBoostValue)
			{
				boost.Initialize(data as SimpleBoostValue);
			}
		}

		/// <summary>
		/// Shared handler for state and calendar notifications: caches the current shield event for
		/// ShieldTimer and refreshes bindings.
		/// </summary>
		private void CheckAHState()
		{
			_calendarEvent = Game.State.EventsCalendarManager.GetShieldEvent();
			RebindAll();
		}

		public void SelectTab(int index)
		{
			// Takes an AllianceHallIndex value, then reloads the hall with that id and rebinds.
			_selectedHall = index;
			SetActiveTab();
		}

		private void SetActiveTab()
		{
			Init(Game.State.AllianceHallManager.AllianceHalls.Find(item => item.Info.HallId.Id == _selectedHall));
			MakeBindReadyAndRebindAll();
		}

		public void ShowAllianceHallInfo()
		{
			_info.ShowInfo();
		}

		/// <summary>
		/// Spy and Attack both open the army chooser tab with the hall's location and id; only the
		/// chosen mode differs.
		/// </summary>
		public void Spy()
		{
			Game.UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy).OpenSpyAllianceHall(_info.Location, _info.HallId);
		}

		public void Attack()
		{
			Game.UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy).OpenAttackAllianceHall(_info.Location, _info.HallId);
		}

		public void JointAttack()
		{
			bool isInAlliance = Game.State.AlliancesManager.UserAllianceInfo != null;
			bool haveSow = Game.State.City.BuildingContstructed(BuildingType.ShrineOfWar);
			bool hasRights =  Game.State.AlliancesManager.AllianceActionIsAllowed(AllianceManagementActionType.StartJointAttack);
			// The onslaught setup opens only when the player is in an alliance, has built the
			// Shrine of War and holds the StartJointAttack right. Otherwise the refusal popup
			// receives all three flags, plus a marker that the target is an alliance hall.
			if (isInAlliance && haveSow && hasRights )
			{
				Game.UI.OpenPopup(PopupId.OnslaughtBeginPopup,
								  new OnslaughtBeginContent.Data
								  {
									  Location = _info.Location,
									  HallId = _info.HallId
								  });
				return;
			}
			else
			{
				Game.UI.OpenPopup(PopupId.CantOnslaughtPopup,
									new CantOnslaughtContent.CantOnslaughtData {
										HaveShrineOfWar = haveSow, 
										YouInAlliance = isInAlliance,
										HasRights = hasRights,
										IsAllianceHallOnslaught = true
									});
			}
		}
		public void SendReinforcement()
		{
			Game.UI.GetTab<ChooseArmyTab>(WindowId.ChooseArmy).OpenReinforcementAllianceHall(_info.Location, _info.HallId,true);
		}

		public void GotoCoordinate()
		{
			_info.Location.Open();
		}
	}
}
