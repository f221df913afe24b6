/*
 * Data-contract period types: Year is 0, Month 1 and Day 2, followed by fixed numbers 98 to 100.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "PeriodType")]
public enum EPeriodType
{
    [EnumMember]
    Year,
    [EnumMember]
    Month,
    [EnumMember]
    Day,
    /// <summary>
    /// From here the numbers are explicit, so 3 to 97 name no member.
    /// </summary>
    [EnumMember]
    BusinessPeriod = 98,
    [EnumMember]
    Custom = 99,
    [EnumMember]
    Nothing = 100
}
