/*
 * Order-level flags, each a distinct power of two from 1 up to 268435456 (1 << 28), OR-ed into one
 * int. Two more bits (1 << 29 and 1 << 30) fit below the sign bit. Tests need a mask: for example,
 * 256 | 512 = 768 marks stock as processed and the order as holding a gift card.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "SalesOrderFlags")]
[Flags]
public enum ESalesOrderFlags
{
    [EnumMember] None = 0,
    [EnumMember] CustomerOptionsGenerated = 1,
    [EnumMember] ContainsCustomerOptions = 2,
    [EnumMember] ContainsWebPayment = 4,
    [EnumMember] IsWebReceiptSent = 8,
    [EnumMember] Pms = 16,
    [EnumMember] IsFidProcessed = 32,
    [EnumMember] IsPmsOK = 64,
    [EnumMember] IsCustomerAccountProcessed = 128,
    [EnumMember] IsStockProcessed = 256,
    [EnumMember] ContainsGiftCard = 512,
    [EnumMember] ContainsProductVouchers = 1024,
    [EnumMember] CheckPurge = 2048,
    [EnumMember] CarreFid = 4096,
    [EnumMember] CarreCentralizer = 8192,
    [EnumMember] ContainsPrintLabels = 16384,

    /// <remarks>Caution with values 32768 / 65536 - check EnumXXXStringHelper.cs.</remarks>
    [EnumMember] ContainsAdvanceOnOrderSalesOrders = 32768,

    /// <remarks>Caution with values 32768 / 65536 - check EnumXXXStringHelper.cs.</remarks>
    [EnumMember] IsAdvanceOnOrderSalesOrder = 65536,

    [EnumMember] ForceKeepInDb = 131072,
    [EnumMember] ContainsCreditNote = 262144,
    [EnumMember] HasBeenBalancePCPrinted = 524288,

    /// <summary>
    /// IsAdvanceOnOrderSalesOrder above is 65536 here but 4 in the payment flags, so the two enums
    /// cannot be cast into each other.
    /// </summary>
    [EnumMember] IsGiftCardSalesOrder = 1048576,
    [EnumMember] IsGiftCardEgcProcessed = 2097152,

    [EnumMember] IsDepositSalesOrder = 4194304,
    [EnumMember] IsDepositArrhesSalesOrder = 8388608,
    [EnumMember] IsSaleOnAccountWithoutPayment = 16777216,
    [EnumMember] IsNotCollectedDepositKept = 33554432,
    [EnumMember] SemanticLevelsRecomputed = 67108864,
    [EnumMember] ReturnedFromMonth = 134217728,

    // v4.0
    [EnumMember] IsSettledByLegacyLettering = 268435456,
}
