/*
 * Converts a V4 accounting configuration into an export mapping. The shipped mapping is
 * deep-copied through a serialization round trip, and V4 lines then overwrite or add accounts in
 * the copy. Product accounts come per goods type and rate, VAT accounts per rate, five single
 * accounts from fixed group/key pairs, and payment-mode accounts from REGTIC. Every account change
 * goes through Set, which records the code in a shared set and appends a "code = numero" note.
 * That set lets Mode tell an account already rewritten during this call from one still holding its
 * shipped values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.Objects.Accounting
{
    /// <summary>
    /// Projette le plan de comptes V4 persisté dans le mapping actif, sans inventer d'équivalent comptable.
    /// </summary>
    public static class AccountingV4Conversion
    {
        public static ExportMapping Convert(ExportMapping shipped, AccountingConfigV4 v4, List<string> notes)
        {
            // la migration doit modifier la configuration, pas son modèle livré.
            ExportMapping mapping = ExportMappingFile.Parse(ExportMappingFile.Serialize(shipped));
            // Codes that Set has touched during this call, compared ordinally.
            var converted = new HashSet<string>(StringComparer.Ordinal);

            // un compte de produit par type de bien et par taux.
            foreach (AccountingConfigLineV4 x in v4.GetConfigLines("HTREC").Where(Filled))
            {
                // Example: the key "70120" gives goods type "701" and rate 20, written into the
                // account "produit701_" followed by the compact rate.
                if (TrySplit(x.Key, out string goods, out decimal rate))
                {
                    Set(mapping, "produit" + goods + "_" + AccountingMappingEngine.RateCompact(rate), x, notes, converted);
                }
            }

            // le mapping garde un compte de TVA par taux : le type de bien 707 l'emporte, puis 701.
            foreach (var group in v4.GetConfigLines("TVAREC").Where(Filled).Select(l =>
            {
                // Keys that do not split into a goods type and a rate are dropped before grouping
                // by rate.
                return TrySplit(l.Key, out string goods, out decimal rate) ? new { Line = l, Type = goods, Rate = rate } : null;
            }).Where(x => x != null).GroupBy(x => x.Rate))
            {
                // Within one rate, 707 wins, then 701, then the first other line in V4 order,
                // since the ordering is stable.
                var choice = group.OrderBy(x => x.Type == "707" ? 0 : x.Type == "701" ? 1 : 2).First();
                if (group.Select(x => x.Line.CompteNum).Distinct().Count() > 1)
                {
                    notes.Add("TVA " + AccountingMappingEngine.RatePercent(group.Key) + " % : plusieurs comptes selon le type de bien dans V4, "
                        + choice.Line.CompteNum + " retenu");
                }
                Set(mapping, "tva" + AccountingMappingEngine.RateCompact(group.Key), choice.Line, notes, converted);
            }

            // Each single account is set only when its V4 line exists with a key and a number. The
            // same V4 key 758 feeds two codes through two different groups.
            Single(mapping, v4, "ECART", "658", "ecartCaisseCharge", notes, converted);
            Single(mapping, v4, "ECART", "758", "ecartCaisseProduit", notes, converted);
            Single(mapping, v4, "POURBOIRE", "421", "pourboires", notes, converted);
            Single(mapping, v4, "EXCEDENT", "758", "excedents", notes, converted);
            Single(mapping, v4, "AUTIERSCDT", "467", "debours", notes, converted);
            foreach (AccountingConfigLineV4 line in v4.GetConfigLines("REGTIC").Where(Filled))
            {
                Mode(mapping, line, notes, converted);
            }
            return mapping;
        }

        private static bool Filled(AccountingConfigLineV4 line)
        {
            return line != null && !string.IsNullOrWhiteSpace(line.Key) && !string.IsNullOrWhiteSpace(line.CompteNum);
        }

        private static bool TrySplit(string key, out string goodsType, out decimal rate)
        {
            // The first three characters form the goods type, and the rest is parsed as an
            // invariant decimal: "7015.5" gives "701" and 5.5. A key of three characters or fewer
            // fails.
            goodsType = key.Length >= 3 ? key.Substring(0, 3) : string.Empty;
            rate = 0;
            return goodsType.Length == 3 && decimal.TryParse(key.Substring(3), NumberStyles.Float, CultureInfo.InvariantCulture, out rate);
        }

        private static void Single(ExportMapping m, AccountingConfigV4 v4, string group, string key, string code, List<string> notes, HashSet<string> converted)
        {
            AccountingConfigLineV4 line = v4.GetConfigLine(group, key);
            if (Filled(line))
            {
                Set(m, code, line, notes, converted);
            }
        }

        /// <summary>Un mode de règlement V4 : reprend le compte du mode déjà présent, sinon crée un compte dédié.</summary>
        private static void Mode(ExportMapping m, AccountingConfigLineV4 line, List<string> notes, HashSet<string> converted)
        {
            // A mode matches when its raw type or its canonical label equals the V4 label or that
            // label's alternative. The default "*" line is never matched.
            string label = line.Key.Trim();
            string alternative = PaymentType.GetAlternativeLabel(label);
            // compare le mode par son libellé canonique : un mapping ancien porte « Espece », un nouveau « Espèce » (ou le code « cash »),
            // et V4 « Especes » : aucun des trois ne doit manquer, sinon une copie s'ajoute à chaque conversion.
            ExportModeAccount mode = m.Modes.FirstOrDefault(x => x.Type != "*"
                && (Same(x.Type, label) || Same(PaymentType.GetPaymentTypeLabel(x.Type), label) || Same(PaymentType.GetPaymentTypeLabel(x.Type), alternative)));
            ExportAccount existing = mode == null ? null : m.Comptes.FirstOrDefault(c => c.Code == mode.Compte);
            // The existing account is reused unless it was already converted in this call with
            // another number. This stops two V4 modes that share one mapped account from
            // overwriting each other; the second mode gets its own account instead.
            if (existing != null && (!converted.Contains(existing.Code) || existing.Numero == line.CompteNum.Trim()))
            {
                Set(m, existing.Code, line, notes, converted);
                return;
            }
            // Example: "Carte bleue" gives the code "modeCARTEBLEUE".
            string code = "mode" + new string(label.ToUpperInvariant().Where(char.IsLetterOrDigit).ToArray());
            Set(m, code, line, notes, converted);
            // With no matching mode a new one is added; otherwise the matched mode is pointed at
            // the new account.
            if (mode == null)
            {
                m.Modes.Add(new ExportModeAccount { Type = label, Compte = code });
            }
            else
            {
                mode.Compte = code;
            }
        }

        private static void Set(ExportMapping m, string code, AccountingConfigLineV4 line, List<string> notes, HashSet<string> converted)
        {
            // The code is recorded even when the number turns out unchanged, so Mode still sees it
            // as converted.
            converted.Add(code);
            string numero = line.CompteNum.Trim();
            ExportAccount target = m.Comptes.FirstOrDefault(c => c.Code == code);
            if (target == null)
            {
                target = new ExportAccount { Code = code };
                m.Comptes.Add(target);
            }
            else if (target.Numero == numero)
            {
                // When the number is unchanged, the label and nature are left as they are and no
                // note is written.
                return;
            }
            target.Numero = numero;
            // The V4 label wins when present; otherwise the existing label is kept, or the number
            // if there is none.
            target.Libelle = string.IsNullOrWhiteSpace(line.CompteLib) ? target.Libelle ?? numero : line.CompteLib.Trim();
            // une nature absente, ou qui contredit la classe du numéro, est déduite du numéro.
            if (string.IsNullOrEmpty(target.Nature) || !ExportMappingFile.ClassMatches(target.Nature, numero))
            {
                target.Nature = NatureOf(numero);
            }
            notes.Add(code + " = " + numero);
        }

        private static string NatureOf(string number)
        {
            // Nature comes from the first digit: 5, 6, 7 and 1 map to treasury, charge, product
            // and debt. Anything else, including an empty number, is a receivable, so "411000"
            // becomes "creance".
            switch (number.Length > 0 ? number[0] : ' ')
            {
                case '5': return "tresorerie";
                case '6': return "charge";
                case '7': return "produit";
                case '1': return "dette";
                default: return "creance";
            }
        }

        private static bool Same(string a, string b)
        {
            // Null counts as empty, and both sides are trimmed and compared ignoring case.
            return string.Equals((a ?? string.Empty).Trim(), (b ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
