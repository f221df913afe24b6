/*
 * Codes for the report kinds: sales per day, week and month (overall, per user and per till
 * machine), sales breakdowns and single-figure totals, cash and closing reports, customer
 * accounts, system configuration, log reports of unusual operations, and cash and planned-order
 * lists. It is not a [Flags] enum, so each value is one report kind, never a combination.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "ReportType")]
public enum EReportType
{
    /// <summary>
    /// Numbering starts at 2, so default(EReportType), which is 0, matches no named member.
    /// </summary>
    [EnumMember] WeekSales = 2,
    [EnumMember] DaySales = 3,
    [EnumMember] MonthSales = 4,
    [EnumMember] DaySalesResumee = 5,

    /// <summary>
    /// Each "by user" and "by till machine" trio follows the same order: no period, then week, then
    /// month.
    /// </summary>
    [EnumMember] SalesByUser = 6,
    [EnumMember] WeekSalesByUser = 7,
    [EnumMember] MonthSalesByUser = 8,

    [EnumMember] SalesByPosMachine = 9,
    [EnumMember] WeekSalesByPosMachine = 10,
    [EnumMember] MonthSalesByPosMachine = 11,

    /// <summary>
    /// Values 16 to 24 each yield one figure or a top list rather than a breakdown.
    /// </summary>
    [EnumMember] SalesByProductCategory = 12,
    [EnumMember] SalesByProductSubCategory = 13,
    [EnumMember] SalesBySalesType = 14,
    [EnumMember] SalesByProduct = 15,
    [EnumMember] TotalSales = 16,
    [EnumMember] TotalSalesOrderCount = 17,
    [EnumMember] TotalGuestCount = 18,
    [EnumMember] TotalFreeValueSalesOrder = 19,
    [EnumMember] AvgSalesOrderTotalValue = 20,
    [EnumMember] AvgTotalValuePerGuest = 21,
    [EnumMember] TotalDiscountValueSalesOrder = 22,
    [EnumMember] TopProductByQty = 23,
    [EnumMember] TopProductByTotalValue = 24,

    [EnumMember] ClosedReportStatusRepartition = 25,
    [EnumMember] CashControlItemRepartition = 26,

    [EnumMember] SalesOrderDetailsFree = 27,

    [EnumMember] CustomerAccounts = 28,
    [EnumMember] ZResumees = 29,

    [EnumMember] ZCustomer = 30,
    [EnumMember] CustomerClientAccountSalesOrders = 31,

    [EnumMember] SystemConfig = 32,

    // Logs
    [EnumMember] SalesOrderIssues = 33,
    [EnumMember] SalesOrderAbort = 34,
    [EnumMember] SalesOrderCancel = 35,
    [EnumMember] SalesOrderDetailMinus = 36,
    [EnumMember] SalesOrderDetailFreePerUser = 37,
    [EnumMember] ManualCashDrawerOpen = 38,

    [EnumMember] SalesOrderNegative = 39,
    [EnumMember] SalesOrderDuplicata = 40,
    [EnumMember] SalesOrderMultiNote = 41,
    [EnumMember] SalesOrderDetailDiscountPerUser = 42,

    [EnumMember] SalesOrderDetailCancelPerUser = 43,
    [EnumMember] SalesOrderPaymentMinusPerUser = 44,
    [EnumMember] SalesOrderDetailLostPerUser = 45,

    [EnumMember] CustomerClientAccountSalesOrderResumee = 46,
    [EnumMember] CustomerClientAccountSalesOrderDetailedResumee = 47,
    [EnumMember] CustomerClientAccountPerSalesOrderResumee = 48,

    [EnumMember] CashDrawerInOutList = 49,
    [EnumMember] CashBookList = 50,
    [EnumMember] CashFundList = 51,
    [EnumMember] Flash = 52,

    [EnumMember] PlanifiedSalesOrderList = 53,
    [EnumMember] BillGroupSalesOrder = 54,

    [EnumMember] XFromSalesOrders = 55,

    [EnumMember]
    PlanifiedProductList = 56,

    [EnumMember] PlanifiedSalesOrderListByDate = 57,

    // Names the anomalies board gives to the per-user detail reports.
    ManualCashDrawerOpend = ManualCashDrawerOpen,
    /// <summary>
    /// These aliases have no EnumMember, so the data contract knows only the PerUser names. Because
    /// an alias shares its value, Enum.ToString on 37 or 42 to 45 may return either name.
    /// </summary>
    SalesOrderMultiNotePrint = SalesOrderMultiNote,
    SalesOrderDetailFree = SalesOrderDetailFreePerUser,
    SalesOrderDetailDiscount = SalesOrderDetailDiscountPerUser,
    SalesOrderDetailCancel = SalesOrderDetailCancelPerUser,
    SalesOrderPaymentMinus = SalesOrderPaymentMinusPerUser,
    SalesOrderDetailLost = SalesOrderDetailLostPerUser,
}
