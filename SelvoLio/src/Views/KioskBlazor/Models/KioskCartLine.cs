/*
 * Turns a sales order detail into a cart line that is ready to display. Build resolves the
 * translated name, the quantity and total texts, a comma list of visible adjectives and a summary
 * of modifiers, then derives the two editing flags from the detail's children. BuildTranslatedName
 * and BuildAdjectiveComments are reused for the line itself, its children and its grandchildren
 * inside BuildModifiersSummary, so discount entries and technical adjective markers read the same
 * at every level. NullIfEmpty turns empty texts into null, so each optional field is either null
 * or non-empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using SelvoLio.Services.Kiosk;
using SelvoLio.Views.Kiosk;

using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services;

namespace SelvoLio.Views.KioskBlazor.Models
{
    /// <summary>
    /// Ligne du panier tactile : détail de commande + libellés d'affichage déjà résolus.
    /// </summary>
    public sealed class KioskCartLine
    {
        /// <summary>
        /// This is the source of Id and is kept exactly as Build received it.
        /// </summary>
        public required SalesOrderDetail SalesOrderDetail { get; init; }

        public required string Name { get; init; }

        /// <summary>
        /// Build formats this with "0.##" in the current culture, so 2 shows as "2" and 1.5 as
        /// "1.5", or "1,5" in cultures that use a comma.
        /// </summary>
        public required string QtyText { get; init; }

        public required string TotalText { get; init; }

        /// <summary>
        /// Null when no adjective is left after the technical prefixes are filtered out.
        /// </summary>
        public string? Adjectives { get; init; }

        /// <summary>
        /// Null when the detail has no children; otherwise the children are joined by " - ".
        /// </summary>
        public string? ModifiersSummary { get; init; }

        /// <summary>
        /// Indique qu'au moins un enfant n'est pas un élément offert (ouvre l'écran d'édition des détails).
        /// </summary>
        public bool HasEditableModifiers { get; init; }

        /// <summary>
        /// Vrai pour un article simple : seul alors les boutons « - » / « + » sont affichés ;
        /// un produit avec modificateurs s'édite dans l'écran de détail via « i ».
        /// </summary>
        public bool IsQuantityAdjustable { get; init; }

        /// <summary>
        /// Image du produit (miniature) ; vide pour le discount.
        /// </summary>
        public string? ImageUrl { get; init; }

        public Guid Id => SalesOrderDetail.SalesOrderDetailId;

        /// <summary>
        /// includedExtraProductIds holds product ids as strings, and children whose id is in it get
        /// no "(+price)" suffix in the summary. imageUrl is dropped for discount lines.
        /// </summary>
        public static KioskCartLine Build(SalesOrderDetail detail, ISet<string> includedExtraProductIds, string? imageUrl = null, bool hasAdjectiveCategories = false)
        {
            // isDiscount drives both the null image and the quantity flag below.
            bool isDiscount = detail.ProductId == Product.DiscountProductId;

            // A null child array becomes an empty one, so the Any calls and BuildModifiersSummary
            // need no null checks.
            var children = detail.SalesOrderDetails ?? Array.Empty<SalesOrderDetail>();

            // Computed once and reused both for Adjectives and for the editability test.
            string? adjectiveComments = NullIfEmpty(BuildAdjectiveComments(detail));

            // && binds tighter than ||, so a line is editable if any child is not a discount, or
            // if it has visible adjectives, hasAdjectiveCategories is true and no child is a
            // discount. With no children, the adjective "Spicy" and hasAdjectiveCategories true,
            // the result is true; with only a discount child it is false. IsQuantityAdjustable is
            // false for a discount line and for any line that carries a discount child.
            return new KioskCartLine
            {
                SalesOrderDetail = detail,
                ImageUrl = isDiscount ? null : imageUrl,
                Name = BuildTranslatedName(detail),
                QtyText = detail.Qty.ToString("0.##", CultureInfo.CurrentCulture),
                TotalText = SystemConfig.FormatAmount(detail.TotalDue),
                Adjectives = adjectiveComments,
                ModifiersSummary = NullIfEmpty(BuildModifiersSummary(children, includedExtraProductIds)),
                HasEditableModifiers = children.Any(child => child.ProductId != Product.DiscountProductId)
                    || adjectiveComments != null && hasAdjectiveCategories && !children.Any(child => child.ProductId == Product.DiscountProductId),
                IsQuantityAdjustable = !isDiscount && !children.Any(child => child.ProductId == Product.DiscountProductId)
            };
        }

        private static string BuildTranslatedName(SalesOrderDetail detail)
        {
            // Discount lines take their label from translation keys, not from detail.Name.
            if (detail.ProductId == Product.DiscountProductId)
            {
                // An adjective with the productId: prefix marks an offered item; == true turns the
                // nullable results of the ?. chain into false.
                if (detail.SalesOrderDetailAdjectives?.Any(a => a?.Name?.StartsWith("productId:") == true) == true)
                {
                    string base_item = KioskTranslation.Get("OfferedProductLabel");
                    // A non-empty lbName: token from AdditionalInfo is translated and appended in
                    // brackets after the OfferedProductLabel text; an empty token leaves the bare
                    // label.
                    string lbNameForOffered = KioskLittleBillRules.ExtractLittleBillToken(detail.AdditionalInfo, "lbName:");

                    return !string.IsNullOrEmpty(lbNameForOffered) ? $"{base_item} ({ProductTranslationService.GetTranslatedName(lbNameForOffered, lbNameForOffered)})" : base_item;
                }

                string base_discount = KioskTranslation.Get("DiscountLabel");

                // A parsable lbPct: token wins over DiscountValue: "12.5" gives the DiscountLabel
                // text followed by " 12.5%". The invariant culture keeps the dot both when parsing
                // and in the output.
                if (decimal.TryParse(KioskLittleBillRules.ExtractLittleBillToken(detail.AdditionalInfo, "lbPct:"), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal pct))
                {
                    return $"{base_discount} {pct.ToString("0.##", CultureInfo.InvariantCulture)}%";
                }

                // Otherwise a non-zero DiscountValue is shown as an absolute amount, so -2.5 and
                // 2.5 both render as FormatAmount(2.5); zero leaves the bare label.
                return detail.DiscountValue != 0 ? $"{base_discount} {SystemConfig.FormatAmount(Math.Abs(detail.DiscountValue))}" : base_discount;
            }

            string name = detail.Name ?? string.Empty;

            // An empty name stays empty instead of going through translation.
            return name.Length > 0 ? ProductTranslationService.GetTranslatedName(name, name) : string.Empty;
        }

        private static string BuildAdjectiveComments(SalesOrderDetail detail)
        {
            // This pattern rejects both a null array and an empty one.
            if (detail.SalesOrderDetailAdjectives is not { Length: > 0 } adjectives)
            {
                return string.Empty;
            }

            // Les préfixes lbId:/productId:/lbPts:/lbPct: sont des marqueurs techniques du flux Little Bill : ils restent dans le détail mais ne sont pas montrés au kiosque.
            return string.Join(", ", adjectives.Where(a => a?.Name != null && !a.Name.StartsWith("lbId:") && !a.Name.StartsWith("productId:") && !a.Name.StartsWith("lbPts:") && !a.Name.StartsWith("lbPct:")).OrderBy(a => a.Index).Select(a => AdjectiveTranslationService.GetTranslatedNameByOriginalName(a.Name)));
        }

        private static string BuildModifiersSummary(SalesOrderDetail[] children, ISet<string> includedExtraProductIds)
        {
            if (children.Length == 0)
            {
                return string.Empty;
            }

            return string.Join(" - ", children.Select(child =>
            {
                // Ids are compared as Guid strings. A null set makes no child count as included,
                // so every child with a price string gets its suffix.
                bool isIncludedInSet = includedExtraProductIds?.Contains(child.ProductId.ToString()) == true;

                string name = BuildTranslatedName(child);

                // The suffix is the price string plus SystemConfig.CurrencySign, bracketed after a
                // plus sign.
                if (!isIncludedInSet && !string.IsNullOrEmpty(child.UniPriceString))
                {
                    name += " (+" + child.UniPriceString + SystemConfig.CurrencySign + ")";
                }

                // The quantity suffix is added only when Qty differs from 1, for example " x2".
                if (child.Qty != 1)
                {
                    name += $" x{child.Qty}";
                }

                string adjectives = BuildAdjectiveComments(child);

                if (adjectives.Length > 0)
                {
                    name += " (" + adjectives + ")";
                }

                // Petits-enfants (effets des options).
                var subDetails = child.SalesOrderDetails ?? Array.Empty<SalesOrderDetail>();

                // Grandchildren get their names, quantities and adjectives but never a price
                // suffix, and their own children are not listed.
                if (subDetails.Length > 0)
                {
                    var subLines = subDetails.Select(sub =>
                    {
                        string subName = BuildTranslatedName(sub);

                        if (sub.Qty != 1)
                        {
                            subName += $" x{sub.Qty}";
                        }

                        string subAdjectives = BuildAdjectiveComments(sub);

                        return subAdjectives.Length > 0 ? subName + " (" + subAdjectives + ")" : subName;
                    });

                    // For example, a non-included child Burger with UniPriceString "2.00", Qty 1
                    // and no adjectives, with grandchildren Cheese and Bacon x2, gives "Burger
                    // (+2.00" plus the currency sign, then ") : Cheese, Bacon x2".
                    name += " : " + string.Join(", ", subLines);
                }

                return name;
            }));
        }

        /// <summary>
        /// Every builder above returns a non-null string, so only the empty case needs turning into
        /// null.
        /// </summary>
        private static string? NullIfEmpty(string value) => value.Length > 0 ? value : null;
    }
}
