/*
 * Shows the monster side of a monster battle report: name, icon, level, location, and its health
 * before and after the hit. Health is given as fractions of the maximum health in the monster
 * descriptor, which is looked up by kind and level each time it is read. Init stores the monster
 * report, and the bindings stay unready when the report has none. ShowMonsterInfo finds the
 * monster's map cell, locally or by asking the server, and opens the monster only if the same
 * monster is still there.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
  public class ReportMonsterInfo : AReportContent
	{
		private MonsterBattleReport _monsterReport;
    public ReportMonsterInfo()
		{
		}
    [Bindable]
    public string Name
    {
      get
      {
        return ScriptLocalization.Get(Game.Data.GetMonsterKindStr(_monsterReport.MonsterKindId));
      }
    }
    [Bindable]
    public AsyncSprite Icon
    {
      get
      {
        return _monsterReport.GetIcon();
      }
    }
    [Bindable]
    public string Level
    {
      get
      {
        return _monsterReport.MonsterLevel.ToString();
      }
    }
    [Bindable]
    public string HealthAfterHit
    {
      get
      {
        // Remaining health as a share of maximum, floored at 0. Example: 800 before, 300 dealt,
        // 1000 maximum gives 0.5.
        return Math.Max(0, (_monsterReport.MonsterHealthBeforeHit - _monsterReport.MonsterHealthDelta) / (float)Descriptor.Health).ToPersentString();
      }
    }
    [Bindable]
    public string HealthDelta
    {
      get
      {
        // Damage dealt as a share of maximum health, capped at 1 so overkill reads as 100%.
        return Math.Min(1, _monsterReport.MonsterHealthDelta / (float)Descriptor.Health).ToPersentString();
      }
    }
    [Bindable]
    public float HealthBeforeHitProgress
    {
      get
      {
        // The two progress values are not clamped, unlike the text values above.
        return _monsterReport.MonsterHealthBeforeHit / (float)Descriptor.Health;
      }
    }
    [Bindable]
    public float HealthAfterHitProgress
    {
      get
      {
        return (_monsterReport.MonsterHealthBeforeHit - _monsterReport.MonsterHealthDelta) / (float)Descriptor.Health;
      }
    }
    [Bindable]
    public string Location
    {
      get
      {
        return _monsterReport.MonsterLocation.ToString();
      }
    }
    private MonsterDescriptor Descriptor
    {
			get
			{
				return Game.Data.GetMonsterDescriptor(_monsterReport.MonsterKindId, _monsterReport.MonsterLevel);
      }
    }
		public override void Init(ReportWrapper report)
		{
			_monsterReport = report.MonsterBattleReport;
			if (_monsterReport == null)
			{
				// Without a monster report the getters would read a null field, so binding is kept
				// unready and base Init is skipped.
				MakeBindUnready();
				return;
			}
			base.Init(report);
		}
    public void ShowMonsterInfo()
    {
      // Uses the cell already in the local grid when it is there, and asks the server for it only
      // when it is missing.
      var mapCell = Game.State.MapManager.Context.CurrentKingdom.Grid.Get((Point)_monsterReport.MonsterLocation);
      if (mapCell != null)
      {
        OpenMonsterPopup(mapCell.Data);
      }
      else
      {
        Game.State.MapManager.Context.CurrentKingdom.Request.RequestCell(_monsterReport.MonsterLocation).Then(OpenMonsterPopup);
      }
    }
    private void OpenMonsterPopup(KingdomCellObjectRpc response)
    {
      // The monster may have been killed or replaced since the report was made, so the popup opens
      // only if the cell still holds a monster of the same kind and level.
      if (response == null || response.ObjectType != (int)KingdomCellObjectType.Monster ||
          response.MonsterKindId != _monsterReport.MonsterKindId || response.ObjectLevel != _monsterReport.MonsterLevel)
      {
        Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data { Content = ScriptLocalization.invader_was_killed });
        return;
      }
      Game.UI.OpenMapObject(_monsterReport.MonsterLocation);
    }
	}
}
