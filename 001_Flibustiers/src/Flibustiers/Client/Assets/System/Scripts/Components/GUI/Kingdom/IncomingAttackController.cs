/*
 * HUD badge for incoming attacks. It stays active only while the map context's incoming attack
 * collection is non-empty, shows that collection's count, and opens the incoming attacks window
 * when pressed. Each change to the collection rechecks visibility and rebinds the shown values.
 */
using Flibustiers.Client.Assets.System.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using System.Linq;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI.Kingdom
{
    public class IncomingAttackController : AHudControl
    {
        [Binding.Bindable]
        public bool HaveAnyAttacks => Game.State.MapManager.Context.IncomingAttack.Any();

        [Binding.Bindable]
        public string AttacksCount => Game.State.MapManager.Context.IncomingAttack.Count.ToString();

        protected override void OnInitialize()
        {
            // The march id and the change action are both ignored; any change triggers the same
            // full recheck.
            Game.State.MapManager.Context.IncomingAttack.SubscribeOnChanged(_lifetime, (BelneVo.Flibustiers.Common.Api.MarchId id, BelneVo.Flibustiers.Common.Api.IncomingAttackChangeAction action) =>
            {
                Validate();
            });
            Validate();
            MakeBindReadyAndRebindAll();
        }
        private void Validate()
        {
            // Zero attacks deactivates the badge. Rebinding refreshes HaveAnyAttacks and the count
            // text.
            gameObject.SetActive(HaveAnyAttacks);
            RebindAll();
        }
        public void OpenIncomingAttacks()
        {
            // Opens tab index 0 of the IncomingAttacks window.
            IncomingAttackListTab tab = Game.UI.GetTab<IncomingAttackListTab>(WindowId.IncomingAttacks, 0);
            tab.Open();
        }
    }
}
