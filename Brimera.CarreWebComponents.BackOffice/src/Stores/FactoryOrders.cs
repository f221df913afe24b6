/*
 * Turns planned sales orders read from factory sites into report rows. Filter builds the request
 * sent to each site. DocumentsOf keeps only completed site reads whose orders are planned inside
 * the period. BySite and ByDay then pass every detail through Accumulate, which merges details by
 * group key and adds quantities into one column per site or per day. Categories, SubCategories and
 * Display filter the finished rows by category and order them for display, and Quantity formats
 * the counts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Stores
{
    /// <summary>
    /// Business rules of the factory order report: planned orders read per
    /// site, counted per site or per planned day.
    /// </summary>
    public static class FactoryOrders
    {
        public const string MinimumVersion = "4.6.2507.572";
        public const int MaxDays = 14;

        /// <summary>
        /// Asks for planned and supplier-order dates and for details, but not send-to-preparation
        /// dates. Accumulate relies on those details.
        /// </summary>
        public static PlanifiedSalesOrderFilter Filter(DateTime beginIncluded, DateTime endExcluded, string supplierName)
        {
            return new PlanifiedSalesOrderFilter
            {
                BeginDate = beginIncluded,
                EndDate = endExcluded,
                IncludePlanifiedDates = true,
                IncludeSendToPreparationDates = false,
                IncludeSupplierOrderDates = true,
                SupplierName = supplierName,
                WithDetails = true
            };
        }

        /// <summary>
        /// A null site or any state other than Done yields an empty sequence. A document with a
        /// null SalesOrder or PlanificationDate fails the lifted comparison and is dropped.
        /// </summary>
        public static IEnumerable<PlanifiedSalesOrderDocument> DocumentsOf(FactorySiteRead? site, DateTime beginIncluded, DateTime endExcluded)
        {
            IReadOnlyList<PlanifiedSalesOrderDocument>? documents = site?.State == FactorySiteState.Done ? site.Documents : null;
            return documents is null ? Array.Empty<PlanifiedSalesOrderDocument>() : documents.Where(document => document.SalesOrder?.PlanificationDate >= beginIncluded && document.SalesOrder.PlanificationDate < endExcluded);
        }

        /// <summary>
        /// Rows counted across several sites: the same product (and
        /// configuration) coming from site A and site B become one row, each
        /// site kept in its own column through FactoryOrderRow.Add.
        /// </summary>
        public static IReadOnlyList<FactoryOrderRow> BySite(IReadOnlyList<FactorySiteRead> sites, DateTime beginIncluded, DateTime endExcluded)
        {
            // The key is SalesOrderDetail's planified group key, so equal products from different
            // sites meet in the same row. The site's position in the list becomes the column
            // index.
            Dictionary<string, FactoryOrderRow> rows = new(StringComparer.Ordinal);
            for (int siteIndex = 0; siteIndex < sites.Count; siteIndex++)
            {
                foreach (PlanifiedSalesOrderDocument document in DocumentsOf(sites[siteIndex], beginIncluded, endExcluded))
                {
                    Accumulate(rows, document, siteIndex, sites.Count);
                }
            }
            return rows.Values.ToArray();
        }

        /// <summary>
        /// Requested period: from the selected start to the selected end
        /// (inclusive, clamped at least one day), but never more than fourteen
        /// days. The boolean tells a longer selection was reduced to 14 days.
        /// </summary>
        public static (DateTime Begin, DateTime EndExcluded, bool Trimmed) Period(DateTime begin, DateTime endIncluded)
        {
            // An end before the begin collapses to a single day. Example: begin D and end D+5 give
            // (D, D+5, false). Begin D and end D+20 differ by 20, which is at least MaxDays, so
            // the result is (D, D+13, true), 14 days in total.
            DateTime lastDay = endIncluded.Date < begin.Date ? begin.Date : endIncluded.Date;
            return (lastDay - begin.Date).Days < MaxDays
                ? (begin.Date, lastDay, false)
                : (begin.Date, begin.Date.AddDays(MaxDays - 1), true);
        }

        /// <summary>
        /// Every day of the requested period as its own column, empty ones
        /// included.
        /// </summary>
        public static IReadOnlyList<DateTime> Days(DateTime beginIncluded, DateTime endIncluded)
        {
            // The count is the day difference plus one, so D to D+2 gives D, D+1 and D+2. When the
            // end is before the begin, Math.Max makes the list empty.
            return Enumerable.Range(0, Math.Max(0, (endIncluded.Date - beginIncluded.Date).Days + 1)).Select(offset => beginIncluded.Date.AddDays(offset)).ToArray();
        }

        /// <summary>
        /// Day-by-day composition: the documents of all selected sites, each
        /// product counted in the column of its planned day.
        /// </summary>
        public static IReadOnlyList<FactoryOrderRow> ByDay(IReadOnlyList<FactorySiteRead> sites, DateTime beginIncluded, DateTime endIncluded)
        {
            IReadOnlyList<DateTime> days = Days(beginIncluded, endIncluded);
            Dictionary<string, FactoryOrderRow> rows = new(StringComparer.Ordinal);
            // The exclusive upper bound is the day after endIncluded. This keeps every document on
            // a day between 0 and days.Count-1, so the column index computed below stays in range.
            foreach (PlanifiedSalesOrderDocument document in sites.SelectMany(site => DocumentsOf(site, beginIncluded.Date, endIncluded.Date.AddDays(1))))
            {
                if (document.SalesOrder.PlanificationDate is { } planified)
                {
                    // The column is the whole-day offset from the begin date. A document planned
                    // at D+2 in the afternoon lands in column 2.
                    Accumulate(rows, document, (planified.Date - beginIncluded.Date).Days, days.Count);
                }
            }
            return rows.Values.ToArray();
        }

        static void Accumulate(Dictionary<string, FactoryOrderRow> rows, PlanifiedSalesOrderDocument document, int index, int columns)
        {
            // A null detail list adds nothing. Details that FactoryOrderRules does not mark as to
            // prepare are skipped.
            foreach (SalesOrderDetail detail in document.SalesOrderDetails ?? new List<SalesOrderDetail>())
            {
                if (!FactoryOrderRules.IsToPrepare(detail))
                {
                    continue;
                }
                string key = SalesOrderDetail.GetSalesOrderDetailAsKeyPlanifiedGroup(detail);
                if (!rows.TryGetValue(key, out FactoryOrderRow? row))
                {
                    rows[key] = row = new FactoryOrderRow(key, detail, null, FactoryOrderRowKind.Product, columns);
                }
                // Each quantity is added twice: once to the product row's column, then to the
                // matching configuration line's column.
                row.Add(index, detail.Qty);
                string configuration = SalesOrderDetail.GetDetailsAsString(detail);
                // For kilogram, liter and meter units, the formatted quantity and the unit code
                // are put in front of the configuration text, so the text carries the measured
                // amount.
                bool measured = detail.UnitCode == UnitCode.Kg.Code || detail.UnitCode == UnitCode.Liter.Code || detail.UnitCode == UnitCode.Meter.Code;
                if (measured)
                {
                    configuration = detail.Qty.ToString("0.###", CultureInfo.CurrentCulture) + detail.UnitCode + " " + configuration;
                }
                row.Configuration(detail, configuration, measured).Add(index, detail.Qty);
            }
        }

        public static IEnumerable<string> Categories(IEnumerable<FactoryOrderRow> rows)
        {
            // Only rows with a quantity contribute. The result is distinct and sorted with the
            // current culture.
            return rows.Where(row => row.HasQuantity).Select(row => row.Category).Distinct().Order(StringComparer.CurrentCulture);
        }

        public static IEnumerable<string> SubCategories(IEnumerable<FactoryOrderRow> rows, IReadOnlyCollection<string> categories)
        {
            // An empty categories collection means no category filter.
            return rows.Where(row => row.HasQuantity && (categories.Count == 0 || categories.Contains(row.Category))).Select(row => row.SubCategory).Distinct().Order(StringComparer.CurrentCulture);
        }

        /// <summary>
        /// Rows are sorted by full sub-category name, then by product name. GroupBy keeps the order
        /// in which each key first appears, so the groups come out already sorted.
        /// </summary>
        public static IReadOnlyList<FactoryOrderGroup> Display(IEnumerable<FactoryOrderRow> rows, IReadOnlyCollection<string> categories, IReadOnlyCollection<string> subCategories)
        {
            return rows.Where(row => row.HasQuantity
                && (categories.Count == 0 || categories.Contains(row.Category))
                && (subCategories.Count == 0 || subCategories.Contains(row.SubCategory)))
                .OrderBy(row => row.FullSubCategoryName, StringComparer.CurrentCulture)
                .ThenBy(row => row.FullProductName, StringComparer.CurrentCulture)
                .GroupBy(row => row.FullSubCategoryName)
                .Select(group => new FactoryOrderGroup(group.Key, group.ToArray()))
                .ToArray();
        }

        public static string Quantity(double value)
        {
            // Up to three decimals in the current culture: 3 gives "3", 2.5 gives "2.5", and
            // 1.23456 gives "1.235".
            return value.ToString("0.###", CultureInfo.CurrentCulture);
        }
    }
}
