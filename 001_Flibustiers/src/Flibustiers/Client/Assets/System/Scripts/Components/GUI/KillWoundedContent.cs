/*
 * Confirmation popup for killing one wounded troop stack. Show takes a Troop, the bindables show
 * its icon and amount, and Yes sends that single troop to the server in a KillWoundedUnits
 * request.
 */
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.GameLogic;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using System.Collections.Generic;
using AsyncSprite = UnityEngine.AsyncSprite;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public class KillWoundedContent : PopupContent
	{
		Troop _currentTroop;

		[Bindable]
		AsyncSprite WarriorIcon { get { return IconPreloader.LoadIcon(_currentTroop.CombatUnitType); } }

		[BindableDesc("<size=60><b>{0} Warriors</b></size> can be send to Resurrect building")]
		[Bindable]
		string WarriorsDescription { get { return string.Format(ScriptLocalization.KillWoundedContentText, _currentTroop.Amount.ToCommaString()); } }

		[Bindable]
		string TextDescription { get { return (ScriptLocalization.KillWoundedContentConfirm); } }

		protected override void Show(object data)
		{
			// Data that is not a Troop skips base.Show, and _currentTroop keeps its previous
			// value.
			if (data is Troop)
			{
				_currentTroop = (Troop)data;
				base.Show(data);
			}
		}

		public void OnYesClick()
		{
			var request = new MultipleTroopsRequest();
			request.Troops = new List<Troop> { _currentTroop };
			// The popup stays open on failure and shows the server's error id; it closes only when
			// the server reports success.
			Game.Rpc.KillWoundedUnits(request).Then(serverAnswer =>
			{
				if (!serverAnswer.Result)
				{
					Game.UI.Manager.ShowError(serverAnswer.ErrorMessageId);
				}
				else
				{
					CloseSelf();
				}
			});
		}

		public void OnNoClick()
		{
			CloseSelf();
		}
	}
}
