/*
 * Fills the top and bottom bands outside the screen's safe area and shows the free builder, free
 * researcher and gold counts there through binding. Awake deactivates the whole object when the
 * safe area is off, which in Unity also keeps Start from running. Otherwise Start sizes the bands,
 * subscribes to state changes that raise the matching property names, and then binds. The click
 * handlers open windows unless a tutorial is running.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using JetBrains.Annotations;
using BelneVo.Flibustiers.Common.Api;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core.Hud
{
	public class HudExtensionController : APropertyBindableBehaviour
	{

		#region PrivateFields
		[SerializeField] private RectTransform _topHud;
		[SerializeField] private RectTransform _bottomHud;

		[SerializeField] private RectTransform _leftControlsRect, _rightControlsRect;
		[SerializeField] private GameObject _crystalControlForDisable = null;
		[SerializeField] private CanvasScaler _canvasScaler;

		#endregion

		#region Bindables

		/// <summary>
		/// The binding re-reads these values when RaisePropertyChanged names them.
		/// </summary>
		[Bindable]
		private string BuildersCount => Game.State.City.FreeBuildersCount.ToString();

		[Bindable]
		private string ResearchersCount => Game.State.ResearchLab.FreeResearchersCount.ToString();

		[Bindable]
		private string CrystalsCount => Game.State.Inventory.Gold.Count.ToResourceString();


		#endregion
		#region Init

		void Awake()
		{
			if (!SafeAreaScaler.SafeAreaIsEnable)
			{
				gameObject.SetActive(false);
			}
			else
			{
				_topHud.gameObject.SetActive(true);
				_bottomHud.gameObject.SetActive(true);

				if (_crystalControlForDisable != null)
					_crystalControlForDisable.SetActive(false);
			}

		}


		void Start()
		{			
			InitHudsSize();

			#region Subscriptions
			// Only gold changes refresh the view; see OnResourceChange.
			Game.State.Inventory.OnListenInventoryChanged(Game.Lifetime, OnResourceChange);

			Game.State.ResearchLab.ListenResearchesChange(Game.Lifetime, (i) =>
			{
				RaisePropertyChanged(nameof(ResearchersCount));
			});

			Game.State.City.ListenCityCellChange(Game.Lifetime, (i, j) =>
			{
				RaisePropertyChanged(nameof(BuildersCount));
			});
			
			// A booster change can alter both free counts, so both are refreshed.
			Game.State.Boosters.SubscribeMarkerChanged(Game.Lifetime, (boost) =>
			{
				RaisePropertyChanged(nameof(BuildersCount));
				RaisePropertyChanged(nameof(ResearchersCount));
			});			
		
			#endregion

			// Runs only after the subscriptions are in place.
			MakeBindReadyAndRebindAll();
		}

		private void OnResourceChange(InventoryItems changedItems)
		{
			if (changedItems.Items.Any(i => i.Kind == ItemKind.Gold))
			{
				RaisePropertyChanged(nameof(CrystalsCount));
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Устанавливает размер баннеров в соответствии с safe area
		/// </summary>
		private void InitHudsSize()
		{
			var safeArea = SafeAreaScaler.SafeArea;
			// Pixel heights outside the safe area are converted to canvas units; for example,
			// Screen.height 2000, yMax 1900 and a reference height of 1000 give 100 × 0.5 = 50 for
			// the top band.
			var topFreeSpace = Screen.height - safeArea.yMax;
			var bottomFreeSpace = safeArea.y;
			var resultScaler = _canvasScaler.referenceResolution.y / Screen.height;

			_topHud.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, topFreeSpace * resultScaler);
			_bottomHud.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, bottomFreeSpace * resultScaler);
		}

		private bool CanClick()
		{
			// All three click handlers do nothing while a tutorial is in progress.
			return !Game.TutorialManager.TutorialInProgress;
		}

		#endregion

		#region Callbacks (for attach in Editor)

		public void OnCrystalsClick()
		{
			if (!CanClick())
				return;

			Game.UI.GetTab(WindowId.BankOffers, 1).Open(ResourceType.Gold);
		}

		public void OnBuildersClick()
		{
			if (!CanClick())
				return;

			Game.UI.GetTab(WindowId.TaskQueue, 0).Open();
		}

		public void OnReseachersClick()
		{
			if (!CanClick())
				return;

			Game.UI.GetTab(WindowId.TaskQueue, 1).Open();
		}

		#endregion

	}
}
