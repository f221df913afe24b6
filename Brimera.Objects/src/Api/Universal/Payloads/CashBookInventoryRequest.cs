using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// The inventory request sent by the register : the counted amounts by payment type and the confirmed
    /// gap reasons, with one operation identifier that makes the inventory recordable once.
    /// </summary>
    [DataContract]
    public class CashBookInventoryRequest
    {
        /// <summary>Marker prefix identifying the entries of an operation on the journal's extra field.</summary>
        public const string OperationMarkPrefix = "BO:";

        /// <summary>
        /// Trimmed and prefixed to build the journal marker, so it must be non-blank, contain no
        /// ':' and stay within 64 characters (see GetRefusal).
        /// </summary>
        [DataMember]
        public string OperationId { get; set; }

        /// <summary>
        /// One entry per payment type; a type repeated under the same ordinal spelling is refused.
        /// </summary>
        [DataMember]
        public List<CashBookInventoryEntry> Entries { get; set; }

        /// <summary>
        /// Prefix that identifies an operation on the entries' extra field of the journal : it is stable in
        /// the content, so that the refresh and the purge can count the entries of one same operation.
        /// </summary>
        public string OperationKey => OperationMarkPrefix + (OperationId ?? string.Empty).Trim() + ":";

        /// <summary>
        /// Marker of a type's journal entry : the operation key followed by the short signature of its content,
        /// so that the same operation submitted again with amended amounts re-records rather than appearing done.
        /// </summary>
        public string OperationMark => OperationKey + ContentSignature();

        /// <summary>
        /// Short signature of what is recorded for a type : its code, counted amounts and reason. It
        /// distinguishes a resubmission of the same operation with corrected amounts from the same request
        /// simply repeated.
        /// </summary>
        public string ContentSignature()
        {
            // One line per entry, in list order, as "type|counted|vault|reason". Amounts use two
            // decimals and the invariant culture, so the signature does not change with the
            // server's locale: 12.5 always gives "12.50". An absent vault count gives an empty
            // field, which differs from "0.00". Reordering the entries changes the signature.
            var basis = string.Join("\n", (Entries ?? new List<CashBookInventoryEntry>()).Select(it =>
                (it.Type ?? string.Empty) + "|"
                + it.Counted.ToString("0.00", CultureInfo.InvariantCulture) + "|"
                + (it.VaultCounted.HasValue
                    ? it.VaultCounted.Value.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty) + "|"
                + (it.Reason ?? string.Empty).Trim()));

            // Only the first 4 bytes of the hash are kept. They become 8 hex characters with the
            // dashes removed. This keeps the marker short, at the cost of rare collisions between
            // different contents.
            using (var sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(basis)), 0, 4).Replace("-", string.Empty);
            }
        }

        /// <summary>Reason of a refusal this request makes on its own, or null when nothing to refuse.</summary>
        public string GetRefusal()
        {
            // The checks run in this order, and the first failing one gives the message returned.
            if (string.IsNullOrWhiteSpace(OperationId)) return "OPÉRATION SANS IDENTIFIANT";
            // ':' closes the operation key, so an identifier holding one could make one
            // operation's key a prefix of another's.
            if (OperationId.Contains(":") || OperationId.Length > 64) return "IDENTIFIANT D'OPÉRATION INVALIDE";
            if (Entries == null || Entries.Count == 0) return "AUCUN MODE COMPTÉ";
            // Checked before grouping, because grouping reads Type and would fail on a null entry.
            if (Entries.Any(it => it == null || string.IsNullOrWhiteSpace(it.Type))) return "LE MODE EST OBLIGATOIRE";
            // Ordinal comparison: "ESP" and "esp" count as two different types.
            if (Entries.GroupBy(it => it.Type, StringComparer.Ordinal).Any(group => group.Count() > 1)) return "UN MODE NE SE COMPTE QU'UNE FOIS";
            // Zero is accepted. Only negative counted or vault amounts are refused.
            if (Entries.Any(it => it.Counted < 0 || it.VaultCounted.HasValue && it.VaultCounted.Value < 0)) return "UN MONTANT COMPTÉ NE PEUT PAS ÊTRE NÉGATIF";

            return null;
        }
    }
}
