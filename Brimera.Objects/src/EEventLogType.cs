using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// The contract name drops the E. The members from CancelSalesOrder to ReturnedFromMonth are
/// numbered 0 to 24 implicitly.
/// </summary>
[DataContract(Name = "EventLogType")]
public enum EEventLogType
{
    [EnumMember]
    CancelSalesOrder,
    [EnumMember]
    CreateNegativeSalesOrder,
    [EnumMember]
    CreateNegativeSalesOrderDetail,
    [EnumMember]
    DuplicateSalesOrderPrint,
    [EnumMember]
    FreeSalesOrderDetail,
    [EnumMember]
    DownTotalDueSalesOrderDetail,
    [EnumMember]
    DownQtySalesOrderDetail,
    [EnumMember]
    ManualOpenCashDrawer,
    [EnumMember]
    DownSalesOrderPayment,
    [EnumMember]
    DownTotalDueSalesOrder,
    [EnumMember]
    FreeSalesOrder,
    [EnumMember]
    UserConnection,
    [EnumMember]
    App,
    [EnumMember]
    RequestSalesOrder,
    [EnumMember]
    AbortEditSalesOrder,
    [EnumMember]
    CashAutomateRefill,
    [EnumMember]
    CashAutomateCollect,
    [EnumMember]
    CashAutomateExtract,
    [EnumMember]
    CashAutomateInventory,
    [EnumMember]
    CashAutomateDebit,
    [EnumMember]
    CancelFromMerge,
    [EnumMember]
    TransferSalesOrderLocation,
    [EnumMember]
    ChangeSalesOrderSeller,
    [EnumMember]
    SplitSalesOrder,
    /// <summary>
    /// ReturnedFromMonth is 24, the last implicit value before the jump.
    /// </summary>
    [EnumMember]
    ReturnedFromMonth,
    /// <summary>
    /// Customer account events restart at 300. They take 300, 301 and 302, so they keep clear of
    /// the low range.
    /// </summary>
    [EnumMember]
    CustomerAccountInitBalance = 300,
    [EnumMember]
    CustomerAccountBalanceCorrected,
    [EnumMember]
    CustomerAccountCarriedForward,
    // Another version's names for the cancellation, the first type.
    None = CancelSalesOrder,
    ApplicationStarting = CancelSalesOrder,
    // Names the till's line price changes give: a line offered, a line discounted.
    ProductComplimentary = FreeSalesOrderDetail,
    ProductDiscount = DownTotalDueSalesOrderDetail,
    // Names the till's line changes give: a line price changed, a quantity brought down, a line
    // or a return cancelled.
    LineError = DownTotalDueSalesOrderDetail,
    UnitPriceChanged = DownQtySalesOrderDetail,
    CancelledLine = DownQtySalesOrderDetail,
    ProductCancelled = DownQtySalesOrderDetail,
}
