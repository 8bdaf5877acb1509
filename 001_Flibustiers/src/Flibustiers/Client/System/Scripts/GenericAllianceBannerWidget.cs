/*
 * Shows an alliance banner built from a logo, a shield background, a coloured shield part and a
 * tint, each picked by an id taken from Banner. Setting Banner rebinds every bindable property,
 * and a null banner gives null sprites and white. Sprite ids are clamped and written as two-digit
 * names for the preloader, while the colour id indexes Game.UI.bannerColors. SetBannerClickable
 * stores an alliance id, and OnBannerClick opens that id in the alliance info tab.
 */
using Binding;
using Flibustiers.Client.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.Serialization;

namespace Flibustiers.Client.System.Scripts 
{
public class GenericAllianceBannerWidget : APropertyBindableBehaviour
{
    private AllianceBanner _banner;
    private AllianceId _allianceId;

    private int _bannerLogosCount = 10;
    private int _bannerBacksCount = 10;
    /// <summary>
    /// This cap is used only in GetColorById; GetRandomBanner draws from the array length instead.
    /// </summary>
    private int _bannerBackColorCount = 12;
    
    [Bindable] private AsyncSprite LogoSprite    => _banner == null ? null : GetLogoById(_banner.AllianceLogoSkin);
    [Bindable] private AsyncSprite BackSprite    => _banner == null ? null : GetBackgroundById(_banner.AllianceShieldSkin);
    [Bindable] private AsyncSprite ColoredSprite => _banner == null ? null : GetColoredPartById(_banner.AllianceShieldSkin);
    [Bindable] private Color ColorSprite         => _banner == null ? Color.white : GetColorById(_banner.AllianceColorCode);

    public AllianceBanner Banner
    {
        get => _banner;
        set
        {
            _banner = value;
            RebindAll();
        }
    }
    
    public void SetBannerClickable(AllianceId allianceId)
    {
        _allianceId = allianceId;
    }
    
    public int GetBannerLogosCount()    => _bannerLogosCount;
    public int GetBannerBacksCount()    => _bannerBacksCount;
    public int GetBannerColorsCount()   => Game.UI.bannerColors == null ? 0 : Game.UI.bannerColors.Length;

    public AsyncSprite GetLogoById(int id)
    {
        id = Mathf.Clamp(id, 1, _bannerLogosCount);
        // For example, id 3 loads "gerb_image_03", an id of 0 or below becomes 1, and 15 becomes
        // 10.
        return IconPreloader.LoadExternalSprite("gerb_image_" + id.ToString().PadLeft(2, '0'));
    }

    public AsyncSprite GetBackgroundById(int id)
    {
        id = Mathf.Clamp(id, 1, _bannerBacksCount);
        return IconPreloader.LoadExternalSprite("gerb_background_" + id.ToString().PadLeft(2, '0'));
    }
    
    public AsyncSprite GetColoredPartById(int id)
    {
        // The coloured part uses the same id and range as the background, so the two stay paired.
        id = Mathf.Clamp(id, 1, _bannerBacksCount);
        return IconPreloader.LoadExternalSprite("gerb_colored_part_" + id.ToString().PadLeft(2, '0'));
    }

    public Color GetColorById(int colorId)
    {
        // The id is clamped to 0..12 and then capped at the last array index; for example, 12 with
        // 12 colours gives index 11, and a negative id gives 0.
        colorId = Mathf.Min(Mathf.Clamp(colorId, 0, _bannerBackColorCount), Game.UI.bannerColors.Length - 1);
        return Game.UI.bannerColors[colorId];
    }

    public AllianceBanner GetRandomBanner()
    {
        // Random.Range with ints excludes the upper bound, so +1 gives ids from 1 to the count.
        // The colour id is an array index, so it runs from 0 to the array length minus one.
        AllianceBanner banner = new AllianceBanner
        {
            AllianceLogoSkin = Random.Range(0, GetBannerLogosCount()) + 1,
            AllianceShieldSkin = Random.Range(0, GetBannerBacksCount()) + 1,
            AllianceColorCode = Random.Range(0, GetBannerColorsCount())
        };
        return banner;
    }

    public void OnBannerClick()
    {
        // If no id was set, the click does nothing.
        if (_allianceId != null)
        {
            var alInfo = Game.UI.GetTab<Alliance_InfoTab>(WindowId.AllianceInfo, 0);
            alInfo.Open(_allianceId);
        }
    }
}
}
