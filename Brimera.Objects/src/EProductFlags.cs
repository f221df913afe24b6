/*
 * Product options held as one integer of OR-combined bits, each option a single power of two, so
 * tests need a mask. For example, 4 | 256 = 260 marks both a required modifier and label printing.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "EProductFlags")]
[Flags]
public enum EProductFlags
{
    [EnumMember] None = 0,
    [EnumMember] PrintProductVoucher = 1,
    [EnumMember] OffSales = 2,
    [EnumMember] IsModifierRequired = 4,
    [EnumMember] HasSuppliers = 8,
    [EnumMember] InvisibleForAutoKb = 16,
    [EnumMember] UseFidCoeff = 32,
    [EnumMember] IsLabelSplitQty = 64,
    [EnumMember] IsVoucherSplitQty = 128,
    [EnumMember] PrintLabel = 256,
    [EnumMember] IsAdjectiveProduct = 512,
    [EnumMember] IsAttachedProduct = 1024,
    [EnumMember] IsSendStatusToReady = 16384,
    [EnumMember] IsPromptTare = 32768,
    [EnumMember] IsKeepPrintLocationIfSideDish = 65536,
    /// <summary>
    /// IsOffLevel is 131072 here but 32768 in the sales order detail flags.
    /// </summary>
    [EnumMember] IsOffLevel = 131072,
    [EnumMember] IsBlobImage = 262144,
    [EnumMember] IsTicketRestaurant = 524288,
    [EnumMember] SetTaxRatio = 1048576,
    [EnumMember] SetTaxProrata = 2097152,
}
