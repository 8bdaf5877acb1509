/*
 * Adds next-level and maximum values to a boost, for progress bars and "current plus difference"
 * text. IsDecremental swaps which value counts as current and which as next in progress, and
 * switches the operator to " - ". CapacityBoostValue adds the storage building, used to choose the
 * icon name.
 */
using Flibustiers.Client.System.Core.Extensions;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

public class UpgradeBoostValue : SimpleBoostValue
{
    public UpgradeBoostValue()
    {
    }
    
    public int NextLevel { get; set; }

    public ulong ValueNext { get; set; }

    public ulong ValueMax { get; set; }

    /// <summary>
    /// Both progress values are fractions of ValueMax. With Value 30, ValueNext 50 and ValueMax
    /// 100, incremental gives current 0.3 and next 0.5, and decremental gives 0.5 and 0.3. A
    /// ValueMax of 0 gives Infinity or NaN from the float division.
    /// </summary>
    public float ProgressCurrent
    {
        get
        {
            if (this.IsDecremental)
            {
                return this.ValueNext / (float) this.ValueMax;
            }
            return this.Value / (float) this.ValueMax;
        }
    }

    public float ProgressNext
    {
        get
        {
            if (this.IsDecremental)
            {
                return this.Value / (float) this.ValueMax;
            }
            return this.ValueNext / (float) this.ValueMax;
        }
    }

    public bool IsDecremental { get; set; }

    public string StringValue
    {
        get
        {
            if (this.IsDecremental)
            {
                // At level 1 a decremental boost shows only the next value.
                if (this.NextLevel == 1)
                {
                    return this.GetSignValue(this.ValueNext);
                }
                // The ulong subtraction wraps when ValueNext is larger, and the cast to long
                // recovers the signed gap. Value 20 with ValueNext 50 gives -30, then an absolute
                // value of 30.
                var absoluteDifference = (ulong) Mathf.Abs((long) (this.Value - this.ValueNext));
                // The difference is left off when it is zero or Value is zero. Otherwise Value 20
                // and ValueNext 50 give "20 - 30".
                return this.GetSignValue(this.Value) + (absoluteDifference == 0UL || this.Value == 0UL ? string.Empty : this.GetOperator() + this.GetSignValue(absoluteDifference));
            }
            // Incremental text: Value 20 with ValueNext 50 gives "20 + 30", and equal values give
            // just "20".
            var difference = this.ValueNext - this.Value;
            return this.GetSignValue(this.Value) + (difference == 0UL ? string.Empty : this.GetOperator() + this.GetSignValue(difference));
        }
    }

    string GetOperator()
    {
        return this.IsDecremental ? " - " : " + ";
    }

    string GetSignValue(ulong amount)
    {
        if (this.Kind == BoostKind.WatchTowerRangeValue)
        {
            // Watch tower range values are followed by the localized distance word.
            return string.Format("{0} {1}", amount, ScriptLocalization.distance);
        }
        if (this.Kind.ToString().EndsWith("Percent"))
        {
            // Percent kinds hold tenths of a percent, so 125 shows as "12.5%".
            return string.Format("{0}%", amount / 10f);
        }
        // Any other kind is shown as a comma-grouped number.
        return amount.ToCommaString();
    }
    
    public bool HaveProgress
    {
        get
        {
            // Kinds ending in "LevelValue" show no progress bar.
            return !this.Kind.ToString().EndsWith("LevelValue");
        }
    }
}

public class CapacityBoostValue : UpgradeBoostValue
{
    public BuildingType Building;

    public CapacityBoostValue()
    {
    }
    
    public string GetBoostIconName()
    {
        // Gives the storage capacity icon for each resource building, and an empty string for any
        // other type.
        switch (Building)
        {
            default:
                return string.Empty;
            case BuildingType.Farm:
                return "82_food_storage_capacity";
            case BuildingType.Mine:
                return "84_iron_storage_capacity";
            case BuildingType.Quarry:
                return "86_stone_storage_capacity";
            case BuildingType.Sawmill:
                return "88_wood_storage_capacity";
            case BuildingType.Villa:
                return "90_silver_storage_capacity";
        }
    }
}
