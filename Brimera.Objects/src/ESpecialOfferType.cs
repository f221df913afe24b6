using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// The default value 0 is Percentage.
/// </summary>
[DataContract(Name = "SpecialOfferType")]
public enum ESpecialOfferType
{
    [EnumMember]
    Percentage = 0,

    [EnumMember]
    Absolute = 1,

    [EnumMember]
    AdditionalPercentage = 2,

    [EnumMember]
    AdditionalDiscountItemPercentage = 3,
    // The name the back office gives to a discount offer.
    Discount = Percentage,

    // The name another version gives to a discount taken as a fraction of the line.
    Rate = Percentage,
    // The name the till gives to a discount of a fixed amount.
    Amount = Absolute,
}
