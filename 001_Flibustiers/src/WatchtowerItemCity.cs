/*
 * A watchtower row for another player's city. After the base setup it shows the shield flag,
 * avatar, user name and alliance, and picks buttons from the march state and the alliance. While a
 * march is tracked, only Recall shows. Without a march, cities of another alliance get Attack and
 * Spy, and cities of the same alliance get Reinforcement and Resources. Every march state change
 * reruns UpdateItem, and Attack may ask for confirmation before calling the base attack.
 */
using Binding;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using UnityEngine.Events;
using Flibustiers.Client.Assets.System.Core;

public class WatchtowerItemCity : WatchtowerItem
{
	#region Fields

	[Header("City components")]
	[SerializeField] Image _imageUserIcon;
	[SerializeField] Text _textUserName;
	[SerializeField] Text _textAllianceName;
	[SerializeField] GameObject _shieldGameObject;

	[Header("Buttons")]
	[SerializeField]
	Button ButtonAttack;

	[SerializeField]
	Button ButtonSpy;

	[SerializeField]
	Button ButtonReinforcement;

	[SerializeField]
	Button ButtonResources;

	#endregion

	#region Properties

	bool SameAlliance => Game.State.AlliancesManager.IsMyAlliance(_obj.UserInfo.AllianceInfo);

	#endregion

	#region Init

	public override void Init(WatchTowerObject watchTowerObj)
	{
		// base.Init calls UpdateItem through OnMarchStateChanged only when a march is found, so
		// UpdateItem runs here as well to cover the case with no march.
		base.Init(watchTowerObj);

		UpdateItem();
		MakeBindReadyAndRebindAll();
	}

	void UpdateItem()
	{
		// UserInfo is read without a null check, so a city row needs owner info.
		_shieldGameObject.SetActive(_obj.UserInfo.IsShielded);

		AsyncImageUtils.Set(_imageUserIcon, IconPreloader.LoadAvatar(_obj.UserInfo, true), false);

		_textUserName.text = _obj.UserInfo.UserName;
		_textAllianceName.text = _obj.UserInfo.AllianceInfo.GetNameWithTag();

		// SameAlliance makes Attack and Spy exclusive with Reinforcement and Resources, and all
		// four hide while Recall shows.
		ButtonAttack.gameObject.SetActive(_marchInfo == null && !SameAlliance);
		ButtonSpy.gameObject.SetActive(_marchInfo == null && !SameAlliance);
		ButtonRecall.gameObject.SetActive(_marchInfo != null);
		ButtonReinforcement.gameObject.SetActive(_marchInfo == null && SameAlliance);
		ButtonResources.gameObject.SetActive(_marchInfo == null && SameAlliance);
	}

	#endregion

	protected override void OnMarchStateChanged(MarchInfo data)
	{
		base.OnMarchStateChanged(data);
		UpdateItem();
	}

	#region API

	public void ShowUserInfo()
	{
		_obj.UserInfo.ShowInfo();
	}

	public void SendReinforcement()
	{
		var tab = Game.UI.Manager.GetTab<ChooseArmyTab>(WindowId.ChooseArmy);
		tab.OpenReinforcement(_obj.Location, _obj.UserInfo.UserId);
	}

	public void SendResources()
	{
		Game.State.AlliancesManager.SendResourcesHelp(_obj.UserInfo);
	}

	public override void Attack()
	{
		// Attacking a town of level 6 or below while the player's best citadel is above level 6
		// asks for confirmation first.
		if (_obj.ObjectType == (int) KingdomCellObjectType.UserCity && _obj.ObjectLevel <= 6 && Game.State.City.GetMaxLevelBuildingByType(BuildingType.Citadel).Level > 6)
		{
			// For example, a level-5 city against a level-10 citadel prompts, while a level-7 city
			// goes straight to base.Attack. Confirming calls base.Attack, which still applies the
			// shield check.
			Game.UI.Manager.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
			{
				Content = ScriptLocalization.AttackNewbiePlayerWarning + "\n\n" + ScriptLocalization.ContinueActionConfirm,
				Title = ScriptLocalization.warning,
				YesText = ScriptLocalization.Yes,
				NoText = ScriptLocalization.No,
				AcceptEvent = () => base.Attack(),
			});
			return;
		}
		
		base.Attack();
	}
	#endregion
}
