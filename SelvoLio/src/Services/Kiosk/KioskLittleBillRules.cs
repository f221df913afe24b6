using Brimera.Objects;
using Brimera.Objects.Custom.LittleBill;
using Brimera.Objects.Kiosk;
using SelvoLio.Models;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using SelvoLio.Views.Kiosk;

namespace SelvoLio.Services.Kiosk
{
    public static class KioskLittleBillRules
    {
        private const int MaxAdditionalInfoLength = 100;

        public static bool IsOfferAlreadyApplied(OpSalesOrder? opSalesOrder, string offerId)
        {
            if (opSalesOrder == null) return false;
            // This must equal the Adjective1 written in AddLittleBillDiscountAsync.
            string marker = "lbId:" + offerId;
            return opSalesOrder.GetLinearSalesOrderDetails().Any(sod =>
                sod.SalesOrderDetailAdjectives?.Any(soa => soa?.Name == marker) == true);
        }

        public static string GetOfferProductPickerTitle() => KioskTranslation.Get("OfferProductPickerTitle");

        public static async Task ApplyLittleBillOfferAsync(
            Offer offer,
            ViewModelService? viewModelService,
            KioskContext? kioskContext,
            KioskAppearanceConfig kioskAppearanceConfig,
            Func<Task> onOrderChangedAsync,
            Func<List<Product>, Task<Product?>> pickProductAsync)
        {
            if (kioskContext?.OpSalesOrder == null) return;

            // Offer → apply exactly one time; a repeat tap for the same Offer is ignored.
            if (IsOfferAlreadyApplied(kioskContext.OpSalesOrder, offer.Id)) return;

            // Mark the offer as applied so it is re-evaluated against later cart mutations.
            kioskContext.AppliedOffers[offer.Id] = offer;

            // Offer product ids are strings. A null LoyaltyProducts list gives an empty set, which
            // makes a PERCENTAGE offer apply to the whole order.
            var eligibleIds = (offer.LoyaltyProducts ?? Enumerable.Empty<LoyaltyProduct>())
                .Select(lp => lp.Id).ToHashSet();

            // PERCENTAGE: percent discount over the whole order total (kept up to date by
            // RecalculateWholeOrderPercentageDiscountsAsync); when the rule targets specific
            // products, the customer must first pick which cart product receives the offer.
            if (offer.Type == "PERCENTAGE" && offer.Value.HasValue)
            {
                if (eligibleIds.Count > 0)
                {
                    await SuggestAndApplyLittleBillProductAsync(offer, eligibleIds, viewModelService, kioskContext, kioskAppearanceConfig, onOrderChangedAsync, pickProductAsync);
                }
                else
                {
                    // TotalDue already includes earlier discount rows at this point.
                    // RecalculateWholeOrderPercentageDiscountsAsync later recomputes the amount
                    // from the base without them.
                    decimal discountAmount = -kioskContext.OpSalesOrder!.SalesOrder.TotalDue * ((decimal)offer.Value.Value / 100M);
                    await AddLittleBillDiscountAsync(discountAmount, offer.Id, null, null, offer.RedeemPointAmount, viewModelService!, kioskContext, onOrderChangedAsync, wholeOrderPercentage: offer.Value.Value);
                }
                return;
            }

            // FLAT: fixed amount off the whole order, independent of any product.
            if (offer.Type == "FLAT" && offer.Value.HasValue)
            {
                decimal discountAmount = -(decimal)offer.Value.Value;
                await AddLittleBillDiscountAsync(discountAmount, offer.Id, null, null, offer.RedeemPointAmount, viewModelService!, kioskContext, onOrderChangedAsync);
                return;
            }

            // PRODUCT: a product-specific discount, tied to whichever cart product the customer picks.
            if (offer.Type == "PRODUCT")
            {
                await SuggestAndApplyLittleBillProductAsync(offer, eligibleIds, viewModelService, kioskContext, kioskAppearanceConfig, onOrderChangedAsync, pickProductAsync);
            }
        }

        private static async Task SuggestAndApplyLittleBillProductAsync(
            Offer offer,
            HashSet<string> eligibleIds,
            ViewModelService? viewModelService,
            KioskContext? kioskContext,
            KioskAppearanceConfig kioskAppearanceConfig,
            Func<Task> onOrderChangedAsync,
            Func<List<Product>, Task<Product?>> pickProductAsync)
        {
            // Ids that are not GUIDs, and ids for which no product is found, are dropped.
            var eligibleProducts = eligibleIds
                .Select(id => Guid.TryParse(id, out var guid) ? viewModelService!.ProductService.GetProduct(guid) : null)
                .Where(p => p != null)
                .Select(p => p!)
                .ToList();

            if (eligibleProducts.Count == 0)
            {
                await viewModelService!.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Warning,
                    KioskTranslation.Get("ErrorTitle"),
                    KioskTranslation.Get("NoProductAvailableForOffer"),
                    string.Empty,
                    "OK",
                    null,
                    kioskAppearanceConfig.General.Palette,
                    0,
                    true);
                return;
            }

