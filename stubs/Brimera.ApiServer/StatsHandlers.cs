// Stand-in for the Brimera API server, which is not in this code: the till's statistics routes (StatApiService), whose
// month lines also answer the RenriLia Plus client's month inventory (api/v1/stats/months). The
// month summaries are worked out when asked from the closed sales orders kept (canceled and lost ones left out), dated by their
// closing: a line per month, and each window asked with its days, hours, products, users, payments and sales types.
// A summary covers the days already over; today's sales count only when the filter asks for today (WithToday).
using System.Globalization;
using System.Text;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Api.Universal.Payloads;
using Newtonsoft.Json.Linq;

namespace Brimera.ApiServer;

public sealed partial class Handlers
{
    /// <summary>The version of the summaries computed here (the back office takes those of version 2 and above).</summary>
    private const int SummaryVersion = 2;

    private void MapStats()
    {
        Map("/Stat/MonthSummaryLines", call => call.Ok(MonthSummaryLines()));
        Map("/Stat/MonthSummaries", MonthSummaries);
    }

    /// <summary>The closed sales orders kept that were not canceled nor lost, with their closing date, closed before the date given.</summary>
    private List<(JObject Order, DateTime Closed)> ClosedSales(DateTime before) => _Store.All("SalesOrder")
        .Where(order => (int)Number(order["Status"]) != StatusCanceled && !IsLost(order))
        .Select(order => (Order: order, Closed: Date(order["ClosedDate"])))
        .Where(sale => sale.Closed < before)
        .Select(sale => (sale.Order, sale.Closed.Value))
        .ToList();

    /// <summary>
    /// A line per month, from the first sale's to the current one: present once one of its days is over, through its
    /// last day over, with its sales with and without tax, the number of products sold and the size of its summary.
    /// </summary>
    private MonthSummaryLinesResult MonthSummaryLines()
    {
        DateTime today = DateTime.Today;
        var sales = ClosedSales(today);
        var result = new MonthSummaryLinesResult();
        DateTime first = sales.Count == 0 ? today : sales.Min(sale => sale.Closed);
        for (var month = new DateTime(first.Year, first.Month, 1); month <= today; month = month.AddMonths(1))
        {
            DateTime end = month.AddMonths(1).AddDays(-1), through = end < today ? end : today.AddDays(-1);
            var line = new MonthSummaryLine { Month = month.ToString("yyyy-MM", CultureInfo.InvariantCulture), Current = today <= end };
            if (sales.Count > 0 && through >= month)
            {
                WindowSummary summary = Summary(sales, new DateWindow { BeginDate = month, EndDate = through }, new MonthSummariesFilter { WithDays = true, WithProducts = true }, today);
                line.Present = true;
                line.Version = SummaryVersion;
                line.Through = through;
                line.ComputedAt = DateTime.UtcNow;
                line.Ttc = summary.Total.Ttc;
                line.Ht = summary.Total.Ht;
                line.Products = summary.Products.Count;
                line.Size = Encoding.UTF8.GetByteCount(ObjectHelper.SerializeObject(summary));
            }
            result.Months.Add(line);
        }
        result.MonthsKept = result.Months.Count(line => line.Present);
        return result;
    }

    /// <summary>The same month lines for the RenriLia Plus client's month inventory (GET api/v1/stats/months, 015 StatsMonthsApiService).</summary>
    public List<MonthSummaryLine> MonthInventory() => MonthSummaryLines().Months;

    /// <summary>Each window asked, in the order asked, with the details the filter asks for.</summary>
    private ApiResponse MonthSummaries(Call call)
    {
        var filter = call.Body<MonthSummariesFilter>();
        filter.Windows ??= new List<DateWindow>();
        if (filter.HasInvalidWindow())
        {
            return Call.Refuse(ApiResponseStatusCodes.BadRequest, "Invalid window");
        }
        DateTime before = DateTime.Today.AddDays(filter.WithToday ? 1 : 0);
        var sales = ClosedSales(before);
        return call.Ok(new MonthSummariesResult { Windows = filter.Windows.Select(window => Summary(sales, window, filter, before)).ToList() });
    }

