// Stand-in for the Brimera API server, which is not in this code: the raw export lines (ExportApiService), read by the
// back office's sales analysis. /Export/ExportLineData gives, when the filter asks for them (WithSalesDetailLines), one
// line per sold line of the sales orders kept that were closed in the period (from its begin, up to its end excluded),
// canceled and lost ones left out, as are the lines canceled within a sale. The other kinds of line are not kept here
// and stay empty.
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

public sealed partial class Handlers
{
    private void MapExport()
    {
        Map("/Export/ExportLineData", ExportLineData);
    }

    private ApiResponse ExportLineData(Call call)
    {
        var filter = call.Body<ExportLineDataFilter>();
        var result = new ExportLineDataResult { BeginDate = filter.BeginDate, EndDate = filter.EndDate };
        if (filter.WithSalesDetailLines)
        {
            result.SalesDetailLines = SoldLines(ClosedSales(filter.EndDate).Where(sale => sale.Closed >= filter.BeginDate)).ToArray();
        }
        return call.Ok(result);
    }

    /// <summary>The lines sold on the closed sales given, those canceled within a sale left out.</summary>
    private static IEnumerable<SalesDetailLine> SoldLines(IEnumerable<(JObject Order, DateTime Closed)> sales) => sales
        .SelectMany(sale => Items(sale.Order["SalesOrderDetails"])
            .Where(detail => (bool?)detail["IsCancelled"] != true)
            .Select(detail => DetailLine(sale.Order, detail, sale.Closed)));

    /// <summary>A sold line as the export gives it: the line's product, amounts and seller, its order's closing.</summary>
    private static SalesDetailLine DetailLine(JObject order, JObject detail, DateTime closed)
    {
        decimal totalDue = Number(detail["TotalDue"]), withoutTax = Number(detail["TotalDueWoTax"]);
        return new SalesDetailLine
        {
            ClosedDate = closed,
            CreatedDate = Date(detail["CreateDate"]) ?? Date(order["CreateDate"]) ?? closed,
            SalesOrderId = Text(order, "SalesOrderId"),
            SalesOrderName = Text(order, "Name"),
            ReceiptNumber = Text(order, "ReceiptNumber"),
            ReportNumber = Text(order, "ReportNumber"),
            SalesTypeName = Text(detail, "SalesTypeName") ?? Text(order, "SalesTypeName"),
            CreatePosMachineName = Text(order, "CreatePosMachineName"),
            CreateUserLogin = Text(order, "CreateUserLogin"),
            ClosedPosMachineName = Text(order, "ClosedPosMachineName"),
            ClosedUserLogin = Text(order, "ClosedUserLogin"),
            OrderUserLogin = Text(detail, "OrderUserLogin"),
            ProductId = Text(detail, "ProductId"),
            Code = Text(detail, "ProductCode"),
            Name = Text(detail, "Name"),
            ProductCategoryName = Text(detail, "ProductCategoryName"),
            ProductSubCategoryName = Text(detail, "ProductSubCategoryName"),
            SpecialOfferName = Text(detail, "DiscountName"),
            Qty = (double)Number(detail["Qty"]),
            UnitPrice = Number(detail["UnitPrice"]),
            TaxRate = (double)Number(detail["TaxRate"]),
            TaxCode = Text(detail, "TaxCode"),
            TotalDiscountValue = Number(detail["DiscountValue"]),
            TotalDue = totalDue,
            TotalDueTaxExcluding = withoutTax,
            TotalTaxAmount = totalDue - withoutTax,
        };
    }
}
