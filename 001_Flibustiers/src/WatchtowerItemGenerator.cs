/*
 * A watchtower row for resource generators and passive ruins, together with whoever occupies them.
 * Init and each march change ask the server for the cell's current object. The callbacks set
 * fields and raise the _needUpdate flag, and Update rebuilds the row from them on a later frame. A
 * cell that is neither a generator nor passive ruins destroys the row once, firing OnItemDestroy.
 * InitItem and InitCaptured choose buttons and texts from whether the occupier is another user,
 * the player, or nobody, and from the gathering state.
 */
using System;
using Binding;
using static Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Flibustiers.Common.Api;

using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using Map.Utils;
using Flibustiers.Client.Assets.System.Core;

public class WatchtowerItemGenerator : WatchtowerItem
{
	#region Binding

	[Bindable]
	bool ShowResourcesInfo { get; set; }

	#endregion

	#region Fields

	[Header("Generator components")]
	[SerializeField] Image _imageUserIcon;
	[SerializeField] Text _textUserName;
	[SerializeField] Text _textAllianceName;
	[SerializeField] Image _imageResourceIcon;
	[SerializeField] Text _textResourceCount;
	[SerializeField] Text _textCapturedStatus;
	[SerializeField] GameObject _ownerInfoGroup;

	[Header("Buttons")]
	[SerializeField]
	Button ButtonAttack;

	[SerializeField]
	Button ButtonSpy;

	[SerializeField]
	Button ButtonCapture;

	[SerializeField]
	Button ButtonCancel;

	[Header("Ruins components")]
	[SerializeField] Text _textRuinsName;

	bool _isDestoyed;
	bool _needUpdate;

	#endregion

	#region Properties

	/// <summary>
	/// Captured means held by a user other than the starting user. IsCapturedByMe is the player's
	/// own hold and is false during a siege.
	/// </summary>
	bool IsCaptured => _obj.UserInfo != null
	                   && !_obj.UserInfo.UserId.Equals(StartUserInfo.UserId);

	bool IsCapturedByMe => _obj.UserInfo != null
	                       && _obj.UserInfo.UserId.Equals(StartUserInfo.UserId)
	                       && !InSiege;

	bool IsGathering => _marchInfo != null && _marchInfo.MarchState == (int) MarchState.Gathering;

	bool InSiege { get; set; }
	bool RuinInDecline { get; set; }

	#endregion

	#region Init

	public override void Init(WatchTowerObject watchTowerObj)
	{
		base.Init(watchTowerObj);

		InitItem();
		OnNeedUpdateItem();
		MakeBindReadyAndRebindAll();
	}

	#endregion

	protected override void OnMarchStateChanged(MarchInfo data)
	{
		// A null march clears the occupier and redraws at once, without a server call.
		if (data == null)
		{
			_obj.UserInfo = null;
			InitItem();

			return;
		}

		// For a real march, the occupier is refreshed from the cell's march owner before the full
		// object refresh runs.
		Rpc.GetKingdomCellInfo(_obj.Location)
		   .Then(kingdomInfo =>
		   {
			   _obj.UserInfo = kingdomInfo.MarchOwnerInfo;
			   OnNeedUpdateItem();
		   });
	}

	protected override void OnNeedUpdateItem()
	{
		Rpc.GetSingleObject(_obj.Location)
		   .Then(info =>
		   {
			   var objectType = (KingdomCellObjectType) info.ObjectType;

			   InSiege = false;
			   // The flag defers InitItem to Update. It is raised before the switch and again when
			   // the resource count arrives, which gives generators a second redraw.
			   _needUpdate = true;

			   switch (objectType)
			   {
				   case KingdomCellObjectType.ResourceGenerator:
					   Rpc.GetKingdomCellInfo(_obj.Location)
						   .Then(o =>
						   {
							   // Only the first resource entry's amount is stored for display.
							   _obj.ResourcesAmount = o.ResourceStorage.Resources[0].Amount;
							   _needUpdate = true;
						   });
					   break;
				   case KingdomCellObjectType.PassiveRuins:
					   RuinInDecline = info.RuinsData.PassiveRuinState == (int) PassiveRuinState.InDecline;
					   break;

				   default:
					   // Any other object type means the row no longer applies. The _isDestoyed
					   // guard keeps overlapping refreshes from firing OnItemDestroy and Destroy
					   // twice.
					   if (!_isDestoyed)
					   {
						   DestroyItem();
						   Destroy(gameObject);
						   _isDestoyed = true;
					   }

					   break;
			   }
		   });
	}

	void Update()
	{
		if (_needUpdate)
		{
			// Clearing the flag first means each pending flag yields one rebuild.
			_needUpdate = false;
			InitItem();
		}
	}

	#region Init

