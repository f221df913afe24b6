/*
 * Computes service commissions from sales detail lines with a non-zero ServiceRate, grouped by
 * creating user login, then by service rate, then by tax rate. Each tax group's tax-included total
 * is brought back to a pre-tax base. The bases of one service rate are multiplied by that rate,
 * and the commissions add up per user and overall. Summary lines come first in LineItems, followed
 * by a LineWithMinusLineItem and the per-user detail.
 */
namespace Brimera.Objects.Services.Models;

public class ServiceRateReportModel : ReportModelBase
{
    public ServiceRateReportModel()
    {
    }

    public ServiceRateReportModel(IEnumerable<SalesDetailLine> salesDetailLines)
    {
        Title = "RAPPORT DE SERVICE";

        LineItems.Add(new TextLineItem(Title, ETextAlignment.Center, EFontSize.Header3));
        LineItems.Add(new TextLineItem(null, ETextAlignment.Center, EFontSize.Small));

        IOrderedEnumerable<IGrouping<string, SalesDetailLine>> orderedSalesDetailLines = salesDetailLines
            .Where(it => !(it.ServiceRate == 0))
            .GroupBy(sod => sod.CreateUserLogin)
            .OrderBy(g => g.Key);

        // Per-user lines are buffered here because the summary printed above them needs totals
        // over all users first.
        List<BaseLineItem> groupedLineItems = [];
        decimal totalServiceBase = 0m;
        decimal totalCommissionBase = 0m;
        foreach (IGrouping<string, SalesDetailLine> orderedSalesDetailLine in orderedSalesDetailLines)
        {
            string serviceName = orderedSalesDetailLine.Key;
            groupedLineItems.Add(new TextLineItem(serviceName, ETextAlignment.Left, EFontSize.Header3, EFontWeight.Bold));
            decimal totalCommissionForThisServiceWith;
            totalCommissionForThisServiceWith = 0;

            foreach (var rateGroup in orderedSalesDetailLine.GroupBy(it => it.ServiceRate))
            {
                double serviceRate = rateGroup.Key;
                decimal serviceBaseForRate = 0m;
                decimal commissionForRate = 0m;
                foreach (var taxGroup in rateGroup.GroupBy(it => it.TaxRate))
                {
                    decimal due = taxGroup.Sum(it => it.TotalDue);
                    decimal rate = (decimal)taxGroup.Key;
                    // Tax is removed per tax rate because one service rate can mix tax rates:
                    // 110.00 due at a 0.10 tax rate gives a base of 100.00.
                    decimal htBase = due / (1m + rate);
                    serviceBaseForRate += htBase;
                }

                // A base of 100.00 at a service rate of 0.05 gives a commission of 5.00.
                commissionForRate = serviceBaseForRate * (decimal)serviceRate;
                groupedLineItems.Add(new NameValueTextLineItem($"COMMISSION (taux service {serviceRate:p2})", " ", $"{commissionForRate:0.00}"));
                totalCommissionForThisServiceWith += commissionForRate;

                totalServiceBase += serviceBaseForRate;
                totalCommissionBase += commissionForRate;
            }

            groupedLineItems.Add(new NameValueTextLineItem("TOTAL COMMISSION", ":", $"{totalCommissionForThisServiceWith:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold));
            groupedLineItems.Add(new TextLineItem(null, ETextAlignment.Center, EFontSize.Small));
        }

        // A weighted rate, not an average of rates: 5.00 on 100.00 plus 3.00 on 30.00 gives 8.00 /
        // 130.00, about 6.15 %. With no positive base it reports 0 instead of dividing.
        decimal serviceRateReported = totalServiceBase > 0 ? totalCommissionBase / totalServiceBase : 0m;
        LineItems.Add(new NameValueTextLineItem("CA HT COMMISSIONABLE", ":", $"{totalServiceBase:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold));
        LineItems.Add(new NameValueTextLineItem("TOTAL COMMISSION", ":", $"{totalCommissionBase:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold));
        LineItems.Add(new NameValueTextLineItem("TAUX DE COMMISSION", ":", $"{serviceRateReported:p2}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold));
        LineItems.Add(new TextLineItem(null, ETextAlignment.Center, EFontSize.Small));
        LineItems.Add(new LineWithMinusLineItem());
        LineItems.AddRange(groupedLineItems);
    }

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        var d = new List<TextItem>();
        d.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

        return d;
    }
}
