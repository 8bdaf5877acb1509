/*
 * Builds an equipment set entry by copying tier, component cropped ids and levels from the game
 * data descriptor for the given cropped id. It starts with empty lists of equipped slots and
 * equipped item ids for the caller to fill.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;

namespace Flibustiers.Client.System.Scripts.Components.GUI.Tabs
{
    public class EquippedSet : SetDescriptor
    {
        public List<EquipmentSlot> equippedItemSlots;
        public List<string> equippedItems;

        public EquippedSet(string croopedSetId)
        {
            equippedItemSlots = new List<EquipmentSlot>();
            equippedItems = new List<string>();
            CroppedId = croopedSetId;
            BelneVo.Flibustiers.Common.Api.SetDescriptor setDescriptor = Flibustiers.Client.Assets.System.Core.Game.Data.GetEquipmentSetDescriptor(CroppedId);
            Tier = setDescriptor.Tier;
            EquipmentComponentsCroppedIds = setDescriptor.EquipmentComponentsCroppedIds;
            Levels = setDescriptor.Levels;
        }
    }
}