            var addedProduct = await pickProductAsync(eligibleProducts);
            // Nothing is added when the picker returns no product.
            if (addedProduct == null) return;

            // The newest cart line of the picked product is taken as the one to discount. If none
            // is found, concernedProductId becomes null and the discount is added without a
            // productId adjective, the same way as a whole-order discount.
            var latestDetail = kioskContext!.OpSalesOrder!.SalesOrderDetails.Values
                .Where(d => d.ProductId == addedProduct.ProductId)
                .OrderByDescending(d => d.CreateDate)
                .FirstOrDefault();

            // When no cart line matches, the product's standard sell price is used.
            decimal unitPrice = latestDetail?.UnitPrice ?? addedProduct.StandardUnitSellPrice;
            decimal extrasUnitPrice = 0;

            if (offer.Type == "PRODUCT" && offer.LoyaltyExtras != null)
            {
                if (latestDetail?.SalesOrderDetails != null)
                {
                    var extraIds = offer.LoyaltyExtras.Select(e => e.Id).ToHashSet();
                    extrasUnitPrice = latestDetail.SalesOrderDetails.Where(child => extraIds.Contains(child.ProductId.ToString())).Sum(child => child.UnitPrice);
                }
            }

            // The discount defaults to the full unit price plus any included extras. The
            // PERCENTAGE branch below replaces it with a percentage of the unit price alone,
            // without extras.
            decimal discountAmount = -(unitPrice + extrasUnitPrice);

            if (offer.Type == "PERCENTAGE" && offer.Value.HasValue)
            {
                discountAmount = -unitPrice * ((decimal)offer.Value.Value / 100M);
            }

            // offerPercentValue is passed only for PERCENTAGE, so lbPct2 is written only for
            // product-targeted percentage offers.
            await AddLittleBillDiscountAsync(discountAmount, offer.Id, latestDetail?.SalesOrderDetailId.ToString(), addedProduct.DefaultTaxId, offer.RedeemPointAmount, viewModelService!, kioskContext, onOrderChangedAsync, wholeOrderPercentage: null, concernedProductName: addedProduct.Name, offerPercentValue: offer.Type == "PERCENTAGE" ? offer.Value : null);
        }

        private static async Task AddLittleBillDiscountAsync(
            decimal discountAmount, string offerId, string? concernedProductId, Guid? taxId,
            int redeemPointAmount, ViewModelService viewModelService, KioskContext? kioskContext,
            Func<Task> onOrderChangedAsync, double? wholeOrderPercentage = null, string? concernedProductName = null, double? offerPercentValue = null)
        {
            if (kioskContext?.OpSalesOrder == null) return;

            // Without the discount product no row can be added, and the offer stays recorded in
            // AppliedOffers.
            var discountProduct = viewModelService.ProductService.GetProduct(Product.DiscountProductId);
            if (discountProduct == null) return;

            bool isStaticDiscount = string.IsNullOrEmpty(concernedProductId);

            // The flag is cleared on the discount product before the add, so the discount goes in
            // as its own line rather than as a product attached to another line.
            discountProduct.IsAttachedProduct = false;

            var addResult = await viewModelService.SalesOrderDetailService.AddProductsToSalesOrder(new[]
            {
                new AddSalesOrderDetailInfo
                {
                    ProductId = discountProduct.ProductId,
                    Qty = 1,
                    UnitPrice = discountAmount,
                    Adjective1 = "lbId:" + offerId,
                    Adjective2 = isStaticDiscount ? null : "productId:" + concernedProductId,
                    TaxId = taxId,
                    ForceNewSalesOrderDetail = true
                }
            }, kioskContext.OpSalesOrder, null, null);

            // The discount row is found by its product id in the add result. AdditionalInfo is
            // written only if the row comes back.
            var discountDetail = addResult.SalesOrderDetails?.FirstOrDefault(d => d.ProductId == discountProduct.ProductId);
            if (discountDetail != null)
            {
                discountDetail.AdditionalInfo = BuildLittleBillAdditionalInfo(wholeOrderPercentage, redeemPointAmount, concernedProductName, offerPercentValue);
            }

            if (onOrderChangedAsync != null)
            {
                await onOrderChangedAsync();
            }
        }

