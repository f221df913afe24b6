/*
 * Matches preview accounting lines against the journals and ledger accounts read from the file:
 * journals by trimmed code ignoring case, accounts by trimmed number and then by VAT rate. Each
 * line either becomes a matched line carrying both ids or is recorded as missing, which marks its
 * piece as blocked. Missing items are merged by kind, key, rate and reason, and each keeps line
 * and piece counts plus up to three example pieces. The result is sorted so the same input gives
 * the same report.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.Objects.Accounting.Pennylane
{
    public static class PennylaneMatcher
    {
        private const int MaxPiecesShown = 3;

        /// <summary>
        /// Reconnaît chaque ligne de la pièce dans le dossier Pennylane.
        /// Rien n'est inventé : un journal ou un compte inconnu est signalé, jamais créé,
        /// et sa pièce est comptée comme bloquée.
        /// </summary>
        public static PennylaneMatchResult Match(
            IEnumerable<AccountingPreviewEntry> entries,
            IEnumerable<PennylaneJournal> journals,
            IEnumerable<PennylaneLedgerAccount> accounts)
        {
            // Codes compare ignoring case, so "ac" finds "AC"; when two journals share a code, the
            // first one seen is kept.
            var journalsByCode = new Dictionary<string, PennylaneJournal>(StringComparer.OrdinalIgnoreCase);
            foreach (var journal in journals ?? Enumerable.Empty<PennylaneJournal>())
                if (!string.IsNullOrWhiteSpace(journal.Code) && !journalsByCode.ContainsKey(journal.Code.Trim()))
                    journalsByCode[journal.Code.Trim()] = journal;

            // Numbers compare exactly after trimming; each group is sorted by Id, so Choose's
            // FirstOrDefault picks the lowest id among equal candidates.
            var accountsByNumber = (accounts ?? Enumerable.Empty<PennylaneLedgerAccount>())
                .Where(a => !string.IsNullOrWhiteSpace(a.Number))
                .GroupBy(a => a.Number!.Trim(), StringComparer.Ordinal)
                .ToDictionary(g => g.Key, g => g.OrderBy(a => a.Id).ToList(), StringComparer.Ordinal);

            var result = new PennylaneMatchResult();
            // Both dictionaries are keyed by the id Note builds, so a missing item and its piece
            // set always share a key.
            var missing = new Dictionary<string, PennylaneMissing>();
            var missingPieces = new Dictionary<string, HashSet<string>>();
            var pieces = new HashSet<string>();
            var blockedPieces = new HashSet<string>();

            foreach (var entry in entries ?? Enumerable.Empty<AccountingPreviewEntry>())
            {
                string piece = PieceKey(entry);
                // Taux is a fraction: 0.2 becomes 20 and 0.055 becomes 5.5, the same scale
                // PennylaneVatRates.Percent returns.
                decimal? rate = entry.Taux.HasValue ? entry.Taux.Value * 100M : null;
                string journalCode = (entry.Journal ?? string.Empty).Trim();
                string accountNumber = (entry.Compte ?? string.Empty).Trim();
                bool generic = false;
                PennylaneLedgerAccount? account = null;
                string? reason = null;

                result.LineCount++;
                pieces.Add(piece);

                // Blank journal codes were never indexed, so an empty code always fails here and
                // is noted with an empty key.
                bool journalOk = journalsByCode.TryGetValue(journalCode, out var journal);
                if (!journalOk)
                    Note(missing, missingPieces, PennylaneMissing.Journal, journalCode, null, "absent du dossier", entry);

                // Journal and account are both checked before skipping, so one line can produce
                // both a journal note and an account note.
                if (accountNumber.Length == 0)
                    reason = "numéro de compte vide";
                else if (!accountsByNumber.TryGetValue(accountNumber, out var candidates))
                    reason = "absent du dossier";
                else
                    account = Choose(candidates, rate, out generic, out reason);

                if (account == null)
                    Note(missing, missingPieces, PennylaneMissing.Account, accountNumber, rate, reason, entry);

                // A blocked piece's other, matching lines still go into Lines; BlockedPieceCount
                // is what reports the piece as incomplete.
                if (!journalOk || account == null)
                {
                    blockedPieces.Add(piece);
                    continue;
                }
                if (generic)
                    result.GenericRateLines++;
                result.Lines.Add(new PennylaneMatchedLine
                {
                    Entry = entry,
                    JournalId = journal!.Id,
                    LedgerAccountId = account.Id,
                    GenericRate = generic,
                });
            }

            foreach (var note in missing)
            {
                note.Value.PieceCount = missingPieces[note.Key].Count;
                note.Value.Pieces = missingPieces[note.Key].OrderBy(p => p, StringComparer.Ordinal).Take(MaxPiecesShown).ToList();
                result.Missing.Add(note.Value);
            }
            // Ordinal order puts "COMPTE" before "JOURNAL"; for the same key, a null percent sorts
            // first.
            result.Missing = result.Missing
                .OrderBy(m => m.Kind, StringComparer.Ordinal)
                .ThenBy(m => m.Key, StringComparer.Ordinal)
                .ThenBy(m => m.Percent)
                .ToList();
            result.PieceCount = pieces.Count;
            result.BlockedPieceCount = blockedPieces.Count;
            return result;
        }

        /// <summary>
        /// Le compte de la ligne au taux de la ligne. Sans taux, un compte générique ou exonéré
        /// est préféré ; avec un taux, un compte générique ne sert qu'à défaut de compte à ce taux,
        /// et la ligne est alors marquée.
        /// </summary>
        private static PennylaneLedgerAccount? Choose(List<PennylaneLedgerAccount> candidates, decimal? rate, out bool generic, out string? reason)
        {
            // Disabled accounts are dropped first. Example without a rate: FR_200 and FR_55 only
            // gives no match and the reason lists both. Example at 5.5 with FR_200 and "any":
            // "any" is returned and generic is set.
            generic = false;
            reason = null;
            var active = candidates.Where(a => a.Enabled).ToList();
            if (active.Count == 0)
            {
                reason = "désactivé dans le dossier";
                return null;
            }
            if (rate == null)
            {
                // Without a rate, a blank or "any" account wins first, then an exempt or zero-rate
                // one; a single active account is accepted whatever its rate.
                var any = active.FirstOrDefault(a => PennylaneVatRates.IsAny(a.VatRate))
                          ?? active.FirstOrDefault(a => PennylaneVatRates.Percent(a.VatRate) == 0);
                if (any != null)
                    return any;
                if (active.Count == 1)
                    return active[0];
                reason = "plusieurs taux dans le dossier (" + Rates(active) + "), la ligne n'en a pas";
                return null;
            }
            // The line's rate is rounded to 4 decimals before comparing, so 0.055 × 100 matches
            // FR_55.
            var exact = active.FirstOrDefault(a => PennylaneVatRates.Percent(a.VatRate) == Math.Round(rate.Value, 4));
            if (exact != null)
                return exact;
            var wildcard = active.FirstOrDefault(a => PennylaneVatRates.IsAny(a.VatRate));
            if (wildcard != null)
            {
                generic = true;
                return wildcard;
            }
            reason = "aucun compte à ce taux (le dossier a : " + Rates(active) + ")";
            return null;
        }

        /// <summary>
        /// Blank rates appear as "any", and duplicates are listed once.
        /// </summary>
        private static string Rates(IEnumerable<PennylaneLedgerAccount> accounts) =>
            string.Join(", ", accounts.Select(a => string.IsNullOrWhiteSpace(a.VatRate) ? "any" : a.VatRate!.Trim()).Distinct());

        internal static string PieceKey(AccountingPreviewEntry entry) =>
            AccountingEntry.PieceKey((entry.Journal ?? string.Empty).Trim(), entry.Date, entry.Piece ?? string.Empty);

        private static void Note(
            Dictionary<string, PennylaneMissing> missing,
            Dictionary<string, HashSet<string>> pieces,
            string kind, string key, decimal? percent, string? reason, AccountingPreviewEntry entry)
        {
            // The percent is written as "0.####", so 20 gives "20" and 5.5 gives "5.5"; the same
            // account at two rates makes two separate notes.
            string id = kind + "|" + key + "|" + (percent.HasValue ? percent.Value.ToString("0.####", CultureInfo.InvariantCulture) : string.Empty) + "|" + reason;
            if (!missing.TryGetValue(id, out var note))
            {
                missing[id] = note = new PennylaneMissing { Kind = kind, Key = key, Percent = percent.HasValue ? decimal.Round(percent.Value, 4) : null, Reason = reason };
                pieces[id] = new HashSet<string>(StringComparer.Ordinal);
            }
            note.LineCount++;
            // Lines without a piece number are shown by date, so on the same date they count as
            // one piece in PieceCount.
            pieces[id].Add(string.IsNullOrEmpty(entry.Piece) ? entry.Date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : entry.Piece);
        }
    }
}
