
// ReSharper disable once CheckNamespace
namespace Brimera.Objects.Services.Models
{
    /// <summary>
    /// Report of items given free, built in the constructor: title and total value, a count of free
    /// tickets grouped by reason from the header lines, a count of free items by reason from the
    /// detail lines, then per-category product rows valued at unit price.
    /// </summary>
    public class FreeReportModel : ReportModelBase
    {
        public FreeReportModel()
        {
        }

        public FreeReportModel(IEnumerable<SalesDetailLine> salesDetailLines, IEnumerable<SalesHeaderLine> salesHeaderLines)
        {
            // Only detail lines flagged IsFree feed the total and the category blocks.
            var details = salesDetailLines.Where(it => it.IsFree).ToList();


            Title = "DETAIL DES OFFERTS";

            LineItems.Clear();

            // Valued as unit price times quantity, e.g. 3 items at 2.50 give 7.50.
            TotalValue = details.Sum(it => (decimal)it.Qty * it.UnitPrice);

            LineItems.Add(new TextLineItem(Title, ETextAlignment.Center, EFontSize.Header3, EFontWeight.Normal,
                EFontStyle.Normal, false, 0, 0, false));
            LineItems.Add(new TextLineItem(null, ETextAlignment.Center, EFontSize.Small, EFontWeight.Normal,
                EFontStyle.Normal, false, 0, 0, false));

            LineItems.Add(new NameValueTextLineItem("TOTAL", ":", $"{TotalValue:0.00}", ETextAlignment.Left,
                EFontSize.Normal, EFontWeight.Bold));
            LineItems.Add(new TextLineItem());

            // This section reads salesHeaderLines, so it counts whole free tickets rather than
            // items; it is skipped when no ticket is free.
            if (salesHeaderLines.Where(it => it.IsFree).Count() > 0)
            {
                var count = salesHeaderLines.Where(it => it.IsFree).Count();

                LineItems.Add(new NameValueTextLineItem("TICKETS OFFERTS", ":", count.ToString(),
                    ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold));


                // One row per AdditionalInfo value with its number of free tickets; the value
                // column is null, so only quantity and reason are given.
                var groupByadditionalInfos = salesHeaderLines.Where(it => it.IsFree).GroupBy(it => it.AdditionalInfo)
                    .OrderBy(g => g.Key);
                foreach (var groupByadditionalInfo in groupByadditionalInfos)
                {
                    var qty = groupByadditionalInfo.Count();
                    var additionalInfo = groupByadditionalInfo.Key;

                    LineItems.Add(new QtyNameValueTextLineItem(qty.ToString(),
                        additionalInfo,
                        null,
                        ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal));
                }
                LineItems.Add(new TextLineItem());
            }

            // Detail lines without AdditionalInfo are left out of this section only; they still
            // count in the total and in the category blocks.
            var byAdditionalInfo = details.Where(it => it.AdditionalInfo != null)
                .GroupBy(it => it.AdditionalInfo);


            if (byAdditionalInfo.Count() > 0)
            {
                LineItems.Add(new NameValueTextLineItem("OFFERTS PAR RAISON", ":", byAdditionalInfo.Count().ToString(),
                    ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold));

                foreach (var byAdditonalInfo in byAdditionalInfo.OrderBy(g => g.Key))
                {
                    // Sums item Qty per reason, while the header line above shows the number of
                    // distinct reasons; the value column is left as an empty string.
                    var qty = byAdditonalInfo
                        .Select(it => it.Qty)
                        .DefaultIfEmpty()
                        .Sum();

                    var name = byAdditonalInfo.Key;
                    var totalValue = "";

                    LineItems.Add(new QtyNameValueTextLineItem(qty.ToString(),
                        name,
                        totalValue,
                        ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal));
                }

                LineItems.Add(new TextLineItem());
            }

            // Every free detail line, grouped by category and then by product name, both in
            // ascending order.
            var groupByProductCategory = details.GroupBy(it => it.ProductCategoryName)
                .OrderBy(g => g.Key);

            foreach (var productCategoryDetails in groupByProductCategory)
            {
                LineItems.Add(new TextLineItem(productCategoryDetails.Key, ETextAlignment.Left, EFontSize.Normal,
                    EFontWeight.Bold, EFontStyle.Normal, false, 0, 0, false));

                var groupByProduct = productCategoryDetails.GroupBy(it => it.Name).OrderBy(g => g.Key);
                foreach (var productDetails in groupByProduct)
                {
                    var qty = productDetails
                        .Select(it => it.Qty)
                        .DefaultIfEmpty()
                        .Sum();
                    var name = productDetails.Key;
                    // Computed from UnitPrice and Qty exactly as TotalValue is, so the category
                    // totals add up to the overall total.
                    var totalValue = productDetails
                        .Select(it => it.UnitPrice * (decimal)it.Qty)
                        .DefaultIfEmpty()
                        .Sum();

                    LineItems.Add(new QtyNameValueTextLineItem(qty.ToString(),
                        name,
                        totalValue.ToString("0.00"),
                        ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal));
                }

                // A rule, then a right-aligned TOTAL row with the category's summed quantity and
                // value.
                LineItems.Add(new LineWithMinusLineItem(100d, ETextAlignment.Right, 0, 0));
                var qtyCategory = productCategoryDetails
                    .Select(it => it.Qty)
                    .DefaultIfEmpty()
                    .Sum();
                var nameCategory = "TOTAL";
                var totalCategory = productCategoryDetails
                    .Select(it => it.UnitPrice * (decimal)it.Qty)
                    .DefaultIfEmpty()
                    .Sum();

                LineItems.Add(new QtyNameValueTextLineItem(qtyCategory.ToString(),
                    nameCategory,
                    totalCategory.ToString("0.00"),
                    ETextAlignment.Right, EFontSize.Normal, EFontWeight.Normal));

                LineItems.Add(new TextLineItem());
            }
        }

        /// <summary>
        /// Value of all free detail lines at unit price, set by the data constructor.
        /// </summary>
        public decimal TotalValue { get; set; }

        /// <summary>
        /// Returns the line items as text items with no leading blank item.
        /// </summary>
        public override List<TextItem> ToTextItems(bool compactMode)
        {
            var textItems = new List<TextItem>();

            textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

            return textItems;
        }
    }
}
