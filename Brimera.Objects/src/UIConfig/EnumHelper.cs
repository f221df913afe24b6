/*
 * Caches each enum type's declared values and matching wrapper items once, on first use of that
 * generic type. EnumItem wraps one value, counts as equal to another item or to the bare value,
 * and converts implicitly in both directions.
 */
using System;
using System.Linq;

namespace Brimera.Objects.UIConfig;

/// <summary>
/// Helper class for enum functional
/// </summary>
public class EnumHelper<TEnum> where TEnum : struct, Enum
{
    public EnumHelper()
    {
    }

    /// <summary>
    /// Enum.GetValues orders the values by their unsigned underlying value, so members with the
    /// same number appear as repeated entries.
    /// </summary>
    public static TEnum[] AllValues { get; } = (TEnum[])Enum.GetValues(typeof(TEnum));

    /// <summary>
    /// Built from AllValues, so items keep the same order.
    /// </summary>
    public static EnumItem[] AllItems { get; } = AllValues.Select(v => new EnumItem(v)).ToArray();

    public class EnumItem
    {
        public TEnum Value { get; set; }

        public EnumItem(TEnum value)
        {
            this.Value = value;
        }

        public override string ToString()
        {
            return this.Value.GetDisplayName();
        }

        public override bool Equals(object obj)
        {
            if (obj is EnumItem i)
                return this.Value.Equals(i.Value);
            if (obj is TEnum v)
                return this.Value.Equals(v);
            return false;
        }

        public override int GetHashCode()
        {
            return this.Value.GetHashCode();
        }
        public static implicit operator EnumItem(TEnum value)
        {
            return new EnumItem(value);
        }
        /// <summary>
        /// A null item throws NullReferenceException here.
        /// </summary>
        public static implicit operator TEnum(EnumItem item)
        {
            return item.Value;
        }

    }
}
