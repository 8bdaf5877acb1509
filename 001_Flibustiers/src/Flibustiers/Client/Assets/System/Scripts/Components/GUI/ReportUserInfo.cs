/*
 * Shows one participant of a report: a caption naming their role, their name, avatar, location and
 * influence, whether they won, and the influence lost through their troop losses. Init must run
 * first, because it reads this side's user info and loss deltas from the report using IsInitiator.
 * A side may have no user info, for example a monster, and the getters then fall back to empty,
 * default or monster values.
 */
using System;
using System.Linq;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
	public class ReportUserInfo : AReportSideContent
	{
		private UserReportInfo _userInfo;
    private ArmyDelta _armyLosses;
    public ReportUserInfo()
		{
		}
    [Bindable]
    public string Caption
    {
      get
      {
        // The caption depends on the report kind: a transfer names sender and receiver, a spy
        // report names the spied side and the defender, and any other kind names attacker and
        // defender.
        switch ((ReportKind)_report.ReportKind)
        {
          case ReportKind.BankTransferIncome:
          case ReportKind.BankTransferOutcome:
            return IsInitiator ? ScriptLocalization.Sender : ScriptLocalization.Receiver;
          case ReportKind.EspionageReportKind:
            return IsInitiator ? ScriptLocalization.Spied : ScriptLocalization.Defender;
          default:
            return IsInitiator ? ScriptLocalization.Attacker : ScriptLocalization.Defender;
        }
      }
    }
    [Bindable]
		public virtual string Name
		{
			get
			{
        // Empty when this side has no user; "NoName" when a user exists but has no name.
        return _userInfo == null ? string.Empty : _userInfo.UserInfo.UserName ?? "NoName";
      }
		}
    [Bindable]
    public string Location
    {
      get
      {
        return _report.GetLocation(IsInitiator).ToString();
      }
    }
    [Bindable]
		public AsyncSprite Icon
		{
			get
			{
        return _userInfo == null ? null : _userInfo.UserInfo.LoadAvatar();
      }
		}
    [Bindable]
    public string Influence
    {
      get
      {
        if (_userInfo == null)
        {
          // A side without user info takes the monster report's influence in monster reports and
          // "0" otherwise.
          return _report.ReportKind == (int)ReportKind.MonsterReportKind ? _report.MonsterBattleReport.Influence.ToResourceString() : "0";
        }
        return _userInfo.UserInfo.Influence.ToResourceString();
      }
    }
    [Bindable]
    public bool IsWinner
    {
      get
      {
        // Both sides of a bank transfer count as winners. Otherwise the XOR makes the initiator
        // the winner exactly when the battle result is Loose, and the other side the winner when
        // it is not.
        return _report.ReportKind == (int)ReportKind.BankTransferOutcome || 
               _report.ReportKind == (int)ReportKind.BankTransferIncome || 
               IsInitiator ^ (_report.GetBattleResult() != BattleResult.Loose);
      }
    }
    [Bindable]
    public string InfluenceDeltaText
    {
      get
      {
        return InfluenceDelta.ToString();
      }
    }
    private long InfluenceDelta
    {
      get
      {
        // Losses are turned into a positive army (a delta of -5 becomes 5 troops), and game data
        // then works out the influence that army is worth.
        return _armyLosses == null ? 0 : Game.Data.GetInfluenceByArmyState(
          new ArmyState {
            Troops = _armyLosses.Troops.Select(delta => new Troop(delta.CombatUnitType, (ulong)Math.Abs(delta.Delta))).ToList()
          });
      }
    }
		public override void Init(ReportWrapper report)
		{
      _report = report;
		  if (_report != null)
			{
        _userInfo = _report.GetUserInfo(IsInitiator);
        _armyLosses = _report.GetArmyLosses(IsInitiator);
      }
      base.Init(report);
		}
    public void OpenPlayerInfo()
    {
      Game.UI.GetTab<PlayerInfoTab>(WindowId.PlayerInfo).Open(_report.GetUserId(IsInitiator));
    }
	}
}
