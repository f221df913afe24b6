
// ReSharper disable once CheckNamespace
namespace Brimera.Objects.Services.Models
{
    /// <summary>
    /// Discount report for a set of sales detail lines, built once in the constructor as line
    /// items: title, overall total, an optional per-offer-code section, then one block per product
    /// category with per-product rows and a category total.
    /// </summary>
    public class DiscountReportModel : ReportModelBase
    {
        /// <summary>
        /// Builds no lines and leaves TotalValue at zero.
        /// </summary>
        public DiscountReportModel()
        {
        }

        public DiscountReportModel(IEnumerable<SalesDetailLine> salesOrderDetailLines)
        {
            Title = "DETAIL DES REMISES";

            var details = salesOrderDetailLines.Where(sod => sod.TotalDiscountValue != 0)
                .ToList();

            // Summed over every input line; lines with no discount add zero, so this equals the
            // sum over details.
            TotalValue = salesOrderDetailLines.Sum(it => it.TotalDiscountValue);

            // Cleared so the title is the first item in the list.
            LineItems.Clear();

            LineItems.Add(new TextLineItem(Title, ETextAlignment.Center, EFontSize.Header3, EFontWeight.Normal,
                EFontStyle.Normal, false, 0, 0, false));
            LineItems.Add(new TextLineItem(null, ETextAlignment.Center, EFontSize.Small, EFontWeight.Normal,
                EFontStyle.Normal, false, 0, 0, false));

            LineItems.Add(new NameValueTextLineItem("TOTAL", ":", $"{TotalValue:0.00}", ETextAlignment.Left,
                EFontSize.Normal, EFontWeight.Bold));
            LineItems.Add(new TextLineItem());

            // Lines without an offer code stay out of this section but still appear in the
            // category blocks below; grouping on both code and name gives one row per code and
            // name pair.
            var specialOffers = details.Where(it => it.SpecialOfferCode != null)
                .GroupBy(it => new { it.SpecialOfferCode, it.SpecialOfferName })
                .ToList();

            if (specialOffers.Count() > 0)
            {
                LineItems.Add(new NameValueTextLineItem("PAR CODE REMISE", ":", specialOffers.Count().ToString(),
                    ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold));

                foreach (var specialOffer in specialOffers.OrderBy(g => g.Key.SpecialOfferName))
                {
                    // Counts distinct receipts rather than summing quantities: three discounted
                    // lines on receipts 101, 101 and 102 give 2. Groups from GroupBy are never
                    // empty, so DefaultIfEmpty does not change the count.
                    var qty = specialOffer
                        .Select(it => it.ReceiptNumber)
                        .Distinct()
                        .DefaultIfEmpty()
                        .Count();
                    var name = specialOffer.Key.SpecialOfferName ?? "";
                    var totalValue = specialOffer
                        .Select(it => it.TotalDiscountValue)
                        .DefaultIfEmpty()
                        .Sum();
                    LineItems.Add(new QtyNameValueTextLineItem(qty.ToString(),
                        name,
                        totalValue.ToString("0.00"),
                        ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal));
                }

                LineItems.Add(new TextLineItem());
            }

            // Uses every discounted line, with or without an offer code, sorted by category name.
            var groupByProductCategory = details.GroupBy(it => it.ProductCategoryName)
                .OrderBy(g => g.Key);


            foreach (var productCategoryDetails in groupByProductCategory)
            {
                LineItems.Add(new TextLineItem(productCategoryDetails.Key, ETextAlignment.Left, EFontSize.Normal,
                    EFontWeight.Bold, EFontStyle.Normal, false, 0, 0, false));

                var groupByProduct = productCategoryDetails.GroupBy(it => it.Name).OrderBy(g => g.Key);
                foreach (var productDetails in groupByProduct)
                {
                    // Here quantity is the summed item Qty, unlike the receipt count used in the
                    // offer section.
                    var qty = productDetails
                        .Select(it => it.Qty)
                        .DefaultIfEmpty()
                        .Sum();
                    var name = productDetails.Key;
                    var totalValue = productDetails
                        .Select(it => it.TotalDiscountValue)
                        .DefaultIfEmpty()
                        .Sum();

                    LineItems.Add(new QtyNameValueTextLineItem(qty.ToString(),
                        name,
                        totalValue.ToString("0.00"),
                        ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal));
                }

                // A rule and a right-aligned TOTAL row close each category, e.g. product rows of 2
                // and 3 units give a category quantity of 5.
                LineItems.Add(new LineWithMinusLineItem(100d, ETextAlignment.Right, 0, 0));
                var qtyCategory = productCategoryDetails
                    .Select(it => it.Qty)
                    .DefaultIfEmpty()
                    .Sum();
                var nameCategory = "TOTAL";
                var totalCategory = productCategoryDetails
                    .Select(it => it.TotalDiscountValue)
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
        /// Sum of all discounts, set by the data constructor and printed on the TOTAL line.
        /// </summary>
        public decimal TotalValue { get; set; }

        /// <summary>
        /// Converts the line items directly, without the leading blank item that
        /// TransactionDocumentModel adds.
        /// </summary>
        public override List<TextItem> ToTextItems(bool compactMode)
        {
            var textItems = new List<TextItem>();

            textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

            return textItems;
        }
    }
}
