using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects {

    /// <summary>
    /// Règle commune de la remise fidélité : elle n'est appliquée qu'aux articles remisables.
    /// La répartition est PONDÉRÉE par la valeur remisable ; tout ce qui ne peut pas être déduit
    /// part en perte (chaque article est remisé au plus de sa valeur).
    /// </summary>
    public static class RewardReduction {

        /// <summary>
        /// Message du refus global quand le ticket n'a aucun article remisable.
        /// </summary>
        public const string NoReducibleLineMessage = "AUCUN ARTICLE REMISABLE SUR LE TICKET" + "\n" +
                                                     "NO ITEM ON THE TICKET CAN BE DISCOUNTED";

        /// <summary>
        /// Message quand le montant demandé dépasse le ticket : la part excédentaire est perdue.
        /// </summary>
        public const string LostAmountMessage = "LA REDUCTION DEPASSE LE TICKET : {0} NE SERA PAS DEDUIT" + "\n" +
                                                "THE REDUCTION EXCEEDS THE TICKET: {0} WILL NOT BE DEDUCTED";

        /// <summary>
        /// Valeur NÉGATIVE portée par les lignes de remise.
        /// </summary>
        public static decimal Negative(decimal value) {
            // Always returns zero or a negative value whatever the sign of the input, so callers
            // can pass an amount in either sign. Example: 4.50 and -4.50 both give -4.50.
            return -Math.Abs(value);
        }

        /// <summary>
        /// Same rule as the decimal overload, for double values.
        /// </summary>
        public static double Negative(double value) {
            return -Math.Abs(value);
        }

        /// <summary>
        /// Part non remisée d'un article : SubTotal + DiscountValue.
        /// </summary>
        public static decimal Room(SalesOrderDetail line) {
            // DiscountValue is added rather than subtracted, so discounts already on the line are
            // expected as negative values. Example: SubTotal 10.00 with DiscountValue -3.00 leaves
            // 7.00 that can still be discounted.
            return line.SubTotal + line.DiscountValue;
        }

        /// <summary>
        /// Éligibilité d'une ligne du ticket : non annulée, non offerte, sans ligne parente, à prix non nul
        /// et dont la part non remisée est positive.
        /// </summary>
        public static bool IsReducibleLine(SalesOrderDetail line) {
            // A line must pass every test, and Room must be strictly positive. A fully discounted
            // line, with a Room of 0, is excluded like a free or cancelled one.
            return !line.IsCancelled
                && !line.IsFree
                && !line.ParentSalesOrderDetailId.HasValue
                && line.UnitPrice != 0
                && Room(line) > 0;
        }

        /// <summary>
        /// Répartit le montant du coupon entre les lignes remisables au prorata de leur part non remisée,
        /// sans jamais dépasser celle-ci. La part non absorbable est portée par <see cref="RewardReductionResult.Lost"/> ;
        /// sans article éligible, <c>Shares.Count == 0</c>.
        /// </summary>
        public static RewardReductionResult Split(IEnumerable<RewardReductionLine> lines, decimal amount) {
            var result = new RewardReductionResult();
            // The sign of the requested amount is ignored, and the amount is rounded to cents
            // before any split. Example: -12.345 becomes a target of 12.35.
            var target = Math.Round(Math.Abs(amount), 2, MidpointRounding.AwayFromZero);
            // A null sequence is treated as empty. Lines with a Room of zero or less never receive
            // a share and do not count toward the total.
            var eligible = (lines ?? Enumerable.Empty<RewardReductionLine>()).Where(l => l.Room > 0).ToList();
            var total = eligible.Sum(l => l.Room);
            // A zero target returns no shares and a Lost of 0, even when no line is eligible.
            if (target == 0) return result;
            // The target covers every eligible line, so each line is discounted by its full Room
            // and the excess becomes Lost. With no eligible line the total is 0, so Shares stays
            // empty and Lost equals the whole target.
            if (target >= total) {
                foreach (var line in eligible)
                    result.Shares.Add(new RewardReductionShare { SalesOrderDetailId = line.SalesOrderDetailId, Discount = -line.Room });
                result.Lost = target - total;
                return result;
            }
            // Each share is proportional to the line's Room and rounded to cents. Example: a
            // target of 10.00 over Rooms 6, 4 and 2 (total 12) gives 5.00, 3.33 and 1.67.
            var shares = eligible.Select(l => Math.Round(target * l.Room / total, 2, MidpointRounding.AwayFromZero)).ToList();
            // Per-line rounding can leave a remainder of a few cents in either direction. Example:
            // 1.00 over three Rooms of 1 gives 0.33 each and a remainder of +0.01.
            var remainder = target - shares.Sum();
            // The remainder goes first to the largest Room, with ties broken by original position,
            // so the result is deterministic for a given input order.
            foreach (var i in Enumerable.Range(0, eligible.Count).OrderByDescending(i => eligible[i].Room).ThenBy(i => i)) {
                if (remainder == 0) break;
                // A positive remainder is capped at what the line can still absorb, so no share
                // ever exceeds its Room. A negative remainder is capped at the share itself, so no
                // share drops below zero.
                var adjust = remainder > 0 ? Math.Min(remainder, eligible[i].Room - shares[i]) : -Math.Min(-remainder, shares[i]);
                shares[i] += adjust;
                remainder -= adjust;
            }
            for (var i = 0; i < eligible.Count; i++)
                if (shares[i] != 0) result.Shares.Add(new RewardReductionShare { SalesOrderDetailId = eligible[i].SalesOrderDetailId, Discount = -shares[i] });
            // Any cents the adjustment loop could not place are reported as Lost instead of being
            // dropped.
            result.Lost = remainder;
            return result;
        }

        /// <summary>
        /// The "N" format writes the id as 32 hex digits with no separators, so neither ':' nor ';'
        /// can appear inside a field. Invariant culture keeps '.' as the decimal point on every
        /// machine, which ParseShares relies on.
        /// </summary>
        public static string FormatShares(IEnumerable<RewardReductionShare> shares) {
            return string.Join(";", shares.Select(s => s.SalesOrderDetailId.ToString("N") + ":" + s.Discount.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The reverse of FormatShares. A null or empty text gives an empty list.
        /// </summary>
        public static List<RewardReductionShare> ParseShares(string text) {
            var shares = new List<RewardReductionShare>();
            if (string.IsNullOrEmpty(text)) return shares;
            foreach (var part in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
                var fields = part.Split(':');
                Guid id;
                decimal discount;
                // An entry without exactly two fields, with an id not in "N" form, or with an
                // unparsable amount is skipped without error. The valid entries keep their order.
                if (fields.Length == 2 && Guid.TryParseExact(fields[0], "N", out id) && decimal.TryParse(fields[1], System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out discount))
                    shares.Add(new RewardReductionShare { SalesOrderDetailId = id, Discount = discount });
            }
            return shares;
        }
    }
}
