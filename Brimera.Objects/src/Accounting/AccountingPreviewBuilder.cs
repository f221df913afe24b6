/*
 * Builds a read-only preview of an accounting export from a run result and its mapping. It copies
 * the totals, the FEC rows the send would write, every entry and every reconciliation line into
 * one result. It then appends anomalies from five sources in a fixed order: rule errors,
 * unbalanced pieces, mapping controls, multi-day Z reports and month-end tickets not yet invoiced.
 * Rule errors and unbalanced pieces are blocking, and controls are blocking or warnings according
 * to their gravity. The last two sources are information only. Every helper only reads the run and
 * the mapping, and none of them writes, flags or sends anything.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.Objects.Accounting
{
    /// <summary>
    /// Aperçu d'export comptable : on n'écrit rien — ni fichier, ni flag d'export, ni envoi. Ce qui serait
    /// bloqué à l'envoi (clé manquante, règle en erreur, pièce déséquilibrée, contrôle bloquant) est remonté ici.
    /// </summary>
    public static class AccountingPreviewBuilder
    {
        private const string Blocking = "bloquant";
        private const string Warning = "avertissement";
        /// <summary>
        /// A piece counts as balanced when debit and credit differ by at most half a cent. A
        /// rounding leftover of 0.004 raises nothing, while a gap of 0.01 is reported.
        /// </summary>
        private static readonly decimal Tolerance = 0.005m;
        /// <summary>
        /// At most two receipt numbers are named before the rest are counted; see FirstReceipts.
        /// </summary>
        private const int ShownReceipts = 2;

        public static PreviewAccountingExportResult Build(ExportMapping mapping,
            AccountingRunResult run, string profil, int version, string empreinte)
        {
            // Balanced needs both the engine's flag and zero rule errors, so a run where a rule
            // produced nothing is never shown as balanced, even when the totals match.
            var result = new PreviewAccountingExportResult
            {
                Profil = profil,
                Version = version,
                Empreinte = empreinte,
                TotalDebit = run.TotalDebit,
                TotalCredit = run.TotalCredit,
                Balanced = run.Balanced && run.Errors.Count == 0,
                // le FEC exactement tel que l'envoi le produirait (colonnes du mapping, identités vierges)
                FecRows = AccountingFileWriter.FecRows(run.Entries, mapping, new AccountingFileInfo())
            };

            foreach (var entry in run.Entries)
            {
                // Entries are copied in run order, so an index into run.Entries also locates the
                // same line in result.Entries. The category becomes its code only when one is set,
                // and stays null otherwise.
                result.Entries.Add(new AccountingPreviewEntry
                {
                    Date = entry.Date,
                    Journal = entry.Journal,
                    Compte = entry.Compte,
                    Auxiliaire = entry.Auxiliaire,
                    Libelle = entry.Libelle,
                    Piece = entry.Piece,
                    Rapport = entry.Rapport,
                    RuleId = entry.RuleId,
                    Categorie = entry.Categorie.HasValue ? OperationCategories.Code(entry.Categorie) : null,
                    Taux = entry.Taux,
                    Debit = entry.Debit,
                    Credit = entry.Credit
                });
            }

            // Reconciliation lines are copied without filtering, so justified gaps appear too;
            // only the category is turned into its code.
            foreach (var line in run.Reconciliation103)
            {
                result.Reconciliation.Add(new AccountingPreviewReconciliation
                {
                    Day = line.Day,
                    Category = OperationCategories.Code(line.Category),
                    Rate = line.Rate,
                    ExportBase = line.ExportBase,
                    DeclaredBase = line.DeclaredBase,
                    ExportTax = line.ExportTax,
                    DeclaredTax = line.DeclaredTax,
                    Gap = line.Gap,
                    Justified = line.Justified,
                    Reason = line.Reason
                });
            }

            // The order of these calls is the order in which anomalies reach the user, with rule
            // errors first.
            result.Anomalies.AddRange(RuleErrors(run));
            result.Anomalies.AddRange(UnbalancedPieces(run));
            result.Anomalies.AddRange(ControlResults(mapping, run));
            result.Anomalies.AddRange(MultiDayReports(run));
            result.Anomalies.AddRange(PendingMonthlyTickets(run));
            return result;
        }

        /// <summary>Le motif nu du moteur dit à quoi servir mais pas où le corriger.</summary>
        private static IEnumerable<AccountingPreviewAnomaly> RuleErrors(AccountingRunResult run)
        {
            foreach (string raw in run.Errors)
            {
                // « règle VENTES : compte vide pour la TVA 20% » → origine VENTES + motif explicite
                int split = raw.IndexOf(" : ", StringComparison.Ordinal);
                // A message without the "règle " prefix, without " : ", or with nothing between
                // the prefix and the separator gets an empty origin and is reported as coming from
                // the mapping.
                string origin = raw.StartsWith("règle ", StringComparison.Ordinal) && split > "règle ".Length
                    ? raw.Substring("règle ".Length, split - "règle ".Length)
                    : string.Empty;
                // Without a separator, the whole raw message is used as the detail.
                string detail = split >= 0 ? raw.Substring(split + 3) : raw;

                yield return new AccountingPreviewAnomaly
                {
                    Severity = Blocking,
                    Code = "REGLE",
                    Origin = origin.Length == 0 ? "mapping" : "règle " + origin,
                    Message = "Aucune écriture produite par cette règle : " + Explain(detail) + "."
                };
            }
        }

        /// <summary>Le moteur reste neutre : on joint ici où corriger dans le mapping.</summary>
        private static string Explain(string detail)
        {
            // The quoted key is extracted once. Each known engine prefix is turned into a sentence
            // naming the mapping block to edit, and an unknown detail is returned unchanged. When
            // the detail holds no guillemets, the key is empty.
            string key = Quoted(detail);
            if (detail.StartsWith("compte vide pour", StringComparison.Ordinal))
            {
                return "le compte « " + key + " » n'a pas de numéro dans le mapping (bloc comptes)";
            }
            if (detail.StartsWith("paramètre de compte", StringComparison.Ordinal))
            {
                return "le paramètre de compte « " + key + " » n'existe pas dans le bloc comptes du mapping";
            }
            if (detail.StartsWith("aucun compte pour le mode de règlement", StringComparison.Ordinal))
            {
                return "le mode de règlement « " + key + " » n'a pas de compte dans le bloc modes du mapping, ni de ligne par défaut (*)";
            }
            if (detail.StartsWith("journal inconnu", StringComparison.Ordinal))
            {
                return "le journal « " + key + " » n'existe pas dans le bloc journaux du mapping";
            }
            return detail;
        }

        private static string Quoted(string text)
        {
            // Only the first « and the first » are used. For "compte vide pour « tva20 »" the key
            // is "tva20". It is empty if either mark is missing or » comes first.
            int start = text.IndexOf('«');
            int end = text.IndexOf('»');
            return start >= 0 && end > start ? text.Substring(start + 1, end - start - 1).Trim() : string.Empty;
        }

        /// <summary>
        /// Une pièce, un journal, une date : débit et crédit doivent se rejoindre.
        /// </summary>
        private static IEnumerable<AccountingPreviewAnomaly> UnbalancedPieces(AccountingRunResult run)
        {
            // The position is captured before grouping, so an anomaly can point back to a line in
            // run.Entries. Lines are grouped by journal, date and piece number.
            var pieces = run.Entries
                .Select((entry, index) => new { Entry = entry, Index = index })
                .GroupBy(x => AccountingEntry.PieceKey(x.Entry.Journal, x.Entry.Date, x.Entry.Piece));

            foreach (var piece in pieces)
            {
                decimal debit = piece.Sum(x => x.Entry.Debit);
                decimal credit = piece.Sum(x => x.Entry.Credit);
                // Example: a debit of 100.00 against a credit of 99.996 differs by 0.004 and is
                // skipped.
                if (Math.Abs(debit - credit) <= Tolerance)
                {
                    continue;
                }

                // une règle peut répartir une pièce sur plusieurs lignes (TVA par taux, modes) : on signale la pièce,
                // pas chaque ligne, et on vise la première pour corriger.
                var first = piece.First();
                // Distinct rule ids are listed in order of first appearance, so a piece split by
                // one rule names it once.
                string rules = string.Join(", ", piece.Select(x => x.Entry.RuleId).Distinct());
                var anomaly = new AccountingPreviewAnomaly
                {
                    Severity = Blocking,
                    Code = "PIECE_DESEQUILIBREE",
                    Origin = "pièce " + first.Entry.Piece + " (règle " + rules + ")",
                    Message = "Pièce " + first.Entry.Piece + " du " + first.Entry.Date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)
                        + ", journal " + first.Entry.Journal
                        + " : débit " + Money(debit) + " différent du crédit " + Money(credit) + " (écart " + Money(debit - credit) + ").",
                    EntryIndex = first.Index
                };
                // One anomaly per unbalanced piece. Its EntryIndex is the run position of the
                // piece's first line.
                yield return anomaly;
            }
        }

        /// <summary>
        /// Résultats des contrôles du mapping. « équilibre » n'affiche rien : l'équilibre est déjà vérifié
        /// pièce par pièce.
        /// </summary>
        private static IEnumerable<AccountingPreviewAnomaly> ControlResults(ExportMapping mapping, AccountingRunResult run)
        {
            // Results are matched to controls by position only: result i belongs to the i-th
            // control of the mapping's list followed by the run's added controls. The loop stops
            // at the shorter list, so any surplus on either side shows nothing.
            var all = mapping.Controles.Concat(run.AddedControls).ToList();
            for (int i = 0; i < run.Controls.Count && i < all.Count; i++)
            {
                ExportControl control = all[i];
                string raw = run.Controls[i];
                // Example: for control "C1", the result "C1 : écart 3,00" gives the detail "écart
                // 3,00". A result without that prefix is kept whole.
                string prefix = control.Id + " : ";
                string detail = raw.StartsWith(prefix, StringComparison.Ordinal)
                    ? raw.Substring(prefix.Length)
                    : raw;
                // Results that are OK, balance controls (already checked piece by piece) and
                // unsupported control types produce no anomaly.
                if (detail == "OK" || string.Equals(control.Type, "equilibre", StringComparison.OrdinalIgnoreCase)
                    || detail.StartsWith("type de contrôle non géré", StringComparison.Ordinal))
                {
                    continue;
                }

                // Gravity is compared to "bloquant" ignoring case; any other value, including
                // null, becomes a warning.
                yield return new AccountingPreviewAnomaly
                {
                    Severity = string.Equals(control.Gravite, Blocking, StringComparison.OrdinalIgnoreCase)
                        ? Blocking
                        : Warning,
                    Code = control.Id,
                    Origin = "contrôle " + control.Id,
                    Message = "Contrôle " + control.Id + " : " + detail + "."
                };
            }
        }

        /// <summary>Un Z qui déborde sur deux jours : les ventes sont là (rangées à leur jour), mais un export déjà envoyé peut être différent.</summary>
        private static IEnumerable<AccountingPreviewAnomaly> MultiDayReports(AccountingRunResult run)
        {
            // No Z spans several days, so no anomaly is produced. Otherwise a single information
            // anomaly covers all of them.
            if (run.MultiDayReports.Count == 0)
            {
                yield break;
            }
            // The origin names at most five Z and adds an ellipsis beyond that. With seven, five
            // are listed and the message counts seven.
            yield return new AccountingPreviewAnomaly
            {
                Severity = "information",
                Code = "Z_MULTI_JOURS",
                Origin = "Z " + string.Join(", ", run.MultiDayReports.Take(5)) + (run.MultiDayReports.Count > 5 ? "…" : string.Empty),
                Message = run.MultiDayReports.Count + " Z de plusieurs jours : les ventes sont rangées "
                    + "à leur jour, un export déjà envoyé peut différer."
            };
        }

        /// <summary>
        /// Tickets facturables en fin de mois : sans facture encore émise, ils ne sont pas dans l'export.
        /// On le dit, avec le montant.
        /// </summary>
        private static IEnumerable<AccountingPreviewAnomaly> PendingMonthlyTickets(AccountingRunResult run)
        {
            if (run.PendingMonthlyTickets.Count == 0)
            {
                yield break;
            }
            // The amount is the sum of TotalDue over every pending ticket, shown as TTC.
            decimal total = run.PendingMonthlyTickets.Sum(t => t.TotalDue);
            yield return new AccountingPreviewAnomaly
            {
                Severity = "information",
                Code = "TICKETS_A_FACTURER",
                Origin = FirstReceipts(run.PendingMonthlyTickets.Select(t => t.ReceiptNumber).ToList()),
                Message = run.PendingMonthlyTickets.Count + " ticket(s) à facturer en fin de mois (" + Money(total)
                    + " TTC) ne sont pas dans l'export : leurs écritures viendront avec la facture du mois, quand elle sera émise."
            };
        }

        /// <summary>
        /// Example: with three receipts all three are listed, because 3 is not above 3. With four,
        /// two are named followed by "et 2 autres", so "et 1 autres" never appears.
        /// </summary>
        private static string FirstReceipts(List<string> receipts)
            => receipts.Count > ShownReceipts + 1
                ? string.Join(", ", receipts.Take(ShownReceipts)) + " et " + (receipts.Count - ShownReceipts) + " autres"
                : string.Join(", ", receipts);

        /// <summary>
        /// Amounts use French formatting without grouping: 1234.5 becomes "1234,50" followed by the
        /// currency sign. A negative gap keeps its minus sign.
        /// </summary>
        private static string Money(decimal value)
            => value.ToString("0.00", CultureInfo.GetCultureInfo("fr-FR")) + " " + Brimera.ApplicationObjects.SystemConfig.CurrencySign;
    }
}
