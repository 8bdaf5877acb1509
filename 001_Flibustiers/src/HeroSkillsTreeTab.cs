/*
 * Lays out the talent tree for the visual group set in the inspector. On first activation it loads
 * that group's talent descriptors, fills pooled cards asynchronously, places each card by tier and
 * index within the tier, adds its incoming connection line and refreshes its state. Later
 * activations only refresh the existing cards. Skill points and the notification count read the
 * same pools as the upgrade tab: HeroSkillPoints for Hero and HeroSkillPointsInvaders otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using Object = UnityEngine.Object;

public class HeroSkillsTreeTab : TreeComponent<HeroSkillsTreeCard>
{
    public HeroTalentVisualGroup TalentsCategory { get { return _talentsCategory; } }

    [Binding.Bindable]
    private string SkillPoints
    {
        get { return (_talentsCategory == HeroTalentVisualGroup.Hero) ? Flibustiers.Client.Assets.System.Core.Game.State.Inventory.HeroSkillPoints.Count.ToString() : Flibustiers.Client.Assets.System.Core.Game.State.Inventory.HeroSkillPointsInvaders.Count.ToString(); }
    }

    [SerializeField]
    private HeroTalentVisualGroup _talentsCategory;

    private List<HeroTalentDescriptor> _talents;

    public override void Open()
    {
        ResetScrollPosition(true);
        OpenWindow();
    }

    protected override void ActivateCore(object data)
    {
        // Cards already built: only their level and prerequisite state is refreshed.
        if (Cards != null && Cards.Count > 0)
        {
            //Refresh cards states
            foreach (var card in Cards)
            {
                card.UpdateState();
            }
        }
        else
        {
            //Return all existing cards to the pool
            foreach (var card in Cards)
            {
                card.gameObject.SetActive(false);
                CardsPoolFactory.Push(card);
            }

            _talents = Flibustiers.Client.Assets.System.Core.Game.Data.GetTalentDescriptorsByCategory(_talentsCategory).ToList();
            // Cards is filled again through SetItemWidget as each card is produced.
            Cards = new List<HeroSkillsTreeCard>(_talents.Count);

            if (CardsPoolFactory == null)
            {
                InitPoolFactory();
            }

            FillItemsAsync<HeroSkillsTreeCard, HeroTalentDescriptor>(CardsPoolFactory, _talents, SetItemWidget);
            // Scroll height follows the deepest tier among this group's talents.
            SetScrollHeight(_talents.Max(talent => talent.VisualTier));
        }
    }

    private void SetItemWidget(HeroSkillsTreeCard heroSkillsTreeCard, HeroTalentDescriptor heroTalentDescriptor)
    {
        Cards.Add(heroSkillsTreeCard);
        heroSkillsTreeCard.TalentDescriptor = heroTalentDescriptor;
        // Tier and index within the tier set the card's place in the tree.
        PlaceTreeItem(heroSkillsTreeCard, heroSkillsTreeCard.TalentDescriptor.VisualTier, heroSkillsTreeCard.TalentDescriptor.IndexInTier);

        var connectionPrefab = Flibustiers.Client.Assets.System.Core.Game.UI.TreeConfig.GetConnectionPrefab((TreeConnectionType)heroTalentDescriptor.InConnectionType);

        if (connectionPrefab != null)
        {
            // The connection is created under the items container and positioned relative to the
            // card. It is moved to the first sibling so the UI draws it behind the cards.
            var connectionView = Object.Instantiate(connectionPrefab, _itemsContainer, false);
            connectionView.transform.localPosition = GetConnectionShiftPosition(heroSkillsTreeCard.transform, (TreeConnectionType)heroTalentDescriptor.InConnectionType);
            heroSkillsTreeCard.ChainConnectionObject(connectionView.GetComponent<TreeConnectionView>());
            connectionView.transform.SetAsFirstSibling();
        }

        // Refreshed only after the connection is chained, so the line's satisfied state is set
        // too.
        heroSkillsTreeCard.UpdateState();
    }

    public override uint GetCompletedNotificationsCount()
    {
        // The unspent skill points in this tab's pool serve as its notification count.
        return (uint)(TalentsCategory == HeroTalentVisualGroup.Hero ? Flibustiers.Client.Assets.System.Core.Game.State.Inventory.HeroSkillPoints.Count : Flibustiers.Client.Assets.System.Core.Game.State.Inventory.HeroSkillPointsInvaders.Count);
    }
}
