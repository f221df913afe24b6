/*
 * Base type of every report item. It declares no data members of its own, so all serialized
 * content comes from the subtypes. Polymorphic serialization relies on the KnownType list, and
 * printing relies on the virtual ToSingleReportItems. The class is not abstract, so a bare
 * ReportItem can be created and serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    // Every subtype that may be serialized through a ReportItem reference must be listed here, or
    // the DataContract serializer rejects it. Add new report item types to this list.
    [DataContract]
    [KnownType(typeof(SingleReportItem))]
    [KnownType(typeof(FilterReportItem))]
    [KnownType(typeof(TaxReportItem))]
    [KnownType(typeof(PaymentReportItem))]
    [KnownType(typeof(SalesDetailReportItem))]
    [KnownType(typeof(QtyNameValueLineReportItem))]
    [KnownType(typeof(NameValueLineReportItem))]
    [KnownType(typeof(NameValueTextLineReportItem))]
    [KnownType(typeof(SalesDetailReportItemResumee))]
    [KnownType(typeof(SalesOrderDetailReportItem))]
    [KnownType(typeof(SalesOrderDetailByNameReportItem))]
    [KnownType(typeof(SalesOrderDetailsReportItem))]
    [KnownType(typeof(ProductCategorySalesReportItemResumee))]
    [KnownType(typeof(ProductCategorySalesReportItem))]
    [KnownType(typeof(SalesByUserGroupReportItem))]
    [KnownType(typeof(SalesByUserReportItem))]
    [KnownType(typeof(SalesBySalesTypeReportItem))]
    [KnownType(typeof(BusinessEntityReportItem))]
    [KnownType(typeof(FullBusinessEntityReportItem))]
    [KnownType(typeof(CustomerReportItem))]
    [KnownType(typeof(CustomerOperationResumeeReportItem))]
    [KnownType(typeof(CashControlReportItem))]
    [KnownType(typeof(SingleTextReportItem))]
    [KnownType(typeof(ParagraphTextReportItem))]
    [KnownType(typeof(OperationLineReportItem))]
    [KnownType(typeof(SalesDashBoardReportItem))]
    [KnownType(typeof(ProductStockReportItem))]
    [KnownType(typeof(ProductStockValueReportItem))]
    [KnownType(typeof(ProductStockDetailReportItem))]
    [KnownType(typeof(ProductStockSupplierOrderDetailReportItem))]
    [KnownType(typeof(ProductStockSupplierReportItem))]
    [KnownType(typeof(QtyNameValueLinesReportItem))]
    [KnownType(typeof(CustomerAccountsReportItem))]
    [KnownType(typeof(CustomerAccountResultReportItem))]
    [KnownType(typeof(ZResumeeReportItem))]
    [KnownType(typeof(SalesOrderReportItem))]
    [KnownType(typeof(SalesOrderIssuesReportItem))]
    [KnownType(typeof(LineReportItem))]
    [KnownType(typeof(SalesOrderLinesReportItem))]
    [KnownType(typeof(PlanifiedSalesOrdersReportItem))]
    [KnownType(typeof(SalesOrderBillReportItem))]
    [KnownType(typeof(SalesOrderTransactionLinesReportItem))]
    [KnownType(typeof(SalesByUserDetailReportItem))]
    [KnownType(typeof(SalesUserDetailReportItem))]
    [KnownType(typeof(PlanifiedProductsReportItem))]
    [KnownType(typeof(PlanifiedProductReportItem))]
    [KnownType(typeof(CashFundReportItem))]
    [KnownType(typeof(OriginDetailReportItem))]
    [KnownType(typeof(QtyNameValueLineResumeeReportItem))]
    [KnownType(typeof(SalesOrderPaymentLineReportItem))]
    [KnownType(typeof(TotalSalesReportItem))]
    [KnownType(typeof(LogEventReportItem))]
    public class ReportItem
    {
        // Subtypes that declare no constructor chain to this empty one. It leaves no state to set
        // up.
        public ReportItem()
        {
        }

        // The base returns only itself. Subtypes that hold nested sections override this to
        // flatten them into printable items, in print order.
        public virtual IEnumerable<ReportItem> ToSingleReportItems()
        {
            // Builds a new one-element array on each call, so callers can iterate the result
            // without a null check and may keep or change it freely. A subtype that does not
            // override this method is printed as a single item, itself, with any content it holds
            // left unflattened.
            return new ReportItem[] { this };
        }
    }
}
