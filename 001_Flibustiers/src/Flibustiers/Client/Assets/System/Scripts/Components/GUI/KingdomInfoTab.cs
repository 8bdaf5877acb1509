/*
 * Shows details of one kingdom passed in on activation: localized name, top alliance, influence,
 * population, creation date and its ten top players, plus the relocation action open to the
 * current user. ActivateCore stores the data and starts the top-player request. Init then works
 * out the action kind and the reason text and rebinds everything. The player list arrives later
 * and refreshes only its own two bindings. Every bindable getter reads _kingdomInfo, so each one
 * relies on a successful activation.
 */
using System.Collections.Generic;
using System.Linq;
using Binding;
using BelneVo.Flibustiers.Client.Assets.Scripts.Components.GUI.Kingdom;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using RequestRange = BelneVo.Flibustiers.Common.Api.RequestRange;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI { 
public class KingdomInfoTab : ATab {
	[Bindable]
	private string KingdomName
	{
		get
		{
			return _kingdomInfo.Info.KingdomId.GetKingdomLocalizedName();
		}
	}

	[SerializeField]
	private GenericAllianceInfoWidget _allianceInfoWidget;

    [Bindable]
    private bool ShowTopAlliance
    {
        get
        {
			return _kingdomInfo.Info.TopAlliance != null;
        }
    }

	[SerializeField]
	private KingdomEmblemPrefab _emblemPrefab;

    [Bindable]
    private string Influence
    {
        get
        {
            return _kingdomInfo.Info.Stats.AverageTopInfluence.ToCommaString();
        }
    }

    [Bindable]
    private string Population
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
            // A zero or negative timestamp counts as unknown, so the date row is hidden and
            // Created below returns an empty string under the same test.
            return _kingdomInfo.Info.Stats.CreationTimeInUTC > 0;
        }
    }

    [Bindable]
    private string Created
    {
        get
        {
            return _kingdomInfo.Info.Stats.CreationTimeInUTC > 0 ? _kingdomInfo.Info.Stats.CreationTimeInUTC.ToDayMonthYearString() : string.Empty;
        }
    }

    [Bindable]
    private string CantMigrateReasons { get; set; }

    public enum KingdomActionKind { CanMigrate, CanNotMigrate, IsMyKingdom }

    /// <summary>
    /// Declared as Enum with ReturnType so the binding treats the value as a KingdomActionKind;
    /// only Init assigns it.
    /// </summary>
    [Bindable(ReturnType = typeof(KingdomActionKind))]
    private global::System.Enum ActionType { get; set; }

    [Bindable]
    private bool CanShowTopPanel
    {
        get{ return _topUserList.Count > 0; }
    }
    
    [Bindable]
    private Collection TopPlayers
    {
        // An empty list yields the default value instead of an empty Collection, in step with
        // CanShowTopPanel being false.
        get { return _topUserList.Count == 0 ? default(Collection) : new Collection(_topUserList); }
    }

    private KingdomInfoCroppedEx _kingdomInfo;

    private List<UserInfoCropped> _topUserList = new List<UserInfoCropped>();

    protected override void ActivateCore(object data)
    {
	    _kingdomInfo = data as KingdomInfoCroppedEx;
        // Data that is not a KingdomInfoCroppedEx leaves the tab as it was, with no rebind.
        if (_kingdomInfo == null)
	    {
		    return;
	    }
		if(_kingdomInfo.Info.TopAlliance != null)
			_allianceInfoWidget.Initialize(_kingdomInfo.Info.TopAlliance.AllianceId);
        // Runs before Init, so the list is already reset to empty when Init's full rebind runs,
        // and players of a previously shown kingdom do not appear while the request is pending.
        GetTopUsersByKingdom();
        Init();
		_emblemPrefab.Init(_kingdomInfo);
    }

    private void GetTopUsersByKingdom()
    {
        var requestRange = new RequestRange
        {
            Start = 0,
            Limit = 10,
            Kingdom = _kingdomInfo.Info.KingdomId
        };
        // Captures the kingdom this request is for. If the tab is activated again with another
        // kingdom before the reply, the stale reply is dropped by the check below.
        var requestedKingdom = _kingdomInfo;
        _topUserList = new List<UserInfoCropped>();
        Game.Rpc.GetTopUsers(requestRange).Then(responce =>
                                                               {
                                                                   if (_kingdomInfo != requestedKingdom)
                                                                       return;
                                                                   _topUserList = responce.TopUsers;
                                                                   RaisePropertyChanged("TopPlayers");
                                                                   RaisePropertyChanged("CanShowTopPanel");
                                                               });
    }

    public void SetupTopUsers(GameObject obj, object data, bool isNew)
    {
        var widget = obj.GetComponent<RankingUsersTabItem>();
        var kingdomInfo = data as UserInfoCropped;
        if (widget != null && kingdomInfo != null)
        {
            // Rank is the list position plus one, so the third entry shows 3, and an entry not in
            // the list gets 0. The last argument marks the current user's own row.
            widget.Init(kingdomInfo, _topUserList.IndexOf(kingdomInfo) + 1, Equals(kingdomInfo.UserId, Game.State.StartUserInfo.UserId));
        }
    }

    private void Init()
    {
        var reasons = Game.State.KingdomsMapManager.GetCantMigrateReasonList(_kingdomInfo).Distinct().ToList();
        CantMigrateReasons = string.Empty;
        // Being the user's native kingdom takes precedence over the reasons: it gives IsMyKingdom
        // even when the reason list is not empty.
        if (Game.State.StartUserInfo.NativeKingdomId == _kingdomInfo.Info.KingdomId)
        {
            ActionType = KingdomActionKind.IsMyKingdom;
        }
        else
        {
            if (reasons.Count == 0)
            {
                ActionType = KingdomActionKind.CanMigrate;
            }
            else
            {
                ActionType = KingdomActionKind.CanNotMigrate;
                foreach (var reason in reasons)
                {
                    // Each distinct reason becomes its own line. For example, reasons [A, A, B]
                    // give a dash plus the localized KingdomRelocation_A text, then the same for
                    // B, each ending in a newline.
                    CantMigrateReasons += "-" + ScriptLocalization.Get(string.Format("KingdomRelocation_{0}", reason)) + "\n";
                }
            }
        }
        MakeBindReadyAndRebindAll();
    }

    public void GoToKingdom()
    {
        Game.UI.Manager.OpenPopup(PopupId.YesNoDialogPopUp, new YesNoContent.Data
        {
            AcceptEvent = () => { Game.State.KingdomsMapManager.MoveToDifferentKingdom(_kingdomInfo); },
            Content = ScriptLocalization.Get("KingdomRelocation_Warning"),
            Title = ScriptLocalization.AttentionTitle
        });
    }

    public void GoToKingdomCheat()
    {
        Game.Rpc.Cheat_MoveToDifferentKingdomIgnoringPrereqs(new KingdId { Id = _kingdomInfo.Info.KingdomId });
    }

    public void ShowReasonsPopup()
    {
        // Shows the text Init built, which is empty unless the action kind is CanNotMigrate.
        Game.UI.OpenPopup(PopupId.OkDialogPopUp, new OkContent.Data {ButtonColor = ButtonColor.Red, Content = CantMigrateReasons, Title = ScriptLocalization.KingdomCantMigrateReasonHint});
    }
}
}
