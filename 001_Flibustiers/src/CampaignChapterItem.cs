/*
 * Shows one chapter tile: Init stores the state and index, derives the done flag and progress,
 * gives the progress bar its own material and sets its slider, then rebinds. Localization keys use
 * the one-based chapter number.
 */
using Binding;
using DG.Tweening;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;

public class CampaignChapterItem : APropertyBindableBehaviour
{
    [SerializeField] private Image _progressBar;

    private int _index;
    private bool _isDone;
    private float _progress;
    private ChapterState _entry;

    [Bindable]
    private AsyncSprite MainImage => IconPreloader.LoadCampaignChapterImage(_entry, _index + 1);

    [Bindable]
    private string ChapterName => ScriptLocalization.Get($"Chapter{_index + 1}_Name");

    [Bindable]
    private bool IsDone => _isDone;

    [Bindable]
    private string DescText => ScriptLocalization.Get($"Chapter{_index + 1}_Desc");

    [Bindable]
    private string ProgressBarText => _progress.ToPersentString();

    public void Init(ChapterState entry, int index)
    {
        _entry = entry;
        _index = index;
        _isDone = entry.Status == CampaignItemStatus.CLAIMED;
        // Only a started chapter shows partial progress, e.g. 3 of 8 claimed acts gives 0.375; any
        // other status shows a full bar.
        _progress = entry.Status == CampaignItemStatus.STARTED ? (float)entry.ClaimedActs.Count / entry.TotalActs : 1;

        // The material is copied first, so setting the slider does not change other bars that
        // share the material.
        var mat = Instantiate(_progressBar.material);
        _progressBar.material = mat;
        _progressBar.material.SetFloat("slider", _progress);

        MakeBindReadyAndRebindAll();
    }

    public void OnClick()
    {
        // Passes the zero-based index to the campaign tab.
        Game.UI.GetTab(WindowId.Campaign, 0).Open(_index);
    }
}
