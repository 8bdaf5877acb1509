/*
 * A window shown on a VIP level-up. Open(VipStatus) stores the status before opening, so the bound
 * level, locale-formatted text and timer read it. It then reports a tutorial action to the UI
 * manager. ShowVipLevelBonuses closes this window and opens the VIP status tab.
 */
using Binding;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Core;

public class VipLevelUpWindow : TopWindow
{
	#region Binding

	VipStatus _vipStatus;

	[Bindable]
	string VipLevel
	{
		get { return _vipStatus == null ? string.Empty : _vipStatus.VipLevel.ToString(); }
	}

	[Bindable]
	string VipText(string localeId)
	{
		return _vipStatus == null ? string.Empty : string.Format( ScriptLocalization.Get(localeId), _vipStatus.VipLevel);
	}

	[Bindable]
	string VipTimer
	{
		get { return _vipStatus == null ? string.Empty : Game.State.VipStatusManager.VipTimer; }
	}

	#endregion

	#region API

	public void Open(VipStatus vipStatus)
	{
		_vipStatus = vipStatus;
		Open();
		
		Game.UI.Manager.NotifyOnTutorialAction(this);
	}

	#endregion

	public void ShowVipLevelBonuses()
	{
		CloseSelf();

		var tab  = Game.UI.Manager.GetTab<VipStatus_Tab>(WindowId.VipStatusInfo);
		tab.Open();
	}
}
