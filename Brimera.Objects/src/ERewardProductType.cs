/*
 * What a reward targets. Default (0) has the alias SameAsRequired, and All is 3 here, not 0.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = ("RewardProductType"))]
public enum ERewardProductType
{
    [EnumMember] Default = 0,
    [EnumMember] Product = 1,
    [EnumMember] ProductCategory = 2,
    [EnumMember] All = 3,
    SameAsRequired = Default
}