	void InitItem()
	{
		// These are the defaults: Attack when another user holds the cell, Capture otherwise.
		// InitCaptured then refines them.
		ButtonAttack.gameObject.SetActive(IsCaptured);
		ButtonSpy.gameObject.SetActive(false);
		ButtonCapture.gameObject.SetActive(!IsCaptured);
		ButtonCancel.gameObject.SetActive(false);

		InitCaptured();

		var resursePreview = IconPreloader.LoadResourceIcon((KingdomCellGeneratorType) _obj.GeneratorKind);
		// The auto-property does not notify by itself, so RaisePropertyChanged pushes the new
		// value to bindings.
		ShowResourcesInfo = resursePreview != null;
		RaisePropertyChanged("ShowResourcesInfo");
		if (ShowResourcesInfo)
		{
			AsyncImageUtils.Set(_imageResourceIcon, resursePreview, false);
			_textResourceCount.text = _obj.ResourcesAmount.ToResourceString(false);
		}

		if (_obj.ObjectType == (int) KingdomCellObjectType.PassiveRuins)
		{
			_textRuinsName.gameObject.SetActive(true);
			_textRuinsName.text = _obj.UserInfo == null ? string.Empty : _obj.UserInfo.CityName;
		}
		else
		{
			_textRuinsName.gameObject.SetActive(false);
		}
	}

	void InitCaptured()
	{
		// While gathering, Cancel replaces Capture. The row shows the player's avatar with the
		// occupier's name and a yielding label in place of the alliance.
		if (IsGathering || InSiege)
		{
			if (_obj.UserInfo != null)
			{
				ButtonCapture.gameObject.SetActive(false);
				ButtonRecall.gameObject.SetActive(false);
				ButtonCancel.gameObject.SetActive(true);
				_ownerInfoGroup.SetActive(true);
				_textCapturedStatus.text = string.Empty;
				AsyncImageUtils.Set(_imageUserIcon, IconPreloader.LoadAvatar(StartUserInfo, true), false);
				_textUserName.text = _obj.UserInfo.UserName;
				_textAllianceName.text = ScriptLocalization.ResourceLocationYielding;
			}
		}
		else if (IsCaptured || IsCapturedByMe)
		{
			// When the occupier is in the player's alliance or is the player, Attack and Spy
			// become non-interactive and Capture hides.
			var sameAlliance =
				Game.State.AlliancesManager.IsMyAlliance(_obj.UserInfo.AllianceInfo) || MapUtility.IsPlayer(_obj.UserInfo.UserId);
			ButtonAttack.interactable = !sameAlliance;
			ButtonSpy.interactable = !sameAlliance;
			ButtonCapture.gameObject.SetActive(!sameAlliance);
			_ownerInfoGroup.SetActive(true);
			_textCapturedStatus.text = string.Empty;
			AsyncImageUtils.Set(_imageUserIcon, IconPreloader.LoadAvatar(_obj.UserInfo, true), false);
			_textUserName.text = _obj.UserInfo.UserName;
			_textAllianceName.text = _obj.UserInfo.AllianceInfo.GetNameWithTag();
		}
		else
		{
			string status = ScriptLocalization.not_captured;

			// With no occupier, an outgoing march shows the moving status. Otherwise passive ruins
			// show their active or decline state and enable Spy, and plain generators keep the
			// not-captured text.
			if (_marchInfo != null)
			{
				status = ScriptLocalization.MarchStateMovingForward;
			}
			else if (_obj.ObjectType == (int) KingdomCellObjectType.PassiveRuins)
			{
				status = RuinInDecline ? ScriptLocalization.Ruins_DeclineState : ScriptLocalization.Ruins_ActiveState;

				ButtonSpy.gameObject.SetActive(true);
				ButtonSpy.interactable = true;
			}

			_textCapturedStatus.text = status;
			_ownerInfoGroup.SetActive(false);
		}

		// Recall shows whenever a march is tracked.
		ButtonRecall.gameObject.SetActive(_marchInfo != null);
	}

	#endregion

	#region Methods

	public override void Attack()
	{
		// This override skips the shield check and the confirmation used by the other rows.
		var tab = Game.UI.Manager.GetTab<ChooseArmyTab>(WindowId.ChooseArmy);
		tab.OpenAttack(_obj.Location);
	}

	public void CancelGathering()
	{
		// Without a tracked march or a destination there is nothing to cancel.
		if (_marchInfo == null || _marchInfo.DestinationLocation == null)
			return;

		Game.State.MapManager.Context.CurrentKingdom.Request.RequestCell(_marchInfo.DestinationLocation)
				  .Then(cell =>
				  {
					  // The recall reads _marchInfo only when confirmed, so it uses whichever
					  // march is tracked at that moment.
					  UI.Popups.PopupsTemplate.ShowRecallArmyPopup(() => { Game.State.MapManager.Context.UserMarches.RecallMarch(_marchInfo.MarchId); });
				  });
	}

	#endregion
}
