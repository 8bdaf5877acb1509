/*
 * Shows one reinforcement as a row: the owner's avatar, name and influence and the army's troop
 * count, and it opens the detail tab for that reinforcement. Initialize must run before binding,
 * because every bindable getter dereferences _item.
 */
using Flibustiers.Client.Assets.System.Core.Extensions;
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Common.Api;
using Flibustiers.Client.System.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class Garrison_TabItem : Binding.APropertyBindableBehaviour
{
    private ReinforcementEntry _item;

    

    [Binding.Bindable]
    private AsyncSprite UserIcon { get { return IconPreloader.LoadAvatar(_item.OwnerInfo, false); } }

    [Binding.Bindable]
    private string UserName { get { return _item.OwnerInfo.UserName; } }

    [Binding.Bindable]
    private string UserTroops { get { return _item.Army.Count.ToCommaString(); } }

    [Binding.Bindable]
    private string UserInfluence { get { return _item.OwnerInfo.Influence.ToCommaString(); } }



    public void Initialize(ReinforcementEntry item)
    {
        _item = item;
        MakeBindReadyAndRebindAll();
    }

    public void ShowDetails()
    {
        // Passes ReinforcementId to the detail tab's Open, which takes a MarchId.
        Game.UI.GetTab<Garrison_ReinforcementDetailTab>(WindowId.ReinforcementDetail).Open(_item.ReinforcementId);
    }

}
