// Stand-in for the Brimera API server, which is not in this code: the back office's live figures and lost lines.
// /RealTimeData/RealTimeData gives the current service's figures worked out when asked from the sales orders kept: the
// service runs from the opening of the cash fund still open (its report number), else from the last Z report kept, else
// from today's start; its orders are those closed since then and those still open, lost ones left out (not sales). /Stat/StatData gives the lines of
// the lost orders (IsLost, the reason in their AdditionalInfo) closed in the period asked, with what was sold of each
// product in that period; its other arrays are not asked for by any caller and stay empty.
using Brimera.Dtos;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Api.Universal.Payloads;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

public sealed partial class Handlers
{
    private void MapLiveStats()
    {
        Map("/RealTimeData/RealTimeData", call => call.Ok(RealTime()));
        Map("/Stat/StatData", StatData);
    }

    /// <summary>The figures of the current service, read now.</summary>
    private RealTimeData RealTime()
    {
        DateTime now = DateTime.Now;
        JObject entity = _Store.All("BusinessEntity").FirstOrDefault() ?? new JObject();
        JObject fund = _Store.All("CashFund").Where(kept => (bool?)kept["IsOpened"] == true).OrderBy(kept => Date(kept["InitialDate"])).FirstOrDefault();
        var reports = _Store.All("CashDrawerReport").ToList();
        DateTime? lastReport = reports.Select(report => Date(report["ClosedDate"]) ?? Date(report["ArchivedDate"]) ?? Date(report["xModifiedDate"])).Max();
        DateTime since = (fund == null ? null : Date(fund["InitialDate"])) ?? lastReport ?? now.Date;

        var orders = _Store.All("SalesOrder").Where(order => Text(order, "DocumentType") != Cart
            && (Date(order["ClosedDate"]) is not { } closed || closed >= since)
            && ((int)Number(order["Status"]) != StatusCanceled || (Date(order["CreateDate"]) ?? DateTime.MinValue) >= since)).ToList();
        var session = orders.Where(order => (int)Number(order["Status"]) != StatusCanceled && !IsLost(order)).ToList();
        var closedOrders = session.Where(order => Date(order["ClosedDate"]) != null).ToList();
        var cancelled = orders.Where(order => (int)Number(order["Status"]) == StatusCanceled).ToList();
        int longOpenMinutes = EntityStates().FirstOrDefault(state => Is(Text(state, "SystemConfigurationItemCode"), SystemConfigurationItem.SalesTypeOptions.Code)) is { } options
            && !string.IsNullOrEmpty(Text(options, "OpeConfig"))
                ? SalesTypeOptions.Deserialize(Text(options, "OpeConfig")).AppliedLongOpenSalesOrderMinutes
                : SalesTypeOptions.DefaultLongOpenSalesOrderMinutes;

        return new RealTimeData(Text(entity, "Name") ?? string.Empty)
        {
            Date = now,
            BrimeraCode = Text(entity, "BrimeraCode"),
            ReportNumber = fund == null ? null : Text(fund, "ReportNumber"),
            SessionSalesOrdersTotalDue = session.Sum(order => Number(order["TotalDue"])),
            SessionSalesOrderCount = session.Count,
            SessionGuestCount = session.Sum(order => (int)Number(order["GuestCount"])),
            SessionItemCount = (double)session.SelectMany(order => Items(order["SalesOrderDetails"])).Sum(detail => Number(detail["Qty"])),
            ClosedSalesOrdersTotalDue = closedOrders.Sum(order => Number(order["TotalDue"])),
            ClosedSalesOrderCount = closedOrders.Count,
            ClosedGuestCount = closedOrders.Sum(order => (int)Number(order["GuestCount"])),
            LongOpenMinutes = longOpenMinutes,
            LongOpenSalesOrderCount = session.Count(order => Date(order["ClosedDate"]) == null && Date(order["CreateDate"]) is { } created && now - created > TimeSpan.FromMinutes(longOpenMinutes)),
            CancelledSalesOrderCount = cancelled.Count,
            CancelledSalesOrdersTotalDue = cancelled.Sum(order => Number(order["TotalDue"])),
            ServiceStartDate = fund == null ? null : Date(fund["InitialDate"]),
            LastReportDate = lastReport,
            LastReportArchivedDate = reports.Select(report => Date(report["ArchivedDate"])).Max(),
        };
    }

    /// <summary>The lost lines of the period asked (from its begin, up to its end excluded), when asked for.</summary>
    private ApiResponse StatData(Call call)
    {
        var filter = call.Body<StatDataFilter>();
        var closed = _Store.All("SalesOrder").Where(order => Date(order["ClosedDate"]) is { } date
                && (filter.BeginDate == null || date >= filter.BeginDate) && (filter.EndDate == null || date < filter.EndDate)
                && (int)Number(order["Status"]) != StatusCanceled)
            .ToList();
        IEnumerable<(JObject Order, JObject Detail)> Details(IEnumerable<JObject> some) => some
            .SelectMany(order => Items(order["SalesOrderDetails"]).Select(detail => (order, detail)));
        var sold = Details(closed.Where(order => !IsLost(order))).Select(line => line.Detail)
            .GroupBy(detail => ProductSummary.KeyOf(Text(detail, "ProductCode"), Text(detail, "Name")))
            .ToDictionary(group => group.Key, group => (double)group.Sum(detail => Number(detail["Qty"])));
        var result = new StatDataResult();
        if (filter.WithStatsForLost)
        {
            result.LostStats = Details(closed.Where(IsLost)).Select(line =>
            {
                (JObject order, JObject detail) = line;
                decimal qty = Number(detail["Qty"]);
                return new LostSalesOrderDetailLine
                {
                    CreateDate = Date(order["CreateDate"]) ?? default,
                    ArchiveDate = Date(order["ClosedDate"]) ?? default,
                    ProductCategoryName = Text(detail, "ProductCategoryName"),
                    ProductSubCategoryName = Text(detail, "ProductSubCategoryName"),
                    ProductId = Guid.TryParse(Text(detail, "ProductId"), out Guid id) ? id : Guid.Empty,
                    Code = Text(detail, "ProductCode"),
                    Name = Text(detail, "Name"),
                    LostQty = (double)qty,
                    SoldQty = sold.GetValueOrDefault(ProductSummary.KeyOf(Text(detail, "ProductCode"), Text(detail, "Name"))),
                    TaxRate = (double)Number(detail["TaxRate"]),
                    UnitPrice = Number(detail["UnitPrice"]),
                    UnitPriceTaxExcluding = qty == 0 ? 0 : Number(detail["TotalDueWoTax"]) / qty,
                    TotalDue = Number(detail["TotalDue"]),
                    LostReason = Text(order, "AdditionalInfo"),
                };
            }).ToArray();
        }
        return call.Ok(result);
    }
}
