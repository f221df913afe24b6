/*
 * Turns extracted export rows into accounting entries by applying a mapping's rules, then checks
 * the result. Run first selects the rules by journal choice and, when payments are declared, adds
 * default payment-gap rules. RunRule then buckets the rows of each rule's family, computes every
 * template's amount and resolves account, piece, date and label tokens against the mapping's chart
 * of accounts. Entries are sorted, the mapping's controls plus any added one run on that sorted
 * list, and identical entries are merged. The chosen-journal filter comes last, followed by totals
 * and the balance flag. All helpers are static and share no state; data flows through the
 * AccountingRunResult and ExportFamilyReader passed along.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Brimera.Objects.Services;

namespace Brimera.Objects.Accounting
{
    /// <summary>
    /// Moteur d'interprétation d'un fichier de mapping : applique les règles
    /// sur les lignes extraites et produit les écritures comptables, que l'export
    /// et l'aperçu utilisent tous deux.
    /// </summary>
    public static class AccountingMappingEngine
    {
        /// <summary>
        /// Parses a template amount. Group 1 is an optional leading minus, group 2 is the column
        /// inside sum(...) (letters, digits, underscores, dots), and group 3 is a bare named amount
        /// made only of letters and underscores. "-sum(GapDeclare)" fills groups 1 and 2, while
        /// "HT_TTC" fills group 3 alone; "HT2" does not match and makes Amount throw.
        /// </summary>
        private static readonly Regex _Montant = new Regex(
            @"^\s*(-)?\s*(?:sum\(\s*([A-Za-z0-9_.]+)\s*\)|([A-Za-z_]+))\s*$", RegexOptions.Compiled);
        /// <summary>
        /// Matches one {…} token with no nested braces; Resolve trims the captured name before
        /// looking it up.
        /// </summary>
        private static readonly Regex _Token = new Regex(@"\{([^{}]+)\}", RegexOptions.Compiled);

        // Sens attendu du solde des comptes d'attente : positif à l'actif,
        // négatif au passif.
        private static readonly Dictionary<string, int> OpenBalanceSides
            = new Dictionary<string, int>(StringComparer.Ordinal)
            {
                { "acomptesRecus", 1 },
                { "tvaEnAttente", 1 },
                { "tvaSurAcompte", -1 }
            };

        /// <summary>
        /// Applique les règles du fichier aux lignes extraites, puis les
        /// contrôles que le mapping réclame (équilibre, solde de compte).
        /// Une règle en erreur est annulée et signalée.
        /// </summary>
        public static AccountingRunResult Run(ExportMapping mapping, ExportLineDataResult data, AccountingRunContext context)
        {
            // A null mapping is rejected at once. A null context is replaced by an empty one, so
            // later reads of Journaux and PaymentsSource need no null check.
            if (mapping == null)
            {
                throw new ArgumentNullException("mapping");
            }

            context = context ?? new AccountingRunContext();
            // The environment carries mapping and context into every evaluation of a rule's Quand
            // expression.
            ExportEnv env = new ExportEnv() { Mapping = mapping, Context = context };
            ExportFamilyReader reader = new ExportFamilyReader(data, context.PaymentsSource);
            AccountingRunResult result = new AccountingRunResult();
            // A set, so identical messages, such as two rules sharing an Id and failing the same
            // way, are kept once.
            HashSet<string> errors = new HashSet<string>();

            // Rules marked SurChoix are kept only when a journal choice exists and every one of
            // their templates writes to a chosen journal; with no choice at all they are dropped.
            // Other rules always run, and the journal filter at the end trims their entries
            // instead.
            var rules = mapping.Regles.Where(r => !r.SurChoix || ChosenJournals(r, context)).ToList();
            if (reader.DeclaredPayments)
            {
                // The test uses the exact family name, so a single mapping rule of family
                // EcartReglement suppresses both default gap rules.
                if (!rules.Any(r => r.Famille == "EcartReglement"))
                {
                    // Règlements déclarés sans règle d'écart dans le mapping :
                    // les règles d'écart par défaut sont ajoutées.
                    rules.AddRange(DeclaredGapRules(mapping));
                }
            }

            foreach (ExportRule rule in rules)
            {
                // Remembers how many entries existed before this rule, so a failing rule can be
                // rolled back to exactly that count.
                int mark = result.Entries.Count;
                try
                {
                    RunRule(rule, mapping, env, reader, result);
                }
                catch (ExportMappingException ex)
                {
                    // Removes only what this rule added, leaving earlier rules' entries intact,
                    // and the loop goes on with the next rule. Exceptions of any other type are
                    // not caught and end the whole run.
                    result.Entries.RemoveRange(mark, result.Entries.Count - mark);
                    errors.Add("règle " + rule.Id + " : " + ex.Message);
                }
            }

            result.Errors.AddRange(errors);
            result.MultiDayReports.AddRange(reader.MultiDayReports());
            result.PendingMonthlyTickets.AddRange(reader.PendingTickets);

            // Ordre d'export voulu : date, puis journal, puis numéro de pièce
            // (numériques d'abord), puis les débits avant les crédits d'une même pièce.
            List<AccountingEntry> sorted = result.Entries
                .OrderBy(e => e.Date)
                .ThenBy(e => e.Journal, StringComparer.Ordinal)
                .ThenBy(e => long.TryParse(e.Piece, NumberStyles.None, CultureInfo.InvariantCulture, out _) ? 0 : 1)
                .ThenBy(e => long.TryParse(e.Piece, NumberStyles.None, CultureInfo.InvariantCulture, out long n) ? n : 0)
                .ThenBy(e => e.Piece, StringComparer.Ordinal)
                .ThenBy(e => e.Debit != 0 ? 0 : 1)
                .ToList();
            // The sorted order is written back into the same list before the controls run, so
            // controls, merging and the final filter all see date, journal, piece order. For
            // example, pieces "10", "9" and "A1" on one date and journal come out as "9", "10",
            // "A1": numeric pieces come first by value, whereas an ordinal sort alone would put
            // "10" before "9".
            result.Entries.Clear();
            result.Entries.AddRange(sorted);

            // Shared by every control of this run. solde_compte adds each plain account number it
            // checks, so a second control on the same number reports OK without recomputing.
            HashSet<string> seen = new HashSet<string>(StringComparer.Ordinal);
            if (reader.DeclaredPayments)
            {
                // Mode du §6 : la comparaison déclaré / comptabilisé est faite par
                // les règles EcartReglement ; l'état de contrôle n'en rajoute que
                // si le mapping n'en a pas prévu.
                if (!mapping.Controles.Any(c => string.Equals(c.Type, "reglements_declares", StringComparison.OrdinalIgnoreCase)))
                {
                    // The type test above ignores case, matching RunControl's lowercase switch.
                    // The added control is evaluated after the mapping's own controls by the loop
                    // below.
                    result.AddedControls.Add(new ExportControl()
                    {
                        Id = "REGLEMENTS_DECLARES",
                        Type = "reglements_declares",
                        Gravite = "avertissement"
                    });
                }
            }
            // Controls run on the sorted but not yet merged list, and before the journal filter.
            // Balances and reconciliations therefore include entries of journals that the export
            // will later drop.
            foreach (ExportControl control in mapping.Controles.Concat(result.AddedControls))
            {
                result.Controls.Add(RunControl(control, mapping, result, reader, seen));
            }

            // Écritures identiques (même compte, même pièce, même libellé) fusionnées.
            List<AccountingEntry> merged = MergeIdentical(result.Entries);
            result.Entries.Clear();
            result.Entries.AddRange(merged);

            // A null entry journal is compared as an empty string, so such entries are kept only
            // if an empty code was chosen.
            if (context.Journaux != null && context.Journaux.Count > 0)
            {
                // Choix journal restreint l'export aux journaux cochés, après les contrôles.
                var chosen = new HashSet<string>(context.Journaux, StringComparer.Ordinal);
                result.Entries.RemoveAll(e => !chosen.Contains(e.Journal ?? string.Empty));
            }

            // Totals and the balance flag describe only the entries actually exported, after
            // merging and journal filtering.
            result.TotalDebit = result.Entries.Sum(e => e.Debit);
            result.TotalCredit = result.Entries.Sum(e => e.Credit);
            // Balanced uses a fixed 0.005 tolerance per piece, whatever tolerance an equilibre
            // control was given.
            result.Balanced = Imbalances(result.Entries, 0.005m).Count == 0;
            return result;
        }

        /// <summary>
        /// True only when a journal choice exists and every template of the rule writes to a chosen
        /// journal, compared ordinally; a null template journal counts as an empty code. A rule
        /// with no templates passes, since All over an empty list is true.
        /// </summary>
        private static bool ChosenJournals(ExportRule rule, AccountingRunContext context)
        {
            if (context.Journaux == null || context.Journaux.Count == 0)
            {
                return false;
            }
            return rule.Ecritures.All(e => context.Journaux.Contains(e.Journal ?? string.Empty, StringComparer.Ordinal));
        }

        /// <summary>
        /// Règles d'écart injectées quand les règlements sont déclarés au rapport
        /// – la différence se passe sur le compte caisse d'écart.
        /// </summary>
        private static List<ExportRule> DeclaredGapRules(ExportMapping mapping)
        {
            // The journal is VE when the mapping declares it, otherwise the first declared
            // journal, and VE again when none is declared. In that last case RunRule reports VE as
            // an unknown journal for these rules.
            string journal = mapping.Journaux.Any(j => j.Code == "VE")
                ? "VE"
                : mapping.Journaux.Select(j => j.Code).FirstOrDefault() ?? "VE";
            // Builds one template on that journal with piece {piece}, so both sides of a gap take
            // the piece of the bucket's first row.
            System.Func<string, string, string, string, ExportEntryTemplate> entry = (account, direction, amount, label) =>
                new ExportEntryTemplate() { Journal = journal, Compte = account, Sens = direction, Montant = amount, Libelle = label, Piece = "{piece}" };
            return new List<ExportRule>()
            {
                new ExportRule()
                {
                    // Each rule groups rows by day and payment mode, giving one pair of entries
                    // per day and mode. A shortfall, with GapDeclare summing to −4.20, yields 4.20
                    // (the minus in -sum flips the sign), debited to the charge gap account and
                    // credited to the mode's account. An excess of 4.20 instead debits the mode's
                    // account and credits the income gap account.
                    Id = "ECART_REGLEMENT_MANQUANT",
                    Famille = "EcartReglement",
                    Quand = "GapDeclare < 0",
                    Regrouper = new List<string>() { "jour", "modeReglement" },
                    Ecritures = new List<ExportEntryTemplate>()
                    {
                        entry("{ecartCaisseCharge}", "debit", "-sum(GapDeclare)", "Écart {modeReglement} du {jourCourt}"),
                        entry("{compteMode}", "credit", "-sum(GapDeclare)", "Écart {modeReglement} du {jourCourt}")
                    }
                },
                new ExportRule()
                {
                    Id = "ECART_REGLEMENT_EXCEDENT",
                    Famille = "EcartReglement",
                    Quand = "GapDeclare > 0",
                    Regrouper = new List<string>() { "jour", "modeReglement" },
                    Ecritures = new List<ExportEntryTemplate>()
                    {
                        entry("{compteMode}", "debit", "sum(GapDeclare)", "Écart {modeReglement} du {jourCourt}"),
                        entry("{ecartCaisseProduit}", "credit", "sum(GapDeclare)", "Écart {modeReglement} du {jourCourt}")
                    }
                }
            };
        }

        /// <summary>
        /// Evaluates one rule: reads the rows of its family, keeps those for which Quand is true,
        /// buckets them, then writes one entry per template and bucket. Any ExportMappingException
        /// thrown here makes Run discard every entry this call added.
        /// </summary>
        private static void RunRule(
            ExportRule rule, ExportMapping mapping, ExportEnv env,
            ExportFamilyReader reader, AccountingRunResult result)
        {
            // A rule without a family is rejected before any row is read.
            if (string.IsNullOrEmpty(rule.Famille))
            {
                throw new ExportMappingException("famille absente");
            }
            ExportExpression when = ExportExpression.Parse(rule.Quand);

            // groups holds each bucket's rows and order records bucket keys as first met. parent
            // maps each bucket to its Regrouper key, so AllocateHt can gather the sibling buckets
            // of one regrouping.
            var groups = new Dictionary<string, List<ExportRow>>();
            var order = new List<string>();
            var parent = new Dictionary<string, string>();
            // True when some template's account is a {produit…} token. Such rules split each
            // regrouping further by SalesTypeKey, so every bucket resolves to a single sales
            // account.
            bool sales = rule.Ecritures.Any(e => IsSalesCode((e.Compte ?? string.Empty).TrimStart('{')) && (e.Compte ?? string.Empty).StartsWith("{", StringComparison.Ordinal));
            // Les règles de TVA au taux ({tva@taux}) séparent aussi les lignes
            // dont le compte de TVA diffère pour un même taux.
            bool vat = rule.Ecritures.Any(e => string.Equals((e.Compte ?? string.Empty).Trim(), "{tva@taux}", StringComparison.Ordinal));
            foreach (ExportRow row in reader.Rows(rule.Famille))
            {
                if (!when.IsTrue(row, env))
                {
                    continue;
                }
                // Regrouper values are joined with the U+001F separator so they stay delimited
                // inside the key. Without Regrouper there is no parent key.
                string parent_key = rule.Regrouper != null && rule.Regrouper.Count > 0
                    ? string.Join("\u001F", rule.Regrouper.Select(k => row.Text(k)))
                    : null;
                // Without Regrouper each row gets its own bucket: the key is the running bucket
                // count padded to ten digits, so "0000000000", "0000000001"… sort ordinally in
                // arrival order. With Regrouper the key is the parent key, plus the sales-type
                // discriminator after a separator when the rule writes sales accounts, plus the
                // VAT discriminator, which brings its own separator or is empty.
                string key = parent_key == null ? groups.Count.ToString("D10", CultureInfo.InvariantCulture)
                    : parent_key + (sales ? "\u001F" + SalesTypeKey(row, mapping) : string.Empty)
                    + (vat ? VatKey(row, mapping) : string.Empty);
                List<ExportRow> bucket;
                if (!groups.TryGetValue(key, out bucket))
                {
                    groups[key] = bucket = new List<ExportRow>();
                    // A bucket built without Regrouper is its own parent, so it never shares an HT
                    // allocation with another bucket.
                    parent[key] = parent_key ?? key;
                    order.Add(key);
                }
                bucket.Add(row);
            }

            // Le HT de plusieurs groupes d'un même taux sur un même regroupement
            // est réparti entre eux à partir du total TTC commun.
            Dictionary<string, decimal> allocated_ht = AllocateHt(rule, groups, parent, order);

            // Buckets are written in ordinal key order, not arrival order; with Regrouper this
            // orders the entries by the joined grouping values.
            foreach (string key in order.OrderBy(k => k, StringComparer.Ordinal))
            {
                List<ExportRow> rows = groups[key];
                // Every value other than the amount comes from the bucket's first row; later rows
                // only feed the sums and CommonLetter.
                ExportRow detail = rows[0];
                foreach (ExportEntryTemplate template in rule.Ecritures)
                {
                    string due = template.Montant;
                    decimal allocated;
                    // The allocated HT is passed only for buckets that received a share; other
                    // buckets let Amount compute HT from their own TTC.
                    decimal amount = Amount(due, rows,
                        allocated_ht != null && allocated_ht.TryGetValue(key, out allocated) ? allocated : null);
                    // Rounding comes before the zero test, so an amount that rounds to zero writes
                    // no entry for this template.
                    amount = ExportFamilyReader.Round(amount);
                    if (amount == 0)
                    {
                        continue;
                    }
                    bool debit = string.Equals(template.Sens, "debit", StringComparison.OrdinalIgnoreCase);
                    if (!debit && !string.Equals(template.Sens, "credit", StringComparison.OrdinalIgnoreCase))
                    {
                        throw new ExportMappingException("sens inconnu « " + template.Sens + " » (debit ou credit)");
                    }
                    // A negative amount moves to the other side as a positive value unless the
                    // template fixes its side. For example, −3.00 on a credit template becomes a
                    // 3.00 debit, while with SensFixe it stays a −3.00 credit.
                    if (amount < 0 && !template.SensFixe)
                    {
                        amount = -amount;
                        debit = !debit;
                    }
                    // Accounts resolve with account=true, so plan tokens give account numbers
                    // rather than labels, and an auxiliary plan account gives the row's
                    // third-party account. An empty result aborts the rule.
                    string account = AccountNumber.Clean(Resolve(template.Compte, detail, mapping, true));
                    if (string.IsNullOrEmpty(account))
                    {
                        throw new ExportMappingException("compte vide pour « " + template.Compte + " »");
                    }
                    // The journal is taken literally from the template, without token resolution,
                    // and must equal a declared journal code exactly.
                    if (!mapping.Journaux.Any(j => j.Code == template.Journal))
                    {
                        throw new ExportMappingException("journal inconnu « " + template.Journal + " »");
                    }
                    // Without a piece template, the row's own piece column is used.
                    string piece = string.IsNullOrEmpty(template.Piece)
                        ? detail.Text("piece")
                        : Resolve(template.Piece, detail, mapping, false);
                    DateTime date;
                    // The date comes from the template or from the row's jour column, parsed with
                    // the invariant culture; when parsing fails, date holds DateTime.MinValue.
                    DateTime.TryParse(
                        string.IsNullOrEmpty(template.Date) ? detail.Text("jour") : Resolve(template.Date, detail, mapping, false),
                        CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
                    string description = Resolve(template.Libelle, detail, mapping, false);
                    // The category placeholder is stripped from the complement before resolution,
                    // so it never reaches the label suffix. LibelleBase keeps the label without
                    // any complement, and MergeIdentical keys on both labels.
                    string complement = WithoutCategory(template.Complement);
                    // Lettering is computed only for auxiliary account models, and is set only
                    // when every row of the bucket shares one non-empty letter.
                    string letter = IsAuxiliary(template.Compte, mapping)
                        ? CommonLetter(rows) : null;
                    // ActivityDay is stored only when the row's activity day differs from the
                    // entry date, so SaleDayOf falls back to the entry date otherwise. Canal is
                    // read from the ticket row when there is one, else from the row itself.
                    // ModeleCompte keeps the unresolved account template, which the controls use
                    // to recognise sales, VAT-on-deposit and waiting accounts.
                    result.Entries.Add(new AccountingEntry()
                    {
                        Date = date,
                        Journal = template.Journal,
                        Compte = account,
                        Auxiliaire = string.IsNullOrEmpty(template.Auxiliaire) ? string.Empty : Resolve(template.Auxiliaire, detail, mapping, true),
                        LibelleBase = description,
                        Libelle = string.IsNullOrEmpty(complement)
                            ? description : (description + " " + Resolve(complement, detail, mapping, false)).TrimStart(),
                        Debit = debit ? amount : 0,
                        Credit = debit ? 0 : amount,
                        Piece = piece,
                        Rapport = detail.Text("rapport"),
                        RuleId = rule.Id,
                        Categorie = CategoryOf(detail),
                        ActivityDay = detail.Virtuals.TryGetValue("jourActivite", out object activity)
                            && activity is DateTime a && a.Date != date.Date ? a.Date : null,
                        Taux = detail.Virtuals.TryGetValue("taux", out object taux) ? taux as decimal? : null,
                        Canal = (detail.Ticket ?? detail).Source is TicketFact tf ? tf.TransmissionChannel : null,
                        ModeleCompte = template.Compte,
                        Lettrage = letter,
                        DateLettrage = letter == null ? null : detail.Virtuals["dateLettre"] as DateTime?
                    });
                }
            }
        }

        /// <summary>
        /// Removes each "({categorie})" placeholder, in any case, with its leading whitespace, then
        /// trims; null stays null. For example, "du {jour} ({categorie})" becomes "du {jour}".
        /// </summary>
        private static string WithoutCategory(string complement)
        {
            return complement == null ? null
                : Regex.Replace(complement, @"\s*\(\{categorie\}\)", string.Empty, RegexOptions.IgnoreCase).Trim();
        }

        /// <summary>
        /// Merges entries that agree on date, journal, piece, account, auxiliary, model, both
        /// labels, lettering and side. The first entry stays in place and the others' amounts are
        /// added to it; order of first appearance is kept. For example, two credits of 10.00 and
        /// 5.50 on one account, piece and label become one 15.50 credit. A debit and a credit never
        /// merge, because the side is part of the key.
        /// </summary>
        private static List<AccountingEntry> MergeIdentical(List<AccountingEntry> entries)
        {
            List<AccountingEntry> output = new List<AccountingEntry>(entries.Count);
            Dictionary<string, AccountingEntry> seen = new Dictionary<string, AccountingEntry>(StringComparer.Ordinal);
            foreach (AccountingEntry entry in entries)
            {
                // The side is decided by Debit being non-zero, so an entry with a zero debit
                // counts as a credit.
                string key = string.Join("|", entry.Date.Ticks.ToString(CultureInfo.InvariantCulture), entry.Journal,
                    entry.Piece, entry.Compte, entry.Auxiliaire, entry.ModeleCompte, entry.Libelle, entry.LibelleBase,
                    entry.Lettrage,
                    entry.DateLettrage.HasValue ? entry.DateLettrage.Value.Ticks.ToString(CultureInfo.InvariantCulture) : string.Empty,
                    entry.Debit != 0 ? "D" : "C");
                AccountingEntry existing;
                if (seen.TryGetValue(key, out existing))
                {
                    existing.Debit += entry.Debit;
                    existing.Credit += entry.Credit;
                    // When merged entries disagree on category or rate, the merged entry keeps
                    // neither, so it never carries a category or rate that only part of its amount
                    // had.
                    if (existing.Categorie != entry.Categorie)
                    {
                        existing.Categorie = null;
                    }
                    if (existing.Taux != entry.Taux)
                    {
                        existing.Taux = null;
                    }
                }
                else
                {
                    seen[key] = entry;
                    output.Add(entry);
                }
            }
            return output;
        }

        /// <summary>
        /// Un modèle de compte qui est l'un des comptes auxiliaires du plan
        /// (411…, 416…) : les écritures d'un même client constituent un seul
        /// ensemble à lettrer, quelle que soit la pièce.
        /// </summary>
        private static bool IsAuxiliary(string model, ExportMapping mapping)
        {
            // True when the model is exactly "{code}" for a plan account whose number is
            // auxiliary. Tokens with spaces inside the braces, or with an "@taux" suffix, do not
            // match.
            return mapping.Comptes.Any(c => ExportMappingAccountsEditor.IsAuxiliary(c.Numero) && "{" + c.Code + "}" == model);
        }

        /// <summary>
        /// Returns the letter only when every row has the same one. Rows without a lettre value
        /// count as null, so a mix of lettered and unlettered rows gives null, as do two different
        /// letters.
        /// </summary>
        private static string CommonLetter(List<ExportRow> rows)
        {
            List<string> letters = rows.Select(
                    r => r.Virtuals.TryGetValue("lettre", out object v) ? v as string : null)
                .Distinct().ToList();
            return letters.Count == 1 && !string.IsNullOrEmpty(letters[0]) ? letters[0] : null;
        }

        /// <summary>
        /// Pour les formules HT_TTC / TVA_TTC : le HT du total TTC des groupes
        /// d'un même regroupement et d'un même taux, réparti entre eux ; le
        /// dernier groupe reçoit le reste (correction centimale incluse).
        /// </summary>
        private static Dictionary<string, decimal> AllocateHt(
            ExportRule rule, Dictionary<string, List<ExportRow>> groups,
            Dictionary<string, string> parentOf, List<string> order)
        {
            // If no template needs an allocated HT, every bucket keeps computing its own HT.
            bool reallocates = rule.Ecritures.Any(e => TtcFormulaName(e.Montant) != null);
            if (!reallocates)
            {
                return null;
            }
            Dictionary<string, decimal> output = new Dictionary<string, decimal>();
            // Only regroupings split into more than one bucket take part; a lone bucket already
            // computes its HT from its own TTC.
            foreach (IGrouping<string, string> day in order.GroupBy(k => parentOf[k]).Where(g => g.Count() > 1))
            {
                List<string> classes = day.OrderBy(k => k, StringComparer.Ordinal).ToList();
                List<decimal> rates = classes.SelectMany(k => groups[k]).Select(RateOf).Distinct().ToList();
                List<decimal> totals = classes.Select(k => ExportFamilyReader.Round(Sum(groups[k], "TTC"))).ToList();
                // Regroupings whose rows carry more than one distinct rate are skipped, and their
                // buckets compute HT on their own; a row without a taux counts as rate 0.
                if (rates.Count != 1)
                {
                    continue;
                }
                decimal ht = DailyTaxHelper.ExcludingTax(totals.Sum(), (double)rates[0]);
                decimal partial = 0;
                for (int i = 0; i < classes.Count; i++)
                {
                    // Each bucket but the last receives the HT of its own rounded TTC, and the
                    // last receives what remains of the HT of the combined TTC, so the shares add
                    // up exactly to that combined HT. For example, if ExcludingTax gives 33.33 for
                    // each of two buckets and 66.67 for their total, the buckets get 33.33 and
                    // 33.34.
                    decimal share = i == classes.Count - 1 ? ht - partial : DailyTaxHelper.ExcludingTax(totals[i], (double)rates[0]);
                    output[classes[i]] = share;
                    partial += share;
                }
            }
            return output;
        }

        /// <summary>
        /// Evaluates a template amount over a bucket's rows. The sum(...) form adds row.Number of
        /// that column, a bare name picks a computed or named amount, and a leading minus negates
        /// the final value.
        /// </summary>
        private static decimal Amount(string expression, List<ExportRow> rows, decimal? allocatedHt = null)
        {
            Match match = _Montant.Match(expression ?? string.Empty);
            if (!match.Success)
            {
                throw new ExportMappingException("montant illisible « " + expression + " »");
            }
            decimal value;
            if (match.Groups[2].Success)
            {
                value = rows.Sum(r => r.Number(match.Groups[2].Value));
            }
            else
            {
                string name = match.Groups[3].Value.ToUpperInvariant();
                // Pending VAT is the difference of two separately rounded sums; for example,
                // rounded TVA 20.00 minus rounded TVA_EXIGIBLE 12.50 gives 7.50.
                if (name == "TVA_ATTENTE")
                {
                    // TVA facturée mais pas (encore) exigible.
                    value = ExportFamilyReader.Round(Sum(rows, "TVA")) - ExportFamilyReader.Round(Sum(rows, "TVA_EXIGIBLE"));
                }
                else if (name == "HT_TTC" || name == "TVA_TTC")
                {
                    decimal ttc = ExportFamilyReader.Round(Sum(rows, "TTC"));
                    // HT comes from the allocated share when AllocateHt gave one, otherwise from
                    // the rounded TTC at the first row's rate. TVA_TTC is TTC minus that HT, so
                    // the two formulas on one bucket add back to the rounded TTC.
                    decimal ht = allocatedHt ?? DailyTaxHelper.ExcludingTax(ttc, (double)RateOf(rows[0]));
                    value = name == "HT_TTC" ? ht : ttc - ht;
                }
                else
                {
                    // Any other name must exist in every row's Amounts; otherwise Sum throws and
                    // the rule is rolled back.
                    value = Sum(rows, name);
                }
            }
            return match.Groups[1].Success ? -value : value;
        }

        /// <summary>
        /// Adds one named amount over the rows without rounding; an empty list gives 0. A row
        /// lacking the name throws, with the row's family in the message.
        /// </summary>
        private static decimal Sum(List<ExportRow> rows, string name)
        {
            decimal output = 0;
            foreach (ExportRow row in rows)
            {
                decimal value;
                if (!row.Amounts.TryGetValue(name, out value))
                {
                    throw new ExportMappingException("montant « " + name + " » inconnu pour la famille " + row.Family);
                }
                output += value;
            }
            return output;
        }

        private static decimal RateOf(ExportRow row)
        {
            object v;
            // Reads the row's taux virtual when it holds a decimal; a missing value or any other
            // type gives 0.
            return row.Virtuals.TryGetValue("taux", out v) && v is decimal ? (decimal)v : 0;
        }

        /// <summary>Formule de montant attendant un HT alloué : null pour TVA/code.</summary>
        private static string TtcFormulaName(string expression)
        {
            Match match = _Montant.Match(expression ?? string.Empty);
            // Only the bare-name form counts; sum(HT_TTC) is a column sum and yields null.
            string name = match.Success && !match.Groups[2].Success ? match.Groups[3].Value.ToUpperInvariant() : null;
            return name == "HT_TTC" || name == "TVA_TTC" ? name : null;
        }

        public static bool IsSalesCode(string code)
        {
            // Case-sensitive prefix test: "produitBiens@taux" is a sales code, "Produit…" is not.
            return !string.IsNullOrEmpty(code) && code.StartsWith("produit", StringComparison.Ordinal);
        }

        /// <summary>Le taux en pour cent, point décimal : 10, 5.5, 2.1.</summary>
        internal static string RatePercent(decimal rate)
        {
            // For example, 0.2 gives "20", 0.055 gives "5.5" and 0.021 gives "2.1"; the 0.##
            // format drops trailing zeros.
            return Math.Round(rate * 100, 2).ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>Le même taux, forme de suffixe de compte : 2.1 donne 21.</summary>
        internal static string RateCompact(decimal rate)
        {
            // Removing the point forms plan codes such as tva55 for 0.055 or tva20 for 0.2.
            return RatePercent(rate).Replace(".", string.Empty);
        }

        /// <summary>Le numéro du compte du plan sous son code (compte du tiers pour un auxiliaire).</summary>
        private static string Param(ExportMapping mapping, string code, ExportRow row)
        {
            // Codes compare exactly, ordinal and case-sensitive. An unknown code throws and aborts
            // the current rule. With a null row, an auxiliary account resolves to an empty string.
            ExportAccount account = mapping.Comptes.FirstOrDefault(c => c.Code == code);
            if (account == null)
            {
                throw new ExportMappingException("paramètre de compte « " + code + " » non défini");
            }
            return ExportMappingAccountsEditor.IsAuxiliary(account.Numero) ? Auxiliary(row, mapping) : AccountNumber.Clean(account.Numero);
        }

        /// <summary>Compte d'une catégorie seulement si le mapping la distingue d'une autre.</summary>
        private static string CategoryAccount(ExportMapping mapping, string code, ExportRow row)
        {
            // Returns null instead of throwing when the plan lacks the code, so callers can fall
            // back to a common account.
            if (!mapping.Comptes.Any(c => c.Code == code))
            {
                return null;
            }
            return Param(mapping, code, row);
        }

        private static int? CategoryOf(ExportRow row)
        {
            object value;
            // Null when the categorie virtual is missing or is not a boxed int.
            return row.Virtuals.TryGetValue("categorie", out value) ? value as int? : null;
        }

        /// <summary>Colonne du rapport choisie pour le sous-compte de TVA.</summary>
        private static string VatCategoryName(ExportRow row)
        {
            // Category 2 maps to Services, 4 to Marge and 3 to no specific column; 1, any other
            // value or no category maps to Biens. Callers append the compact rate, so category 2
            // at 0.2 looks up tvaServices20.
            int? category = CategoryOf(row);
            if (category != null)
            {
                switch (category.Value)
                {
                    case 2: return "Services";
                    case 4: return "Marge";
                    case 3: return null;
                }
            }
            return "Biens";
        }

        /// <summary>
        /// Compte de TVA du taux d'une règle TVA : le compte spécifique à la
        /// catégorie quand il existe, sinon le compte commun du taux.
        /// </summary>
        private static string VatAccount(decimal rate, ExportRow row, ExportMapping mapping)
        {
            string name = VatCategoryName(row);
            // For category 3, or when the category account is absent from the plan, the common tva
            // account of the rate is used; a missing common account then throws.
            string specific = name == null ? null : CategoryAccount(mapping, "tva" + name + RateCompact(rate), row);
            return specific ?? Param(mapping, "tva" + RateCompact(rate), row);
        }

        /// <summary>
        /// Discriminant des comptes de TVA d'un même taux : quand le compte de
        /// la catégorie diffère du compte commun du taux, la clé le nomme, pour
        /// que des lignes de deux comptes de TVA ne soient pas regroupées.
        /// </summary>
        private static string VatKey(ExportRow row, ExportMapping mapping)
        {
            // Example, with tva20 and tvaServices20 both in the plan under different numbers:
            // category-2 rows get a key made of the separator plus the services number. Category-1
            // rows resolve to the tva20 number itself and get an empty key, so the two kinds land
            // in separate buckets.
            decimal rate = RateOf(row);
            // Partage par catégorie seulement quand le plan de comptes le
            // prévoit : sans comptes par catégorie, un seul groupe.
            string normal = mapping.Comptes.Any(c => c.Code == "tva" + RateCompact(rate))
                ? Param(mapping, "tva" + RateCompact(rate), row) : null;
            string name = VatCategoryName(row);
            // With no common account for the rate and no category account for this row, there is
            // nothing to split on, so all such rows share one bucket.
            if (normal == null && (name == null || !mapping.Comptes.Any(c => c.Code == "tva" + name + RateCompact(rate))))
            {
                return string.Empty;
            }
            string account = VatAccount(rate, row, mapping);
            // The key names the account when there is no common account for the rate, or when the
            // category account differs from the common one. Otherwise the rows share a group.
            return normal == null || account != normal ? "\u001F" + account : string.Empty;
        }

        /// <summary>
        /// Remplace les jetons {…} d'un modèle : comptes au taux, compte du mode
        /// de règlement, auxiliaire, taux, catégorie, comptes du plan (numéro ou
        /// libellé) et, à défaut, la colonne de la ligne.
        /// </summary>
        private static string Resolve(string template, ExportRow row, ExportMapping mapping, bool account)
        {
            // An empty or null template resolves to an empty string, which RunRule rejects when it
            // is an account.
            if (string.IsNullOrEmpty(template))
            {
                return string.Empty;
            }
            // Only for text fields: when the row carries uniteLibelle, that exact label pattern is
            // swapped for the {uniteLibelle} token before substitution.
            if (!account && row.Virtuals.ContainsKey("uniteLibelle"))
            {
                template = template.Replace("Z {rapport} du {jourCourt}", "{uniteLibelle}");
            }
            return _Token.Replace(template, m =>
            {
                string token = m.Groups[1].Value.Trim();
                // The row's rate is read for every token, whether or not the token uses it.
                decimal rate = RateOf(row);
                // The "@taux" suffix picks a per-rate account. "{produit…@taux}" goes to
                // SalesAccount and "{tva@taux}" to VatAccount; any other, say "{remise@taux}" at
                // 0.1, goes to plan code remise10.
                if (token.EndsWith("@taux", StringComparison.OrdinalIgnoreCase))
                {
                    string code = token.Substring(0, token.Length - 5);
                    if (token.StartsWith("produit", StringComparison.OrdinalIgnoreCase))
                    {
                        return SalesAccount(code, rate, row, mapping);
                    }
                    return string.Equals(code, "tva", StringComparison.Ordinal)
                        ? VatAccount(rate, row, mapping)
                        : Param(mapping, code + RateCompact(rate), row);
                }
                if (string.Equals(token, "compteMode", StringComparison.OrdinalIgnoreCase))
                {
                    string mode = row.Text("modeReglement");
                    // The row's mode matches a mapping entry by type or by the type's label,
                    // ignoring case; failing both, the "*" entry serves as a catch-all. The
                    // entry's Compte is a plan code, resolved again through Param.
                    ExportModeAccount modeAccount = mapping.Modes.FirstOrDefault(
                            x => string.Equals(x.Type, mode, StringComparison.OrdinalIgnoreCase)
                                || string.Equals(PaymentType.GetPaymentTypeLabel(x.Type), mode, StringComparison.OrdinalIgnoreCase))
                        ?? mapping.Modes.FirstOrDefault(x => x.Type == "*");
                    if (modeAccount == null)
                    {
                        throw new ExportMappingException("aucun compte pour le mode de règlement « " + mode + " » (bloc modes)");
                    }
                    return Param(mapping, modeAccount.Compte, row);
                }
                if (string.Equals(token, "auxiliaire", StringComparison.OrdinalIgnoreCase))
                {
                    return Auxiliary(row, mapping);
                }
                if (string.Equals(token, "taux", StringComparison.OrdinalIgnoreCase))
                {
                    return RatePercent(rate);
                }
                if (string.Equals(token, "tauxLibelle", StringComparison.OrdinalIgnoreCase))
                {
                    // The same percentage with a comma, as in "5,5" for 0.055.
                    return RatePercent(rate).Replace('.', ',');
                }
                if (string.Equals(token, "categorie", StringComparison.OrdinalIgnoreCase))
                {
                    return OperationCategories.Code(CategoryOf(row));
                }
                // For plan accounts, account fields get the number (or the third-party account for
                // an auxiliary one). Text fields get the plan label, falling back to the code when
                // the label is null.
                if (mapping.Comptes.Any(c => c.Code == token))
                {
                    if (account)
                    {
                        return Param(mapping, token, row);
                    }
                    return mapping.Comptes.First(c => c.Code == token).Libelle ?? token;
                }
                // Any other token is read as a column of the row.
                return row.Text(token);
            });
        }

        /// <summary>
        /// Règle de lignes de ventes : le compte de vente littéral de la ligne
        /// s'il existe, sinon le partage par origine ou par type de bien quand
        /// le plan prévoit un compte distinct.
        /// </summary>
        private static string SalesTypeKey(ExportRow row, ExportMapping mapping)
        {
            // Priority order: literal sales account, margin account for category 4, goods-origin
            // split, then per-type account. The prefixes C:, M:, S: and T: keep these cases apart
            // even when their values coincide. An empty string means the row joins the
            // regrouping's default sales bucket.
            string type = row.TextOrEmpty("compteVente");
            if (!string.IsNullOrEmpty(type))
            {
                return "C:" + type;
            }
            decimal rate = RateOf(row);
            // Category 4 lines with a margin account form their own unsplit group, matching
            // SalesAccount, which sends them to that account.
            if (CategoryOf(row) == 4 && CategoryAccount(mapping, "produitMarge" + RateCompact(rate), row) != null)
            {
                return "M:";
            }
            string goods = GoodsSplitCode(row, mapping, rate);
            if (goods != null)
            {
                return "S:" + goods;
            }
            string body = row.TextOrEmpty("typeBien");
            // Per-type keys are used only when the plan has a code built as produit, typeBien,
            // underscore and compact rate, such as produitX_20 for type X at 0.2.
            if (string.IsNullOrEmpty(body) || !mapping.Comptes.Any(c => c.Code == "produit" + body + "_" + RateCompact(rate)))
            {
                return string.Empty;
            }
            return "T:" + body;
        }

        /// <summary>Code du plan distingué par son origine pour ce taux, ou null
        /// (fabriqué ou revendu) ; seules les lignes de biens sont concernées.</summary>
        private static string GoodsSplitCode(ExportRow row, ExportMapping mapping, decimal rate)
        {
            // Only category 1 or uncategorised rows qualify. typeBien 701 maps to produitFabrique
            // and 707 to produitRevendu, and the code is returned only when the plan holds it at
            // this rate, for example produitRevendu20 at 0.2.
            int? category = CategoryOf(row);
            if (category != null && category.Value != 1)
            {
                return null;
            }
            string origin = row.TextOrEmpty("typeBien");
            string code = origin == "701" ? "produitFabrique" : origin == "707" ? "produitRevendu" : null;
            return code != null && mapping.Comptes.Any(c => c.Code == code + RateCompact(rate)) ? code : null;
        }

        private static string SalesAccount(string code, decimal rate, ExportRow row, ExportMapping mapping)
        {
            // A literal compteVente on the row wins over any plan lookup; it is returned as
            // written, and RunRule cleans it afterwards.
            string literal = row.TextOrEmpty("compteVente");
            if (!string.IsNullOrEmpty(literal))
            {
                return literal;
            }
            // The margin and origin splits apply only to the produitBiens token; other sales
            // tokens go straight to the per-type or per-rate account.
            if (code == "produitBiens")
            {
                if (CategoryOf(row) == 4)
                {
                    string margin = CategoryAccount(mapping, "produitMarge" + RateCompact(rate), row);
                    if (margin != null)
                    {
                        return margin;
                    }
                }
            }
            string origin = code == "produitBiens" ? GoodsSplitCode(row, mapping, rate) : null;
            if (origin != null)
            {
                return Param(mapping, origin + RateCompact(rate), row);
            }
            // Falls back to code plus compact rate when no per-type account exists, and Param
            // throws if that is absent too. With an empty typeBien, the probe is produit_ plus the
            // rate, such as produit_20.
            string byType = "produit" + row.TextOrEmpty("typeBien") + "_" + RateCompact(rate);
            return Param(mapping, mapping.Comptes.Any(c => c.Code == byType) ? byType : code + RateCompact(rate), row);
        }

        private static bool IsSale(AccountingEntry e)
        {
            // Entries are recognised by their unresolved model: "{produitBiens@taux}" counts,
            // while a literal account number never does.
            return (e.ModeleCompte ?? string.Empty).StartsWith("{", StringComparison.Ordinal)
                && IsSalesCode(e.ModeleCompte.TrimStart('{'));
        }

        /// <summary>Compte auxiliaire du tiers : son compte client s'il est
        /// renseigné, sinon la souche suivie de son identité (lettres et
        /// chiffres), 17 caractères au plus.</summary>
        private static string Auxiliary(ExportRow row, ExportMapping mapping)
        {
            // An empty identity or a null row gives an empty account. Otherwise the row's client
            // account wins; failing that, the prefix is followed by the identity uppercased with
            // everything but letters and digits removed, cut to 17 characters. For example,
            // identity "ab-12 c" with the default prefix gives "411AB12C".
            string identity = row == null ? string.Empty : row.Text("auxiliaire");
            if (string.IsNullOrEmpty(identity))
            {
                return string.Empty;
            }
            string client = row.TextOrEmpty("compteClient");
            if (!string.IsNullOrWhiteSpace(client))
            {
                return AccountNumber.Clean(client);
            }
            string prefix = AuxiliaryPrefix(mapping);
            string core = new string(identity.ToUpperInvariant().Where(char.IsLetterOrDigit).ToArray());
            string output = prefix + core;
            return output.Length <= 17 ? output : output.Substring(0, 17);
        }

        /// <summary>Souche des comptes auxiliaires, modifiable par mapping ; 411 à défaut.</summary>
        internal static string AuxiliaryPrefix(ExportMapping mapping)
        {
            // The prefix is the Numero of the plan entry coded auxiliairePrefixe; a missing entry
            // or empty number falls back to 411.
            string value = mapping.Comptes.FirstOrDefault(c => c.Code == "auxiliairePrefixe")?.Numero;
            return string.IsNullOrEmpty(value) ? "411" : AccountNumber.Clean(value);
        }

        private static System.DateTime SaleDayOf(AccountingEntry entry)
        {
            // The day a sale belongs to: the activity day when RunRule stored one, else the entry
            // date, with the time removed.
            return (entry.ActivityDay ?? entry.Date).Date;
        }

        /// <summary>
        /// Compares, for each Z report, the TotalDue of eligible sales lines with the net credit
        /// exported on sales and VAT accounts for that report. Each report whose difference exceeds
        /// 0.005 is listed.
        /// </summary>
        private static List<string> ZGaps(ExportMapping mapping, AccountingRunResult result, ExportFamilyReader reader)
        {
            // VAT accounts are the cleaned numbers of every plan account of nature tva, matched
            // against the entries' resolved accounts.
            HashSet<string> taxes = new HashSet<string>(
                mapping.Comptes.Where(c => c.Nature == "tva").Select(c => AccountNumber.Clean(c.Numero)),
                StringComparer.Ordinal);
            Dictionary<string, decimal> exported = result.Entries
                .Where(e => (IsSale(e) || taxes.Contains(e.Compte)) && !string.IsNullOrEmpty(e.Rapport))
                .GroupBy(e => e.Rapport)
                .ToDictionary(g => g.Key, g => g.Sum(e => e.Credit - e.Debit));
            // Sales lines sharing any bit with this mask are left out of the comparison, as are
            // deposit-ticket lines, gift cards, off-sales lines and lines without a report number.
            int excluded = 0xC00060;
            // For example, a report with 100.00 of sales and 99.98 exported is listed as "Z <unit>
            // : ventes 100.00, export 99.98".
            return reader.Rows("LigneVente")
                .Where(r => !IsDeposit((r.Ticket?.Source as TicketFact)?.Nature))
                .Select(r => new { Line = r.Source as SalesDetailLine, Unit = r.Text("rapport") })
                .Where(x => x.Line != null && (x.Line.xFlags & excluded) == 0
                    && !x.Line.GiftCard && !x.Line.OffSales && !string.IsNullOrEmpty(x.Line.ReportNumber))
                .GroupBy(x => x.Unit)
                .Select(g => new
                {
                    Z = g.Key,
                    Sales = g.Sum(x => x.Line.TotalDue),
                    Export = exported.TryGetValue(g.Key, out decimal e) ? e : 0m
                })
                .Where(z => Math.Abs(z.Sales - z.Export) > 0.005m)
                .Select(z => "Z " + z.Z + " : ventes " + z.Sales.ToString("0.00", CultureInfo.InvariantCulture)
                    + ", export " + z.Export.ToString("0.00", CultureInfo.InvariantCulture))
                .ToList();
        }

        /// <summary>
        /// Rapprochement avec le récapitulatif quotidien : ventes et TVA exportées
        /// regroupées par jour, catégorie et taux, comparées aux lignes déclarées.
        /// Les jours rectifiés sont écartés.
        /// </summary>
        private static string Revenue103Gaps(ExportMapping mapping, AccountingRunResult result, ExportFamilyReader reader)
        {
            List<Revenue103Fact> declared = reader.Revenue103;
            System.DateTime? offSalesFrom = reader.OffSalesExcludedFrom;
            // Debours entries count as sales only before the off-sales cutoff day when the reader
            // gives one; without a cutoff they always count.
            System.Func<AccountingEntry, bool> sale = e => IsSale(e)
                || e.ModeleCompte == "{debours}" && (!offSalesFrom.HasValue || SaleDayOf(e) < offSalesFrom.Value.Date);
            HashSet<string> taxes = new HashSet<string>(
                mapping.Comptes.Where(c => c.Nature == "tva").Select(c => AccountNumber.Clean(c.Numero)),
                StringComparer.Ordinal);
            // A day with any rectified declared line is left out entirely, even if other lines of
            // that day are not rectified.
            HashSet<System.DateTime> rectified = new HashSet<System.DateTime>(declared.Where(f => f.Rectified).Select(f => f.ActivityDay.Date));
            HashSet<System.DateTime> days = new HashSet<System.DateTime>(declared.Where(f => !rectified.Contains(f.ActivityDay.Date)).Select(f => f.ActivityDay.Date));
            // Only categories 1 to 3 are reconciled; a null category fails both comparisons.
            System.Func<int?, bool> compared = c => c >= 1 && c <= 3;
            // Taux en pour cent, à deux décimales.
            System.Func<decimal, decimal> percent = r => Math.Round(r * 100, 2);
            // Text key shared by deposit moves and piece counts: the day as yyyyMMdd, the category
            // and the percentage rate, joined by bars.
            System.Func<System.DateTime, int, decimal, string> key = (day, category, rate) => day.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "|" + category + "|" + rate.ToString(CultureInfo.InvariantCulture);
            // Deposit moves are sales rows on deposit tickets, rows whose source is not a sales
            // detail line, and lines that deduct a deposit.
            List<DepositMove> depositMoves = reader.Rows("LigneVente")
                .Where(r =>
                {
                    // Mouvements d'acompte : lignes des tickets d'acompte, et
                    // lignes de vente qui déduisent un acompte.
                    if (IsDeposit((r.Ticket?.Source as TicketFact)?.Nature))
                    {
                        return true;
                    }
                    SalesDetailLine deposit = r.Source as SalesDetailLine;
                    if (deposit == null)
                    {
                        return true;
                    }
                    return (deposit.xFlags & (int)ESalesOrderDetailFlags.IsDepositDeduction) != 0;
                })
                .Select(r =>
                {
                    SalesDetailLine deposit = r.Source as SalesDetailLine;
                    bool consumed = deposit != null && (deposit.xFlags & (int)ESalesOrderDetailFlags.IsDepositDeduction) != 0;
                    // These rows must carry jour, categorie and taux virtuals of fitting types,
                    // since they are read by cast and conversion.
                    System.DateTime day = ((System.DateTime)r.Virtuals["jour"]).Date;
                    return new DepositMove()
                    {
                        Key = key(day, (int)r.Virtuals["categorie"], percent(Convert.ToDecimal(r.Virtuals["taux"], CultureInfo.InvariantCulture))),
                        Day = day,
                        // Une déduction est rattachée au ticket de l'acompte qu'elle consomme.
                        Number = consumed ? deposit.DepositTicketNumber : (r.Ticket?.Source as TicketFact)?.ReceiptNumber ?? deposit?.ReceiptNumber,
                        Deducted = consumed,
                        Base = r.Amounts.TryGetValue("HT", out decimal baseAmount) ? baseAmount : 0
                    };
                }).ToList();
            // Any deposit move on a day, category and rate marks that whole reconciliation row as
            // possibly explained by deposits.
            HashSet<string> deposits = new HashSet<string>(depositMoves.Select(m => m.Key));
            // Counts distinct pieces per row key; each extra piece widens the comparison tolerance
            // by one cent.
            Dictionary<string, int> pieceCounts = result.Entries.Where(e => sale(e) && e.Categorie.HasValue && e.Taux.HasValue)
                .GroupBy(e => key(SaleDayOf(e), e.Categorie.Value, percent(e.Taux.Value))).ToDictionary(g => g.Key, g => g.Select(e => e.Piece).Distinct().Count());
            // Exported totals per day, category and rate: index 0 is the net credit on sales,
            // index 1 the net credit on VAT accounts. Entries with Canal 2 are left out, and
            // deposit VAT (model {tvaSurAcompte}) is kept off the tax side.
            var exported = result.Entries
                .Where(e => compared(e.Categorie) && e.Taux.HasValue && e.Canal != 2 && days.Contains(SaleDayOf(e))
                    && (sale(e) || taxes.Contains(e.Compte) && e.ModeleCompte != "{tvaSurAcompte}"))
                .GroupBy(e => new { Day = SaleDayOf(e), Category = e.Categorie.Value, Rate = percent(e.Taux.Value) })
                .ToDictionary(g => g.Key, g => new[] { g.Where(sale).Sum(e => e.Credit - e.Debit), g.Where(e => taxes.Contains(e.Compte)).Sum(e => e.Credit - e.Debit) });
            // Ventes différées ajoutées à l'export de leur jour.
            foreach (var g in reader.DeferredSales()
                .Where(d => compared(d.Category) && days.Contains(d.Day.Date))
                .GroupBy(d => new { Day = d.Day.Date, Category = d.Category, Rate = percent(d.Rate) }))
            {
                decimal[] previous;
                // Deferred sales add their base and tax to the exported totals of their day,
                // creating the row when no entry existed.
                decimal[] totals = exported.TryGetValue(g.Key, out previous) ? previous : new[] { 0m, 0m };
                exported[g.Key] = new[] { totals[0] + g.Sum(d => d.Base), totals[1] + g.Sum(d => d.Tax) };
            }
            // Declared rates are only rounded, not multiplied by 100 as the exported ones are, so
            // both sides share a key only when the declared rate is already in percent.
            var declared_totals = declared.Where(f => compared(f.OperationCategory) && days.Contains(f.ActivityDay.Date))
                .GroupBy(f => new { Day = f.ActivityDay.Date, Category = f.OperationCategory, Rate = Math.Round(f.TaxRate, 2) })
                .ToDictionary(g => g.Key, g => new[] { g.Sum(f => f.BaseAmount), g.Sum(f => f.TaxAmount) });
            // Every key present on either side yields a row, with a missing side counting as zero,
            // ordered by day, category and then rate.
            List<Reconciliation103Row> rows = exported.Keys.Union(declared_totals.Keys).OrderBy(k => k.Day).ThenBy(k => k.Category).ThenBy(k => k.Rate)
                .Select(k =>
                {
                    decimal[] export, declared_row;
                    // export takes the exported pair through the out variable; declared_row is
                    // then overwritten with the declared pair.
                    export = exported.TryGetValue(k, out declared_row) ? declared_row : new[] { 0m, 0m };
                    declared_row = declared_totals.TryGetValue(k, out declared_row) ? declared_row : new[] { 0m, 0m };
                    int pieces;
                    int count = pieceCounts.TryGetValue(key(k.Day, k.Category, k.Rate), out pieces) ? pieces : 0;
                    // Tolerance example: three distinct pieces give 0.005 + 0.01 × 2 = 0.025; with
                    // zero or one piece for the key it stays 0.005.
                    decimal tolerance = 0.005m + 0.01m * Math.Max(0, count - 1);
                    bool base_gap = Math.Abs(export[0] - declared_row[0]) > tolerance;
                    bool tax_gap = Math.Abs(export[1] - declared_row[1]) > tolerance;
                    // Un écart de HT sur une ligne portant des mouvements d'acompte
                    // est expliqué par ceux-ci ; il ne compte pas comme écart.
                    bool by_deposit = deposits.Contains(key(k.Day, k.Category, k.Rate));
                    // A VAT gap always counts. A base gap counts only when no deposit move shares
                    // the key; otherwise, if VAT matches, the row is marked Justified instead.
                    bool gap = (base_gap && !by_deposit) || tax_gap;
                    return new Reconciliation103Row()
                    {
                        Day = k.Day, Category = k.Category, Rate = k.Rate,
                        ExportBase = export[0], DeclaredBase = declared_row[0],
                        ExportTax = export[1], DeclaredTax = declared_row[1],
                        Gap = gap, Justified = !gap && base_gap,
                        Reason = Reason103(key(k.Day, k.Category, k.Rate), export, declared_row, base_gap && !by_deposit, tax_gap, base_gap && by_deposit, depositMoves)
                    };
                }).ToList();
            // The reconciliation table is replaced rather than appended, so running the control
            // twice keeps one set of rows.
            result.Reconciliation103.Clear();
            result.Reconciliation103.AddRange(rows);
            List<string> details = rows.Where(r => r.Gap).Select(g => g.Day.ToString("dd/MM", CultureInfo.InvariantCulture) + " cat. " + g.Category + " " + g.Rate.ToString("0.##", CultureInfo.InvariantCulture)
                + " % : HT " + g.ExportBase.ToString("0.00", CultureInfo.InvariantCulture) + " / rapport " + g.DeclaredBase.ToString("0.00", CultureInfo.InvariantCulture)
                + ", TVA " + g.ExportTax.ToString("0.00", CultureInfo.InvariantCulture) + " / rapport " + g.DeclaredTax.ToString("0.00", CultureInfo.InvariantCulture)).ToList();
            // Returns OK, or the gap count with the first gap described as "dd/MM cat. c r % : HT
            // … / rapport …, TVA … / rapport …".
            return details.Count == 0 ? "OK" : details.Count + " écart(s) avec le rapport quotidien, ex. " + details[0];
        }

        /// <summary>
        /// Motif d'une ligne de rapprochement : HT non expliqué, écart de TVA,
        /// ou les acomptes encaissés ou déduits qui expliquent l'écart de HT,
        /// décrits avec leur ticket ; à défaut un arrondi.
        /// </summary>
        private static string Reason103(string rowKey, decimal[] export, decimal[] declared, bool baseGap, bool taxGap,
            bool byDeposit, List<DepositMove> moves)
        {
            // Amounts print with the French culture, so 50.5 shows as "50,50".
            CultureInfo french = CultureInfo.GetCultureInfo("fr-FR");
            List<string> reasons = new List<string>();
            if (baseGap)
            {
                reasons.Add("HT NON EXPLIQUÉ");
            }
            if (taxGap)
            {
                reasons.Add("TVA : EXPORT " + export[1].ToString("0.00", french) + ", RAPPORT " + declared[1].ToString("0.00", french));
            }
            if (byDeposit)
            {
                // Deposit moves of this row key are grouped by ticket number, with a null number
                // as an empty one. Tickets whose HT nets to zero are dropped, and the rest are
                // described in ordinal ticket order.
                foreach (IGrouping<string, DepositMove> deposit in moves.Where(m => m.Key == rowKey).GroupBy(m => m.Number ?? string.Empty)
                    .Where(g => g.Sum(m => m.Base) != 0).OrderBy(g => g.Key, StringComparer.Ordinal))
                {
                    // Le mouvement de sens opposé le plus ancien du même ticket situe l'autre bout de l'acompte.
                    bool received = deposit.Sum(m => m.Base) > 0;
                    // For a received deposit, the earliest deduction of the same ticket gives the
                    // sale day; for a deduction, the earliest receipt gives the payment day. This
                    // search spans every row key, not just this one. A ticket netting 50 HT
                    // received, with a deduction found, reads "ACOMPTE <n> ENCAISSÉ, VENTE LE
                    // dd/MM (50,00 HT)".
                    System.DateTime? related = moves.Where(m => m.Number == deposit.Key && m.Deducted == received)
                        .Select(m => (System.DateTime?)m.Day).OrderBy(d => d).FirstOrDefault();
                    string description = "ACOMPTE " + deposit.Key + (received ? " ENCAISSÉ, " : " DÉDUIT, ");
                    description += received
                        ? (related.HasValue ? "VENTE LE " + related.Value.ToString("dd/MM", french) : "VENTE NON CLOSE")
                        : (related.HasValue ? "ENCAISSÉ LE " + related.Value.ToString("dd/MM", french) : "ENCAISSÉ AVANT LA PÉRIODE");
                    reasons.Add(description + " (" + Math.Abs(deposit.Sum(m => m.Base)).ToString("0.00", french) + " HT)");
                }
            }
            // When no other reason was added but the figures differ, the row is labelled ARRONDI;
            // equal figures with no reason give null.
            if (reasons.Count == 0 && (export[0] != declared[0] || export[1] != declared[1]))
            {
                reasons.Add("ARRONDI");
            }
            return reasons.Count == 0 ? null : string.Join(" ; ", reasons);
        }

        /// <summary>Ticket d'acompte ou d'arrhes.</summary>
        private static bool IsDeposit(string nature)
        {
            // The comparison ignores case; a null nature matches neither value.
            return string.Equals(nature, "ACOMPTE", StringComparison.OrdinalIgnoreCase)
                || string.Equals(nature, "ARRHES", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Pièces où le débit et le crédit ne s'équilibrent pas.</summary>
        internal static List<string> Imbalances(List<AccountingEntry> entries, decimal tolerance)
        {
            // Pieces are grouped by journal, date and piece through PieceKey. For example, debits
            // of 100.00 against credits of 99.99 differ by 0.01, which is reported at tolerance
            // 0.005 but not at 0.01, since the test is strictly greater.
            return entries.GroupBy(e => AccountingEntry.PieceKey(e.Journal, e.Date, e.Piece))
                .Where(g => Math.Abs(g.Sum(e => e.Debit) - g.Sum(e => e.Credit)) > tolerance)
                .Select(g => g.Key + " : " + (g.Sum(e => e.Debit) - g.Sum(e => e.Credit)).ToString("0.00", CultureInfo.InvariantCulture))
                .ToList();
        }

        /// <summary>
        /// Part du solde d'un compte d'attente que le contrôle peut légitimement
        /// expliquer : pour les acomptes, les déductions d'acomptes encaissés sur
        /// des tickets hors période ; pour la TVA en attente, les débits des
        /// factures réglées mais émises avant la période.
        /// </summary>
        private static decimal OpeningAllowance(string code, string model, AccountingRunResult result, ExportFamilyReader reader)
        {
            switch (code)
            {
                case "acomptesRecus":
                case "tvaSurAcompte":
                {
                    // Received deposits are measured on TTC and deposit VAT on TVA. Each deduction
                    // line whose deposit ticket lies outside the period adds its absolute amount.
                    string amount = code == "acomptesRecus" ? "TTC" : "TVA";
                    return reader.Rows("LigneVente")
                        .Where(r =>
                        {
                            SalesDetailLine line = r.Source as SalesDetailLine;
                            return line != null && (line.xFlags & (int)ESalesOrderDetailFlags.IsDepositDeduction) != 0
                                && !string.IsNullOrEmpty(line.DepositTicketNumber)
                                && !reader.IsPeriodTicket(line.DepositTicketNumber);
                        })
                        .Sum(r => Math.Abs(r.Amounts[amount]));
                }
                case "tvaEnAttente":
                {
                    // Invoices paid in the period but not issued in it: their debits on this
                    // pending-VAT model make up the allowance.
                    HashSet<string> bills = reader.PeriodBillNumbers();
                    HashSet<string> earlier = new HashSet<string>(
                        reader.Rows("ReglementFacture").Select(r => (r.Source as InvoicePaymentFact)?.InvoiceNumber)
                            .Where(n => !string.IsNullOrEmpty(n) && !bills.Contains(n)),
                        StringComparer.Ordinal);
                    return result.Entries.Where(e => e.ModeleCompte == model && e.Debit > 0 && earlier.Contains(e.Piece)).Sum(e => e.Debit);
                }
                default:
                    // Other codes get no allowance.
                    return 0;
            }
        }

        /// <summary>
        /// Turns one control into a status line prefixed with its Id. The type is matched
        /// case-insensitively, and an unknown type yields a message rather than an exception.
        /// </summary>
        private static string RunControl(
            ExportControl control, ExportMapping mapping, AccountingRunResult result,
            ExportFamilyReader reader, HashSet<string> checkedAccounts)
        {
            string label = control.Id + " : ";
            switch ((control.Type ?? string.Empty).ToLowerInvariant())
            {
                case "equilibre":
                {
                    // The default tolerance is 0.01, overridable by a tolerance parameter in
                    // invariant format such as "0.02"; an unreadable value keeps the default.
                    decimal tolerance = 0.01m;
                    string value;
                    decimal parsed;
                    if (control.Parametres != null && control.Parametres.TryGetValue("tolerance", out value)
                        && decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out parsed))
                    {
                        tolerance = parsed;
                    }
                    List<string> gaps = Imbalances(result.Entries, tolerance);
                    return label + (gaps.Count == 0 ? "OK"
                        : gaps.Count + " pièce(s) déséquilibrée(s), ex. " + gaps[0]);
                }
                case "solde_compte":
                {
                    string code;
                    if (control.Parametres == null || !control.Parametres.TryGetValue("compte", out code))
                    {
                        return label + "paramètre « compte » absent";
                    }
                    // An unknown code makes Param throw out of the control loop, which Run does
                    // not catch. Because no row is given, an auxiliary code resolves to an empty
                    // number here.
                    string number = Param(mapping, code, null);
                    int side;
                    if (OpenBalanceSides.TryGetValue(code, out side))
                    {
                        string model = "{" + code + "}";
                        // Received deposits are summed by resolved account number, other waiting
                        // accounts by their model token. The balance is multiplied by the side;
                        // the allowance is subtracted only when that product exceeds 0.005, and
                        // the control passes when the remainder is at most 0.005. For
                        // tvaSurAcompte (side −1), a net credit of 30.00 gives 30.00, which passes
                        // only with an allowance of at least 29.995.
                        decimal solde = result.Entries.Where(e => code == "acomptesRecus" ? e.Compte == number : e.ModeleCompte == model)
                            .Sum(e => e.Debit - e.Credit);
                        return label + ((side * solde - (side * solde > 0.005m ? OpeningAllowance(code, model, result, reader) : 0) <= 0.005m)
                            ? "OK" : "solde " + solde.ToString("0.00", CultureInfo.InvariantCulture) + " sur " + number);
                    }
                    // An account number already checked by an earlier control of this run reports
                    // OK without a second computation; open-balance codes return before this
                    // deduplication.
                    if (!checkedAccounts.Add(number ?? string.Empty))
                    {
                        return label + "OK";
                    }
                    // Plain accounts must net to zero within 0.005.
                    decimal balance = result.Entries.Where(e => e.Compte == number).Sum(e => e.Debit - e.Credit);
                    return label + (Math.Abs(balance) <= 0.005m ? "OK"
                        : "solde " + balance.ToString("0.00", CultureInfo.InvariantCulture) + " sur " + number);
                }
                case "rapprochement_10_3":
                    return label + Revenue103Gaps(mapping, result, reader);
                case "reglements_declares":
                {
                    // Mode du §6 : règlements déclarés au rapport. La comparaison déclaré / écritures est
                    // faite par les règles EcartReglement ; ce contrôle rappelle seulement les jours
                    // où il n'y a pas eu de comptage.
                    List<System.DateTime> uncounted = reader.DeclaredPayments
                        ? reader.DaysWithoutCount()
                        : new List<System.DateTime>();
                    // When payments are not declared, no day is listed and the control reports OK.
                    return label + (uncounted.Count == 0 ? "OK"
                        : uncounted.Count + " jour(s) sans comptage, règlements pris aux tickets, ex. " + uncounted[0].ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                }
                case "rapprochement_z":
                {
                    // Chaque Z doit avoir les mêmes ventes que son export.
                    List<string> gaps = ZGaps(mapping, result, reader);
                    return label + (gaps.Count == 0 ? "OK" : gaps.Count + " Z en écart avec l'export, ex. " + gaps[0]);
                }
                default:
                    return label + "type de contrôle non géré (" + control.Type + ")";
            }
        }

        /// <summary>
        /// One deposit receipt or deduction line. Key is the day, category and rate reconciliation
        /// key, Number the deposit ticket it belongs to, Deducted whether it consumes a deposit,
        /// and Base its HT (0 when absent); Reason103 sums Base per ticket.
        /// </summary>
        private sealed class DepositMove
        {
            public string Key { get; set; }

            public System.DateTime Day { get; set; }

            public string Number { get; set; }

            public bool Deducted { get; set; }

            public decimal Base { get; set; }
        }
    }
}
