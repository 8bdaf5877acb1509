/*
 * Wraps a text item id and parses its parts on demand. The id has the form kind name, then
 * optional uid digits, then optionally an underscore and a number with a unit suffix. The
 * constructor upper-cases the first letter and interns the string; every property rescans Str on
 * each call. The text after the underscore goes through SuffixedToNumber, which applies K/M/B
 * multipliers or m/h/d time units. The Make overloads and GetWith methods build ids in the same
 * layout the properties read back.
 */
using System;
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Annotations;

namespace BelneVo.Flibustiers.Common.Api
{
    public struct ItemId
    {
        private static readonly Dictionary<string, ItemKind> _strToItemKind;

        static ItemId()
        {
            _strToItemKind = new Dictionary<string, ItemKind>();
            string[] itemNames = Enum.GetNames(typeof(ItemKind));
            // Pairs the i-th name with (ItemKind)i, which matches the enum only while its values
            // run 0, 1, 2 and so on without gaps.
            for (int i = 0; i < itemNames.Length; ++i)
                _strToItemKind.Add(itemNames[i], (ItemKind)i);
        }

        public ItemId(ItemKind itemKind)
            : this(itemKind.ToString())
        {
        }

        public ItemId(string id)
        {
            if (string.IsNullOrEmpty(id))
                throw new ArgumentException("ItemId can not be null");

            string modifiedId = id;

            // Only the first character changes, so "food_5" becomes "Food_5" and matches the enum
            // name; the rest keeps its case.
            if (char.IsLower(modifiedId[0]))
                modifiedId = char.ToUpper(modifiedId[0]) + modifiedId.Substring(1);

            Str = string.Intern(modifiedId);
        }

        public string Str { get; }

        public ItemKind Kind
        {
            get
            {
                int i;
                // The kind name ends at the first digit or underscore: "Food12_3" gives "Food",
                // which maps to Food; an unknown prefix leaves res at the enum's zero value.
                for (i = 0; i < Str.Length; ++i)
                {
                    char chr = Str[i];
                    if (char.IsDigit(chr) || chr == '_')
                        break;
                }

                string itemStrId = Str.Substring(0, i);
                ItemKind res;
                _strToItemKind.TryGetValue(itemStrId, out res);
                return res;
            }
        }

        public uint Uid
        {
            get
            {
                uint res = 0;
                // Collects digits before the first underscore and skips letters, so "Food12_3"
                // yields 12 and an id without digits yields 0.
                foreach (char chr in Str)
                {
                    if (chr == '_')
                        return res;

                    if (chr < '0' || chr > '9')
                        continue;

                    res *= 10;
                    res += (uint)(chr - '0');
                }
                return res;
            }
        }

        public string CroppedId
        {
            get
            {
                for (int i = 0; i < Str.Length; ++i)
                {
                    if (Str[i] == '_')
                        return Str.Substring(0, i);
                }
                return Str;
            }
        }

        public ulong Number
        {
            get
            {
                // Only the text after the first underscore is parsed; with no underscore the
                // result is 0, and "Iron_1.5K" gives 1500.
                for (int i = 0; i < Str.Length; ++i)
                {
                    if (Str[i] == '_')
                        return SuffixedToNumber(Str.Substring(i + 1));
                }
                return 0;
            }
        }

        public string NumberText
        {
            get
            {
                for (int i = 0; i < Str.Length; ++i)
                {
                    if (Str[i] == '_')
                        return Str.Substring(i + 1);
                }
                return string.Empty;
            }
        }

        public char NumberSuffix
        {
            get
            {
                for (int i = 0; i < Str.Length; ++i)
                {
                    if (Str[i] == '_')
                    {
                        // The last character of the whole id counts as the suffix only when an
                        // underscore exists and that character is not a digit: "Food_2h" gives
                        // 'h', "Food_20" gives '\0'.
                        char lastSymbol = Str[Str.Length - 1];
                        if (!char.IsDigit(lastSymbol))
                            return lastSymbol;
                    }
                }
                return '\0';
            }
        }

