/*
 * A moderation list row that exposes a name string and a report-count string as bindable text.
 * Init binds them.
 */
using Binding;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.System.Core.Extensions;

public class Chat_ModerationItem : APropertyBindableBehaviour
{
    #region Bind properties

    [Bindable]
    private string TextName
    {
        get { return "Name"; }
    }

    [Bindable]
    private string TextReportsCount
    {
        get { return "1"; }
    }

    #endregion

    public void Init()
    {
        MakeBindReadyAndRebindAll();
    }

    public void ShowReportDedail()
    {
        
    }
}
