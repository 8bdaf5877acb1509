/*
 * Counts two equipment items as equal when their descriptor-with-level ids match, and hashes that
 * same id so Distinct groups them consistently.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;

public class EquipmentItemComparer : IEqualityComparer<EquipmentItem>
{
    public bool Equals(EquipmentItem x, EquipmentItem y)
    {
        return x.EquipmentDescriptorWithLevelCroppedId == y.EquipmentDescriptorWithLevelCroppedId;
    }

    public int GetHashCode(EquipmentItem obj)
    {
        return obj.EquipmentDescriptorWithLevelCroppedId.GetHashCode();
    }
}
