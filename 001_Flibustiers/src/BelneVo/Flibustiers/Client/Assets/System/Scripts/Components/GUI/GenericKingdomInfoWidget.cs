/*
 * Fills a kingdom card with its name, top alliance, stats, creation date and a text listing why
 * relocation is blocked. Init stores the kingdom info, sets the detail panel's visibility,
 * initializes the emblem, builds that reason text from the kingdoms map manager and then rebinds.
 * MoveToKingdom uses the text as a gate: when any reason exists it only toggles the detail panel,
 * and otherwise it asks the map manager to move. OpenDetailInfo toggles the panel, reports the
 * kingdom id or int.MinValue to the optional callback, and plays a fade and scale tween when the
 * panel opens.
 */
namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	using Binding;

	using I2.Loc;

	using Flibustiers.Client.Assets.Scripts.Components.GUI.Kingdom;
	using global::Flibustiers.Client.Assets.System.Core;
	using global::Flibustiers.Client.Assets.System.Core.Extensions;
	using global::Flibustiers.Client.System.Core.Extensions;

	using BelneVo.Flibustiers.Common.Api;
	using BelneVo.Flibustiers.Common.Utils;

	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;

	using DG.Tweening;

	using UnityEngine;

	public class GenericKingdomInfoWidget : APropertyBindableBehaviour
	{
		[Bindable]
		private bool ShowTopAlliance
		{
			get
			{
				return _kingdomInfo.Info.TopAlliance != null;
			}
		}

		[Bindable]
		private AllianceBanner TopAllianceBanner
		{
			get
			{
				return _kingdomInfo.Info.TopAlliance.AllianceBanner;
			}
		}

		[Bindable]
		private string TopAllianceName
		{
			get
			{
				return _kingdomInfo.Info.TopAlliance.GetNameWithTag();
			}
		}

		[Bindable]
		private AllianceInfoCropped TopAllianceInfo
		{
			get
			{
				return _kingdomInfo.Info.TopAlliance;
			}
		}

		[Bindable]
		private string KingdomName
		{
			get
			{
				return _kingdomInfo.Info.KingdomId.GetKingdomLocalizedName();
			}
		}

		[Bindable]
		private string AvgInfluence
		{
			get
			{
				return _kingdomInfo.Info.Stats.AverageTopInfluence.ToCommaString();
			}
		}

		[Bindable]
		private string KingdomPopulation
		{
			get
			{
				return _kingdomInfo.Info.Stats.KingdomPopulation.ToCommaString();
			}
		}

		[Bindable]
		private bool ShowCreatedDate
		{
			get
			{
				// A creation time of zero counts as unknown, and CreatedDate then returns an empty
				// string.
				return _kingdomInfo.Info.Stats.CreationTimeInUTC > 0;
			}
		}

		[Bindable]
		private string CantMigrateReasons
		{
			get;
			set;
		}

		[Bindable]
		private bool ShowMigrateReasons
		{
			get
			{
				return !CantMigrateReasons.IsNullOrEmpty();
			}
		}

		[Bindable]
		private string CreatedDate
		{
			get
			{
				return _kingdomInfo.Info.Stats.CreationTimeInUTC == 0 ? string.Empty : _kingdomInfo.Info.Stats.CreationTimeInUTC.ToDayMonthYearString();
			}
		}

		/// <summary>
		/// The setter also shows or hides the detail canvas group, so the assignment in Init brings
		/// the panel in line with isOpened.
		/// </summary>
		public bool IsDetailedViewOpened
		{
			get { return _isDetailedViewOpened; }
			set
			{
				_isDetailedViewOpened = value;
				if (_fullItemCanvasGroup != null)
				{
					_fullItemCanvasGroup.gameObject.SetActive(IsDetailedViewOpened);
				}
			}
		}

		[SerializeField]
		private KingdomEmblemPrefab _kingdonEmblem;

		[SerializeField]
		private CanvasGroup _fullItemCanvasGroup;

		private KingdomInfoCroppedEx _kingdomInfo;
		private Action<int> _onOpenDetailInfo;
		private bool _isDetailedViewOpened;

		public void Init(KingdomInfoCroppedEx kingdomInfo, bool isOpened = false, Action<int> onOpenDetailInfo = null)
		{
			_kingdomInfo = kingdomInfo;
			_onOpenDetailInfo = onOpenDetailInfo;
			IsDetailedViewOpened = isOpened;
			if (_kingdonEmblem != null)
			{
				_kingdonEmblem.Init(_kingdomInfo);
			}

			// Distinct keeps one line per reason: the reasons A, A, B give the text "-<text
			// A>\n-<text B>\n".
			var reasons = Game.State.KingdomsMapManager.GetCantMigrateReasonList(_kingdomInfo).Distinct().ToList();
			CantMigrateReasons = string.Empty;
			if (reasons.Count != 0)
			{
				foreach (var cantReason in reasons)
				{
					// Each reason's text comes from the localization key
					// KingdomRelocation_<reason>.
					CantMigrateReasons += "-" + ScriptLocalization.Get(string.Format("KingdomRelocation_{0}", cantReason)) + "\n";
				}
			}
			MakeBindReadyAndRebindAll();
		}

		public void OpenDetailInfo()
		{
			IsDetailedViewOpened = !IsDetailedViewOpened;
			if (_onOpenDetailInfo != null)
			{
				// The callback gets int.MinValue when the panel was just closed.
				_onOpenDetailInfo(IsDetailedViewOpened ? _kingdomInfo.Info.KingdomId : int.MinValue);
			}
			if (IsDetailedViewOpened)
			{
				AnimationPlay();
			}
		}

		private void AnimationPlay()
		{
			if (_fullItemCanvasGroup == null)
			{
				return;
			}
			// DOKill stops tweens still running on the group, so repeated opens don't stack; the
			// fade waits 0.1 s while the scale starts at once, and both take 0.3 s.
			_fullItemCanvasGroup.DOKill();
			_fullItemCanvasGroup.alpha = 0;
			var scale = _fullItemCanvasGroup.transform.localScale;
			_fullItemCanvasGroup.transform.localScale = new Vector3(scale.x, 0, scale.z);
			_fullItemCanvasGroup.DOFade(1, 0.3f).SetDelay(0.1f);
			_fullItemCanvasGroup.transform.DOScaleY(1, 0.3f);
		}

		public void MoveToKingdom()
		{
			// Any blocking reason turns the move into toggling the panel that lists the reasons.
			if (ShowMigrateReasons)
			{
				OpenDetailInfo();
			}
			else
			{
				Game.State.KingdomsMapManager.MoveToDifferentKingdom(_kingdomInfo);
			}
		}

		public void ShowKingdomInfo()
		{
			Game.UI.Manager.GetTab(WindowId.KingdomInfo).Open(_kingdomInfo);
		}
	}
}
