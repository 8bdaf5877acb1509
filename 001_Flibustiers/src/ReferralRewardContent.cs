/*
 * Popup that shows the referral program chest reward. It holds a description bound to the number
 * of completed referral programs and the citadel level constant, plus one widget for each rewarded
 * item. Clicking a widget shows a hint for that item.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.UI;
using I = I2.Loc.ScriptLocalization;

public class ReferralRewardContent : PopupContent
{
    [SerializeField]
    private Transform _itemsContent;
    [SerializeField]
    private GenericItemWidget _itemPrefab;
    [SerializeField]
    private GenericItemHint _hintPrefab;

    ReferralReward _data;

    #region Binding

    [Binding.Bindable]
    private string DescriptionText => string.Format(I.ReferralProgramChestLootPopUp_Desc, _data.CompletedReferralPrograms, Game.Data.GetGameConsts().ReferralRewardCitadelLevel);
    #endregion

    protected override void Show(object data)
    {
        // Any other argument keeps the reward from the previous opening.
        if (data is ReferralReward)
            _data = data as ReferralReward;

        base.Show(data);

        ShowReward();
        // Forces the layout to recompute now, so the newly added widgets are sized in the same
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_itemsContent.GetComponent<RectTransform>());
    }

    void ShowReward()
    {
        // Removes widgets from an earlier opening before adding the new ones.
        _itemsContent.ClearChilds();
        foreach (var item in _data.Reward.Items)
        {
            var go = Instantiate(_itemPrefab);
            go.transform.SetParent(_itemsContent, false);
            go.Init(item, false, false);
            go.MakeBindReadyAndRebindAll();
            go.gameObject.SetActive(true);
            // Each click creates a new hint anchored to the clicked widget's transform, with a
            // value of 1.
            go.Click += () =>
            {
                var hint = Instantiate(_hintPrefab);
                hint.Show(item, go.transform, 1f);
            };
        }
    }
}