        public static ulong SuffixedToNumber(string numberStr)
        {
            ulong numberPart = 0, afterPeriod = 0, afterPeriodDigits = 0;
            bool afterPeriodFlag = false;
            // Reads digits and a fractional part until the first other character, normally the
            // unit suffix; for "1.5K", numberPart is 1, afterPeriod is 5 and afterPeriodDigits is
            // 1.
            for (int i = 0; i < numberStr.Length; ++i)
            {
                if (!char.IsDigit(numberStr[i]) && numberStr[i] != '.')
                    break;

                if (numberStr[i] == '.')
                    afterPeriodFlag = true;
                else if (afterPeriodFlag)
                {
                    afterPeriod *= 10;
                    afterPeriod += (ulong)(numberStr[i] - '0');
                    ++afterPeriodDigits;
                }
                else
                {
                    numberPart *= 10;
                    numberPart += (ulong)(numberStr[i] - '0');
                }
            }

            // The unit is the last character of the input: 'm' means minutes (times 60) while 'M'
            // means millions. For 's', 'p', any other letter and an empty string, only the integer
            // part is returned and any fraction is dropped.
            var multiplierLetter = numberStr.Length == 0 ? ' ' : numberStr[numberStr.Length - 1];
            switch (multiplierLetter)
            {
                case 'K': case 'k':
                    return MakeResult(numberPart, afterPeriod, afterPeriodDigits, 1000);
                case 'M':
                    return MakeResult(numberPart, afterPeriod, afterPeriodDigits, 1000*1000);
                case 'B':
                    return MakeResult(numberPart, afterPeriod, afterPeriodDigits, 1000*1000*1000);
                case 's':
                    return numberPart;
                case 'm':
                    return MakeResult(numberPart, afterPeriod, afterPeriodDigits, 60);
                case 'h':
                    return MakeResult(numberPart, afterPeriod, afterPeriodDigits, 60 * 60);
                case 'd':
                    return MakeResult(numberPart, afterPeriod, afterPeriodDigits, 60 * 60 * 24);
                case 'p':
                    return numberPart;
                default:
                    return numberPart;
            }
        }

        private static ulong MakeResult(ulong number, ulong afterPeriod, ulong afterPeriodDigits, ulong multiplier)
        {
            // Scales the fraction by the multiplier, then divides by 10^digits using integer
            // division: "1.5K" gives 1000 + 5000/10 = 1500, and "2.25h" gives 7200 + 25·3600/100 =
            // 8100.
            if (afterPeriod == 0)
                return number * multiplier;
            ulong divisor = (ulong)Math.Pow(10, afterPeriodDigits);
            return number * multiplier + afterPeriod * multiplier / divisor;
        }

        public ItemRarityKind Rarity
        {
            get { return (ItemRarityKind) Number; }
        }

        [Pure]
        public override string ToString()
        {
            return Str;
        }

        /// <summary>
        /// Keeps CroppedId, so kind and uid survive, while any old number and suffix are replaced
        /// by the rarity's integer value.
        /// </summary>
        public ItemId GetWithRarity(ItemRarityKind rarity)
        {
            return new ItemId(CroppedId + "_" + (int)rarity);
        }

        /// <summary>
        /// The same item in its plain rarity form, without any further suffix.
        /// </summary>
        public ItemId GetWithRarity()
        {
            return GetWithRarity(Rarity);
        }

        public ItemId GetWithNumber(ulong number)
        {
            return new ItemId(CroppedId + "_" + number);
        }

        public static ItemId Make(ItemKind item)
        {
            return new ItemId(item.ToString());
        }

        public static ItemId Make(ItemKind item, uint uid)
        {
            // The uid is appended straight after the kind name with no separator, the layout that
            // Uid and Kind read back.
            return new ItemId(item + uid.ToString());
        }

        public static ItemId Make(ItemKind item, ItemRarityKind rarity)
        {
            return new ItemId(item + "_" + (int)rarity);
        }

        public static ItemId Make(ItemKind item, ulong count, Pf pf)
        {
            // Any Pf other than None has its name appended after the count as the unit suffix.
            if (pf == Pf.None)
                return new ItemId(item + "_" + count);
            return new ItemId(item + "_" + count + pf);
        }

        public static ItemId Make(ItemKind item, uint uid, ItemRarityKind rarity)
        {
            return new ItemId(item.ToString() + uid + "_" + (int)rarity);
        }

        public static ItemId Make(ItemKind item, uint uid, ulong count, Pf pf)
        {
            if (pf == Pf.None)
                return new ItemId(item + uid.ToString() + "_" + count);
            return new ItemId(item + uid.ToString() + "_" + count + pf);
        }
    }

    public static class ItemIdEx
    {
        public static InventoryItemId ToInventoryItem(this ItemId itemId)
        {
            return new InventoryItemId
            {
                Id = itemId.Str
            };
        }
    }
}
