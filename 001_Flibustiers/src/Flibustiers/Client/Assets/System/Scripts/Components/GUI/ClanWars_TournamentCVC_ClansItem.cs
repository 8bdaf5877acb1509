/*
 * Draws one row of the clan-wars tournament: two alliances side by side with banners, names,
 * kingdoms, total points and a split bar. Init takes the first two entries of a participant list
 * as the left and right sides. Either side may be missing, and the bindable getters then fall back
 * to empty strings or neutral values. Tournament score is drawn as a row of repeated icons.
 */
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.UI;

using BelneVo.Flibustiers.Common.Api;


using Binding;

using Flibustiers.Client.System.Scripts;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public class ClanWars_TournamentCVC_ClansItem : APropertyBindableBehaviour
	{
		[SerializeField] private Transform _leftClanPoint;
		[SerializeField] private Transform _rightClanPoint;
		[SerializeField] private Sprite _pointsSprite;
		[SerializeField] private GenericAllianceBannerWidget _leftAllianceBanner;
		[SerializeField] private GenericAllianceBannerWidget _rightAllianceBanner;

		private AllianceInfoCropped _alliance1;
		private AllianceInfoCropped _alliance2;

		private CvCParticipantInfo _info1;
		private CvCParticipantInfo _info2;

		[Bindable]
		private AllianceBanner LeftAllianceBanner
		{
			get { return _alliance1 == null ? null : _alliance1.AllianceBanner; }
		}

		[Bindable]
		private AllianceBanner RightAllianceBanner
		{
			get { return _alliance2 == null ? null : _alliance2.AllianceBanner; }
		}

		[Bindable]
		private string LeftAllianceName
		{
			get { return _alliance1 == null ? string.Empty : _alliance1.GetNameWithTag(); }
		}

		[Bindable]
		private string RightAllianceName
		{
			get { return _alliance2 == null ? string.Empty : _alliance2.GetNameWithTag(); }
		}

		[Bindable]
		private string LeftAllianceKingdomName
		{
			get { return _alliance1 == null ? string.Empty : _alliance1.GetKingdomName(); }
		}

		[Bindable]
		private string RightAllianceKingdomName
		{
			get { return _alliance2 == null ? string.Empty : _alliance2.GetKingdomName(); }
		}

		[Bindable]
		private string LeftAllianceTotalPoints
		{
			get { return _info1 == null ? string.Empty : _info1.TotalPoints.ToCommaString(); }
		}

		[Bindable]
		private string RightAllianceTotalPoints
		{
			get { return _info2 == null ? string.Empty : _info2.TotalPoints.ToCommaString(); }
		}

		[Bindable]
		private bool LeftAllianceWin
		{
			// The left side wins only with strictly more points, so a tie shows the right side as
			// winning; if either side is missing, left is shown as winning.
			get { return _info1 == null || _info2 == null ? true : _info1.TotalPoints > _info2.TotalPoints; }
		}

		[Bindable]
		private float Progress
		{
			get
			{
				if (_info1 == null || _info2 == null)
				{
					return 0.5f;
				}
				// As in the competition tab, two zero totals give NaN, which is replaced by an
				// even 0.5.
				var res = (float)_info1.TotalPoints / (_info1.TotalPoints + _info2.TotalPoints);
				return float.IsNaN(res) ? 0.5f : res;
			}
		}

		public void Init(List<CvCParticipantInfo> pair)
		{
			// Entries beyond the second are ignored. Earlier alliances and icons are cleared so a
			// reused row shows nothing stale.
			_info1 = pair.Count > 0 ? pair[0] : null;
			_info2 = pair.Count > 1 ? pair[1] : null;
			_alliance1 = null;
			_alliance2 = null;
			AnItemsPanel.ClearContainer(_leftClanPoint);
			AnItemsPanel.ClearContainer(_rightClanPoint);

			if (_info1 != null)
			{
				_alliance1 = _info1.Alliance;
				FillPointsCount(_leftClanPoint, _info1.TournamentScore);
				_leftAllianceBanner.SetBannerClickable(_alliance1.AllianceId);
			}
			if (_info2 != null)
			{
				_alliance2 = _info2.Alliance;
				FillPointsCount(_rightClanPoint, _info2.TournamentScore);
				_rightAllianceBanner.SetBannerClickable(_alliance2.AllianceId);
			}
			MakeBindReadyAndRebindAll();
		}

		/// <summary>
		/// Adds one Image per tournament point, using the shared sprite; zero or negative counts
		/// leave the container empty. Scale is reset to one after reparenting.
		/// </summary>
		private void FillPointsCount(Transform container, int pointsCount)
		{
			AnItemsPanel.ClearContainer(container);

			if (pointsCount > 0)
			{
				for (var i = 0; i < pointsCount; ++i)
				{
					var iconPoint = new GameObject("iconPoint").AddComponent<Image>();
					iconPoint.transform.SetParent(container);
					iconPoint.transform.localScale = Vector3.one;
					iconPoint.sprite = _pointsSprite;
					iconPoint.preserveAspect = true;
				}
			}
		}
	}
}
