/*
 * Per-line order flags, each a distinct power of two from 1 up to 8388608 (1 << 23), OR-ed into
 * one int. Every name carries EnumMember, so all of them are in the data contract.
 * IsSendStatusToReady (16384) and IsTicketRestaurant (524288) have the same values as in the
 * product flags, so those two bits match across both enums.
 */
using System.Runtime.Serialization;


namespace Brimera.Objects;

[DataContract(Name = ("ESalesOrderDetailFlags"))]
[Flags]
public enum ESalesOrderDetailFlags
{
    [EnumMember]
    None = 0,

    // Bits

    [EnumMember]
    ContainsTaxRatePart = 1,

    [EnumMember]
    IsBarDistributorBinding = 2,

    [EnumMember]
    LineMode = 4,

    [EnumMember]
    SpecialOfferApplied = 8,

    [EnumMember]
    OneUnit = 16,

    [EnumMember]
    GiftCard = 32,

    [EnumMember]
    OffSales = 64,

    [EnumMember]
    ContainsProductVouchers = 128,

    /// <summary>
    /// Indicate if the <see cref="SalesOrderDetail"/> contains a
    /// <see cref="SalesLocationItem"/> linked to <see cref="EcoPart"/> product.
    /// </summary>
    [EnumMember]
    ContainsEcoPart = 256,

    [EnumMember]
    ManualWeight = 512,

    [EnumMember]
    QtyFromScale = 1024,

    [EnumMember]
    ContainsModifiers = 2048,

    [EnumMember]
    HasUnitCode = 4096,

    [EnumMember]
    PrintLabel = 8192,

    [EnumMember]
    IsSendStatusToReady = 16384,

    [EnumMember]
    IsOffLevel = 32768,

    /// <summary>
    /// The value 131072 is IsOffLevel in the product flags, not this flag.
    /// </summary>
    [EnumMember]
    IsLevelFixed = 131072,

    [EnumMember]
    IsLabelPrinted = 262144,

    [EnumMember]
    IsTicketRestaurant = 524288,

    [EnumMember]
    IsTarePreset = 1048576,

    // v4.0 
    [EnumMember]
    IsUpSell = 2097152,

    // Caution: added on 2 April 2025
    [EnumMember]
    IsDepositLine = 4194304,

    [EnumMember]
    IsDepositDeduction = 8388608,
}