    /// <summary>The sales closed in a window (its days up to those before <paramref name="before"/>).</summary>
    private static WindowSummary Summary(List<(JObject Order, DateTime Closed)> sales, DateWindow window, MonthSummariesFilter filter, DateTime before)
    {
        DateTime begin = window.BeginDate.Date, end = window.EndDate.Date;
        var orders = sales.Where(sale => sale.Closed.Date >= begin && sale.Closed.Date <= end).ToList();
        decimal Sum(IEnumerable<(JObject Order, DateTime Closed)> some, string name) => some.Sum(sale => Number(sale.Order[name]));
        int Guests(IEnumerable<(JObject Order, DateTime Closed)> some) => some.Sum(sale => (int)Number(sale.Order["GuestCount"]));
        List<NamedSummary> Named(IEnumerable<(JObject Order, DateTime Closed)> some, Func<JObject, string> name) => some
            .GroupBy(sale => name(sale.Order) ?? string.Empty)
            .Select(group => new NamedSummary { Name = group.Key, Ttc = Sum(group, "TotalDue"), Count = group.Count(), Ht = Sum(group, "TotalDueWoTax") })
            .OrderByDescending(named => named.Ttc).ToList();

        var summary = new WindowSummary
        {
            BeginDate = begin,
            EndDate = end,
            Total = new WindowTotal
            {
                Ttc = Sum(orders, "TotalDue"),
                Ht = Sum(orders, "TotalDueWoTax"),
                Vat = Sum(orders, "TaxAmount"),
                Tickets = orders.Count,
                Guests = Guests(orders),
                Discount = Sum(orders, "TotalDiscount"),
            },
        };
        if (filter.WithDays)
        {
            summary.Days = Enumerable.Range(0, (end - begin).Days + 1).Select(day => begin.AddDays(day)).TakeWhile(day => day < before)
                .Select(day =>
                {
                    var of = orders.Where(sale => sale.Closed.Date == day).ToList();
                    return new DaySummary
                    {
                        Date = day,
                        Ttc = Sum(of, "TotalDue"),
                        Ht = Sum(of, "TotalDueWoTax"),
                        Vat = Sum(of, "TaxAmount"),
                        Tickets = of.Count,
                        Guests = Guests(of),
                        Discount = Sum(of, "TotalDiscount"),
                    };
                }).ToList();
        }
        if (filter.WithHours)
        {
            summary.Hours = Enumerable.Range(0, 24).Select(hour => orders.Where(sale => sale.Closed.Hour == hour).ToList())
                .Select((of, hour) => new HourSummary { Hour = hour, Ttc = Sum(of, "TotalDue"), Count = of.Count, Ht = Sum(of, "TotalDueWoTax") }).ToList();
        }
        if (filter.WithProducts)
        {
            var products = orders.SelectMany(sale => Items(sale.Order["SalesOrderDetails"]))
                .GroupBy(detail => ProductSummary.KeyOf(Text(detail, "ProductCode"), Text(detail, "Name")))
                .Select(group => new ProductSummary
                {
                    Code = Text(group.First(), "ProductCode"),
                    Label = Text(group.First(), "Name"),
                    Category = Text(group.First(), "ProductCategoryName"),
                    SubCategory = Text(group.First(), "ProductSubCategoryName"),
                    Qty = (double)group.Sum(detail => Number(detail["Qty"])),
                    Ttc = group.Sum(detail => Number(detail["TotalDue"])),
                    Discount = group.Sum(detail => Number(detail["DiscountValue"])),
                    Ht = group.Sum(detail => Number(detail["TotalDueWoTax"])),
                })
                .OrderByDescending(product => product.Ttc);
            summary.Products = (filter.TopProducts > 0 ? products.Take(filter.TopProducts) : products).ToList();
        }
        if (filter.WithUsers)
        {
            summary.Users = Named(orders, order => Text(order, "ClosedUserLogin"));
        }
        if (filter.WithPayments)
        {
            summary.Payments = orders.SelectMany(sale => Items(sale.Order["SalesOrderPayments"]))
                .GroupBy(payment => Text(payment, "Label") ?? Text(payment, "Type") ?? string.Empty)
                .Select(group => new NamedSummary { Name = group.Key, Ttc = group.Sum(payment => Number(payment["Value"])), Count = group.Count() })
                .OrderByDescending(named => named.Ttc).ToList();
        }
        if (filter.WithSalesTypes)
        {
            summary.SalesTypes = Named(orders, order => Text(order, "SalesTypeName") ?? Text(order, "SalesTypeCode"));
        }
        return summary;
    }
}
