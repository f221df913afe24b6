/*
 * Which document an order is printed as, from 0 to 20. It is not a [Flags] enum, so each value
 * names one document type and values are not bits to combine.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "SalesOrderPrintType")]
public enum ESalesOrderPrintType
{
    /// <summary>
    /// SalesOrder is 0, so default(ESalesOrderPrintType) is SalesOrder.
    /// </summary>
    [EnumMember] SalesOrder = 0,
    [EnumMember] Receipt = 1,
    [EnumMember] Bill = 2,
    [EnumMember] Quotation = 3,
    [EnumMember] FreeReceipt = 4,
    [EnumMember] Proof = 5,
    [EnumMember] CreditNote = 6,
    [EnumMember] QuotationPreview = 7,
    [EnumMember] ClientAccount = 8,
    [EnumMember] Lost = 9,
    [EnumMember] Cancelled = 10,
    [EnumMember] CreditNoteVoucher = 11,
    /// <summary>
    /// The Slip values 12 to 14 mirror Bill, Receipt and SalesOrder, in that order.
    /// </summary>
    [EnumMember] SlipBill = 12,
    [EnumMember] SlipReceipt = 13,
    [EnumMember] SlipSalesOrder = 14,
    [EnumMember] BillGroupSalesOrder = 15,
    [EnumMember] SalesOrderInfo = 16,
    [EnumMember] ProductVouchers = 17,

    [EnumMember] CustomerOrder = 18,

    [EnumMember] AdvanceOnOrder = 19,

    [EnumMember] KioskOrder = 20
}
