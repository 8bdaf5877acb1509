/*
 * One row of the alliance hall list. Init stores the hall's cropped info, makes the banner
 * clickable for the ruling alliance, hands the hall's boosts to the boost panel and then rebinds.
 * The bindable properties read _info when binding runs, so Init must come first. A hall whose
 * AllianceInfoCropped is null gets a null banner and an empty alliance name.
 */
using Binding;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Core.Extensions;
using Flibustiers.Client.System.Scripts;
using AsyncSprite = UnityEngine.AsyncSprite;

public class AllianceHallListTabItem : APropertyBindableBehaviour
{
    [SerializeField] private UpgradeBoostsPanel _boostPanel;
    [SerializeField] private GenericAllianceBannerWidget _allianceBanner;

    private AllianceHallInfoCropped _info;

    [Bindable]
    private AsyncSprite BackgroundImage => IconPreloader.LoadBackground(_info);
    [Bindable]
    private string HallName => _info.GetLocalizedName();
    [Bindable]
    private bool IsCaptured => _info.CapturedBy != null;
    [Bindable]
    private AllianceBanner AllianceBanner => _info.AllianceInfoCropped == null ? null : _info.AllianceInfoCropped.AllianceBanner;
    [Bindable]
    private string AllianceName => _info.AllianceInfoCropped == null ? string.Empty : _info.AllianceInfoCropped.GetNameWithTag();
    /// <summary>
    /// A null boost list and an empty one both give false; the hall's boosts are fetched twice.
    /// </summary>
    [Bindable]
    private bool HasBoosts => _info.GetAllianceHallBoost() != null && _info.GetAllianceHallBoost().Count > 0;
    [Bindable]
    private string Location => _info.Location.ToString();

    public void Init(AllianceHallEssentialInfo info)
    {
        _info = info.Info;
        _allianceBanner.SetBannerClickable(info.RullingAlliance);
        var boost = info.Info.GetAllianceHallBoost();
        _boostPanel.Initialize(boost);
        // Binding waits until here, because before Init every bindable property would read a null
        // _info.
        MakeBindReadyAndRebindAll();
    }

    public void ShowInfo()
    {
        _info.ShowInfo();
    }

    public void GotoCoordinate()
    {
        _info.Location.Open();
    }
}
