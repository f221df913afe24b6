using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Quotations
{
    /// <summary>The quotation tabs' filtering, as pure functions kept out of the Razor page.</summary>
    public static class QuotationListFilter
    {
        /// <summary>The range of a year, as inclusive-start/exclusive-end
        /// <c>QuotationDate</c> bounds.</summary>
        public static (DateTime From, DateTime To) YearRange(int year) => (new DateTime(year, 1, 1), new DateTime(year + 1, 1, 1));

        /// <summary>A quotation stays visible when a search is active, on the "to remind" tab
        /// regardless of its date, or when its own date falls in the month.</summary>
        public static bool InScope (QuotationListItem item, QuotationStateTab tab, DateTime month, bool hasSearch)
        {
            // Search and the "to remind" tab ignore the month, so a match outside the chosen month
            // still shows.
            return hasSearch || tab == QuotationStateTab.ToRemind
                || (item.QuotationDate is { } date && date.Year == month.Year && date.Month == month.Month);
        }

        /// <summary>Whether the quotation belongs to the tab, by its literal on-screen state; the
        /// "to remind" tab holds those expiring within the delay (<see cref="QuotationListItem.IsDueSoon"/>).</summary>
        public static bool MatchesTab (QuotationListItem item, QuotationStateTab tab, int reminderDays)
        {
            // Open and Expired compare DisplayState while Accepted, Completed and Cancelled
            // compare State; the literals must match the stored text exactly, accents included.
            return tab switch
            {
                QuotationStateTab.Open    => item.DisplayState == "OUVERT",
                QuotationStateTab.ToRemind => item.IsDueSoon (reminderDays),
                QuotationStateTab.Expired => item.DisplayState == "EXPIRÉ",
                QuotationStateTab.Accepted => item.State == "ACCEPTÉ",
                QuotationStateTab.Completed => item.State == "ABOUTI",
                QuotationStateTab.Cancelled => item.State == "ANNULÉ",
                _ => true
            };
        }

        /// <summary>The free-text filter on quotation number, customer login and customer name.
        /// Empty text filters nothing.</summary>
        public static IEnumerable<QuotationListItem> Search (IEnumerable<QuotationListItem> items, string? text)
        {
            // Trims first, so whitespace-only text filters nothing; "  Q12 " searches "Q12".
            string term = text?.Trim() ?? string.Empty;
            return term.Length == 0
                ? items
                : items.Where (i => Contains (i.QuotationNumber, term) || Contains (i.CustomerLogin, term) || Contains (i.CustomerName, term));
        }

        /// <summary>The tab filter chained over the free-text filter — the grid's visible rows.</summary>
        public static IReadOnlyList<QuotationListItem> Apply (IEnumerable<QuotationListItem> items, QuotationStateTab tab, int reminderDays, string? search, DateTime? month = null)
        {
            // Uses the raw search text, which agrees with Search's trimmed test: both treat
            // whitespace-only as no search.
            bool hasSearch = !string.IsNullOrWhiteSpace (search);
            return Search (items, search)
                .Where (i => MatchesTab (i, tab, reminderDays) && (month == null || InScope (i, tab, month.Value, hasSearch)))
                .ToList();
        }

        /// <summary>A quotation still open can be accepted.</summary>
        public static bool CanAccept (QuotationListItem item) => item.State == "OUVERT";

        /// <summary>A quotation can deliver when open or accepted.</summary>
        public static bool CanDeliver (QuotationListItem item) => item.State is "OUVERT" or "ACCEPTÉ";

        /// <summary>Quantities can be edited only on an open quotation.</summary>
        public static bool CanEditTerms (QuotationListItem item) => item.State == "OUVERT";

        /// <summary>Any quotation but a cancelled one can be duplicated.</summary>
        public static bool CanDuplicate (QuotationListItem item) => item.State != "ANNULÉ";

        /// <summary>
        /// A null field never matches; the match is case-insensitive, so "dup" finds "DUPONT".
        /// </summary>
        private static bool Contains (string? value, string term) => value != null && value.Contains (term, StringComparison.OrdinalIgnoreCase);
    }

    public sealed class QuotationLine
    {
        public string Name { get; set; } = string.Empty;
        public Guid ProductId { get; init; }
        public string? Code { get; init; }
        public decimal Qty { get; set; } = 1;
        public decimal UnitPrice { get; set; }
        public Guid? TaxId { get; set; }
        public string? TaxCode { get; set; }
        public double TaxRate { get; set; }
        public decimal? StandardUnitPrice { get; init; }
        public decimal DiscountValue { get; init; }
        /// <summary>Info only (%); <see cref="DiscountValue"/> is the stored value.</summary>
        public double? DiscountPercentInfo { get; init; }
        /// <summary>
        /// A line on the default product is a free line whose name must be valid.
        /// </summary>
        public bool IsFreeLine => ProductId == Product.DefaultProductId;
        /// <summary>
        /// True when a discount is stored or the price differs from the standard one, e.g. standard
        /// 10, price 9 gives true; with no standard price only the discount counts.
        /// </summary>
        public bool IsUnitPriceChanged => DiscountValue != 0 || StandardUnitPrice is { } s && UnitPrice != s;
        /// <summary>
        /// Zero or negative quantity or price, or a missing tax, makes the line invalid.
        /// </summary>
        public bool IsValid => Qty > 0 && UnitPrice > 0 && TaxId != null && (!IsFreeLine || AddSalesOrderDetailInfo.FreeLineName (Name) != null);

        public SalesOrderDetail ToDetail ()
        {
            SalesOrderDetail detail = new SalesOrderDetail
            {
                ProductId = ProductId,
                Name      = AddSalesOrderDetailInfo.GetLineName (ProductId, Name, Name),
                InternalCode = Code,
                ProductCode  = Code,
                Qty       = (double)Qty,
                UnitPrice = UnitPrice,
                TaxId     = TaxId ?? Guid.Empty,
                TaxCode   = TaxCode,
                TaxRate   = TaxRate,
                DiscountValue        = DiscountValue,
                DiscountPercentInfo  = DiscountPercentInfo,
                IsUnitPriceChanged   = IsUnitPriceChanged,
                IsCustomized         = IsUnitPriceChanged
            };
            // Recomputes the derived amounts such as TotalDue before the detail is used.
            detail.RefreshProperties();
            return detail;
        }

        /// <summary>
        /// Builds a whole detail on each read, so Total is always current but not cheap in a loop.
        /// </summary>
        public decimal Total => ToDetail().TotalDue;
    }
}
