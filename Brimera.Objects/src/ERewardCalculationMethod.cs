/*
 * Lists the ways a reward is calculated, as a data contract whose members serialize by name.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// The default value 0 is Absolute.
/// </summary>
[DataContract(Name = "RewardCalculationMethod")]
public enum ERewardCalculationMethod
{
    [EnumMember] Absolute = 0,
    [EnumMember] Percent = 1,
    [EnumMember] Free = 2,
    [EnumMember] PercentTotalDue = 3,
    [EnumMember] SpecialOffer = 4,
    /// <summary>
    /// Value is another name for Absolute, so both compare equal as 0; only Absolute carries
    /// EnumMember.
    /// </summary>
    Value = Absolute
}