        private static string BuildLittleBillAdditionalInfo(double? wholeOrderPercentage, int redeemPointAmount, string? concernedProductName = null, double? offerPercentValue = null)
        {
            var parts = new List<string>();
            // lbPts is written first, so it is never truncated.
            parts.Add($"lbPts:{redeemPointAmount}");
            // lbPct records the percentage of a whole-order percentage offer, so it later lets the
            // discount be recomputed over the order total without re-reading the Offer.
            if (wholeOrderPercentage.HasValue)
            {
                parts.Add("lbPct:" + wholeOrderPercentage.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            // lbPct2 records the percentage for product-targeted percentage offers.
            // Unlike lbPct (whole-order), lbPct2 is used to compute the discount on a specific
            // product's price rather than the total order amount.
            if (offerPercentValue.HasValue)
            {
                parts.Add("lbPct2:" + offerPercentValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            // lbName records the name of the product an offer applies to (a product-targeted discount).
            if (!string.IsNullOrWhiteSpace(concernedProductName))
            {
                // ';' separates the tokens, so it is replaced in the name. Otherwise part of the
                // name would read as a separate token.
                parts.Add("lbName:" + concernedProductName.Replace(";", " "));
            }
            // The joined text is cut at MaxAdditionalInfoLength. lbName comes last, so a long name
            // is the only token that can be cut short.
            return TruncateAdditionalInfo(string.Join(";", parts));
        }

        private static string TruncateAdditionalInfo(string value)
        {
            return value.Length <= MaxAdditionalInfoLength ? value : value.Substring(0, MaxAdditionalInfoLength);
        }

        // Returns the value following the given marker prefix within the ';'-separated
        // additionalInfo, or null when the token is absent.
        public static string? ExtractLittleBillToken(string? additionalInfo, string prefix)
        {
            if (string.IsNullOrEmpty(additionalInfo)) return null;
            // Each prefix ends with ':', so "lbPct:" does not match the "lbPct2:" token. The first
            // matching token wins, and a missing token gives null.
            return additionalInfo.Split(';').FirstOrDefault(t => t.StartsWith(prefix))?.Substring(prefix.Length);
        }

        // Sets (adds or replaces) the named Little Bill token inside the 100-char additionalInfo,
        // keeping every other token.
        private static string SetLittleBillToken(string? additionalInfo, string prefix, string value)
        {
            // Empty entries and every existing token with this prefix are dropped, and the new
            // value is appended at the end. Because of this, a token can only appear once.
            var tokens = (additionalInfo ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Where(t => !t.StartsWith(prefix)).ToList();
            tokens.Add(prefix + value.Replace(";", " "));
            return TruncateAdditionalInfo(string.Join(";", tokens));
        }

        // A PERCENTAGE whole-order offer's discount equals a percentage of the order total,
        // which itself includes the discount rows. The percentage is stored at add time (lbPct in
        // AdditionalInfo) and the discount is recomputed from the order total excluding the
        // Little Bill whole-order discount rows.
        public static async Task<bool> RecalculateWholeOrderPercentageDiscountsAsync(OpSalesOrder? opSalesOrder, ViewModelService viewModelService, List<SalesOrderDetail>? linearDetails = null)
        {
            if (opSalesOrder == null) return false;
            // Callers may pass an already flattened list so the order is not walked again.
            linearDetails ??= opSalesOrder.GetLinearSalesOrderDetails();

            var whole = linearDetails
                .Select(sod => (Sod: sod, Pct: ExtractLittleBillToken(sod.AdditionalInfo, "lbPct:")))
                .Where(x => x.Sod.ProductId == Product.DiscountProductId && x.Pct != null).ToList();
            // A false return means no row changed.
            if (whole.Count == 0) return false;

            // DiscountValue is stored negative; summing keeps the carried discounts out of the base.
            decimal discountSum = whole.Sum(x => x.Sod.DiscountValue);
            // TotalDue already includes the whole-order discount rows, and their DiscountValue is
            // negative, so subtracting the sum adds them back. For example, TotalDue 90 with one
            // -10 row gives a base of 100, and 10% of that is again -10. Without this, each pass
            // would take the percentage of an already discounted total and drift.
            decimal baseAmount = opSalesOrder.SalesOrder.TotalDue - discountSum;
            // When the base is zero or less, every whole-order percentage row is removed by
            // setting its quantity to 0, and true is returned.
            if (baseAmount <= 0)
            {
                // Nothing left to discount: remove the whole-order discount rows.
                foreach (var (sod, _) in whole)
                {
                    await viewModelService.SalesOrderDetailService.ChangeQtySalesOrderDetailAsync(opSalesOrder, sod, 0, true);
                }
                return true;
            }

            bool changed = false;
            foreach (var (sod, pct) in whole)
            {
                // A row whose percentage token does not parse is left as it is.
                if (!decimal.TryParse(pct, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal pctValue)) continue;
                // The result is rounded to cents, away from zero. For example, 15% of 33.35 is
                // -5.0025, which is stored as -5.00. Rows are only touched when the rounded value
                // differs, so a second pass with an unchanged cart reports no change.
                decimal expected = Math.Round(-baseAmount * (pctValue / 100M), 2, MidpointRounding.AwayFromZero);
                if (sod.DiscountValue != expected)
                {
                    sod.DiscountValue = expected;
                    viewModelService.SalesOrderDetailService.RefreshPropertiesOffline(sod);
                    changed = true;
                }
            }

            // The order totals are refreshed once, after all the rows have been updated.
            if (changed) viewModelService.SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
            return changed;
        }

        // A PRODUCT/PERCENTAGE offer tied to a specific cart product keeps its discount equal to the
        // chosen product's price, so the discount follows that product instead of being a fixed amount:
        // when its chosen product is cancelled it is removed, and when the customer adds another eligible
        // product of the same offer it is re-pointed to the cheaper (priority "Lower") or dearer
        // (otherwise) eligible product. PERCENTAGE offers recompute as a percent of that product's
        // price. The chosen product is tracked on the discount row via the productId: adjective.
        public static async Task<bool> RecalculateProductOfferDiscountsAsync(OpSalesOrder? opSalesOrder, ViewModelService viewModelService, KioskContext? kioskContext, List<SalesOrderDetail>? linearDetails = null)
        {
            // Without applied offers in this session, no discount row can be matched to an Offer.
            if (opSalesOrder == null || kioskContext == null || kioskContext.AppliedOffers.Count == 0) return false;
            linearDetails ??= opSalesOrder.GetLinearSalesOrderDetails();

            var productOfferDiscounts = linearDetails
                .Where(sod => sod.ProductId == Product.DiscountProductId)
                .Select(sod => (Sod: sod, OfferId: sod.SalesOrderDetailAdjectives?.FirstOrDefault(a => a?.Name?.StartsWith("lbId:") == true)?.Name?.Substring("lbId:".Length)))
                .Where(x => !string.IsNullOrEmpty(x.OfferId) && kioskContext.AppliedOffers.ContainsKey(x.OfferId!))
                .Select(x => (x.Sod, Offer: kioskContext.AppliedOffers[x.OfferId!]))
                .Where(x => !string.IsNullOrWhiteSpace(x.Offer.ProductPriority) && x.Offer.LoyaltyProducts != null && x.Offer.LoyaltyProducts.Any())
                .ToList();
            if (productOfferDiscounts.Count == 0) return false;

            // Only top-level lines are candidates. Child lines, such as extras, and the discount
            // rows themselves are excluded.
            var cartProducts = linearDetails
                .Where(sod => sod.ProductId != Product.DiscountProductId && sod.ParentSalesOrderDetailId == null)
                .ToList();

            bool changed = false;
            foreach (var (sod, offer) in productOfferDiscounts)
            {
                var eligibleIds = offer.LoyaltyProducts!.Select(lp => lp.Id).ToHashSet();
                var eligibleInCart = cartProducts.Where(p => eligibleIds.Contains(p.ProductId.ToString())).ToList();

                // Cancelling the chosen product removes the Little Bill discount: the discount row
                // is deleted (ChangeQty 0).
                if (eligibleInCart.Count == 0)
                {
                    await viewModelService.SalesOrderDetailService.ChangeQtySalesOrderDetailAsync(opSalesOrder, sod, 0, true);
                    changed = true;
                    continue;
                }

                // Any ProductPriority other than "Lower", ignoring case, picks the dearest
                // product. On equal prices, the line that comes first in the cart wins.
                var targetProduct = string.Equals(offer.ProductPriority, "Lower", StringComparison.OrdinalIgnoreCase)
                    ? eligibleInCart.OrderBy(p => p.UnitPrice).First()
                    : eligibleInCart.OrderByDescending(p => p.UnitPrice).First();

                var adj = sod.SalesOrderDetailAdjectives?.FirstOrDefault(a => a?.Name?.StartsWith("productId:") == true);
                // When the target is already the chosen line, the row is skipped and its amount is
                // not recomputed.
                if (adj?.Name?.Substring("productId:".Length) == targetProduct.SalesOrderDetailId.ToString())
                {
                    continue;
                }

                // A row without a productId adjective is not re-pointed, but its amount is still
                // recomputed below.
                if (adj != null) adj.Name = $"productId:{targetProduct.SalesOrderDetailId}";

                decimal extrasUnitPrice = 0;
                if (offer.Type == "PRODUCT" && offer.LoyaltyExtras != null && targetProduct.SalesOrderDetails != null)
                {
                    var extraIds = offer.LoyaltyExtras.Select(e => e.Id).ToHashSet();
                    extrasUnitPrice = targetProduct.SalesOrderDetails.Where(child => extraIds.Contains(child.ProductId.ToString())).Sum(child => child.UnitPrice);
                }

                // Compute discount: use percentage if defined, otherwise use full product price
                decimal discountAmount;
                var percentToken = ExtractLittleBillToken(sod.AdditionalInfo, "lbPct2:");
                if (!string.IsNullOrEmpty(percentToken) && decimal.TryParse(percentToken, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal pct))
                {
                    // The percentage applies to the product's unit price only, and extras are not
                    // counted.
                    discountAmount = -targetProduct.UnitPrice * (pct / 100M);
                }
                else
                {
                    discountAmount = -(targetProduct.UnitPrice + extrasUnitPrice);
                }

                sod.DiscountValue = discountAmount;

                // Record the product name on the row so it is never lost when the concerned product is
                // removed or re-pointed later — the Little Bill row outlives its parent product.
                sod.AdditionalInfo = SetLittleBillToken(sod.AdditionalInfo, "lbName:", targetProduct.Name ?? string.Empty);

                viewModelService.SalesOrderDetailService.RefreshPropertiesOffline(sod);
                changed = true;
            }

            if (changed) viewModelService.SalesOrderService.RefreshPropertiesOffline(opSalesOrder);
            return changed;
        }

        public static HashSet<string>? GetIncludedExtraProductIds(OpSalesOrder? opSalesOrder, KioskContext? kioskContext, Guid salesOrderDetailId)
        {
            if (opSalesOrder == null || kioskContext == null || kioskContext.AppliedOffers.Count == 0) return null;
            // The concerned product (product: Offer) is the parent order detail a Little Bill discount row is attached to.
            string targetToken = $"productId:{salesOrderDetailId}";
            // Only the first discount row pointing at this line is used.
            var discountDetail = opSalesOrder.GetLinearSalesOrderDetails().FirstOrDefault(sod =>
                sod.ProductId == Product.DiscountProductId &&
                sod.SalesOrderDetailAdjectives?.Any(a => a?.Name == targetToken) == true);
            var offerId = discountDetail?.SalesOrderDetailAdjectives?.FirstOrDefault(a => a?.Name?.StartsWith("lbId:") == true)?.Name?.Substring("lbId:".Length);
            if (string.IsNullOrEmpty(offerId) || !kioskContext.AppliedOffers.TryGetValue(offerId, out var offer)) return null;
            // Included extras exist only for PRODUCT offers. For any other offer type the result
            // is null.
            if (offer.Type != "PRODUCT" || offer.LoyaltyExtras == null) return null;
            return offer.LoyaltyExtras.Select(e => e.Id).ToHashSet();
        }

        // lbPts is the per-discount-row points consumed at add time (see BuildLittleBillAdditionalInfo).
        // Summing across every Little Bill discount row recomputes the session total, and stays in sync
        // with applied and auto-recalculated offers alike.
        public static void RecalculateLittleBillPointsSpent(OpSalesOrder? opSalesOrder, KioskContext? kioskContext, List<SalesOrderDetail>? linearDetails = null)
        {
            if (opSalesOrder == null || kioskContext == null) return;
            int sum = 0;
            // The total is rebuilt from scratch on each call, so rows that have been removed no
            // longer count.
            foreach (var sod in linearDetails ?? opSalesOrder.GetLinearSalesOrderDetails())
            {
                if (sod.ProductId != Product.DiscountProductId) continue;
                var offerToken = sod.SalesOrderDetailAdjectives?.FirstOrDefault(a => a?.Name?.StartsWith("lbId:") == true);
                if (offerToken == null) continue;
                var ptsToken = ExtractLittleBillToken(sod.AdditionalInfo, "lbPts:");
                // A missing or unparseable lbPts token adds nothing to the total.
                if (ptsToken != null && int.TryParse(ptsToken, out int pts)) sum += pts;
            }
            // The stored value is replaced, not added to.
            kioskContext.LittleBillPointsSpent = sum;
        }
    }
}
