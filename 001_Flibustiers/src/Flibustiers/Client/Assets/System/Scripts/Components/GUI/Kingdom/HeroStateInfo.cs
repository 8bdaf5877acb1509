using System;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    /// <summary>
    /// The hero panel of the army chooser: whether the hero goes with the march and whether he is
    /// already away on one. Its button asks the owner, through ChooseStateChanged, to flip the
    /// choice; the owner sets IsHeroChosen.
    /// </summary>
    public class HeroStateInfo : APropertyBindableBehaviour
    {
        public event Action<bool> ChooseStateChanged;

        [Bindable]
        public bool IsHeroChosen { get; set; }

        [Bindable]
        public bool InMarch => Game.State.Hero.InMarch;

        public void Init(KingdomLocation target, Lifetime lifetime)
        {
            Game.State.Hero.ListenHeroChange(lifetime, hero => RebindAll());
            MakeBindReadyAndRebindAll();
        }

        public void ChangeChooseState()
        {
            ChooseStateChanged?.Invoke(!IsHeroChosen);
        }
    }
}
