/*
 * Builds French plain-text reports for a mass action on open customer orders, from lines that each
 * mark an order as accepted or refused and, if accepted, whether it must be handled one by one.
 * Build and BuildPreview share one layout: a count header, then refusals grouped by message with
 * the most frequent first, a blank line, and per-order detail lines capped at maxDetail with a "…
 * ET n AUTRES" tail. BuildPreview adds the OneByOneReason sentence, and BuildPreviewTitle supplies
 * the question shown above a preview. BuildFinal compares the final lines with the preview lines
 * and with the set of order ids finished one by one, and returns null when there is nothing to
 * report. Every list argument treats null as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Brimera.Objects
{
    /// <summary>
    /// Texts for mass actions on open customer orders: preview, report and final summary.
    /// </summary>
    public static class OpenCustomerOrderBatchReport
    {
        /// <summary>Full end-of-batch report (success + one-by-one + refusals).</summary>
        public static string Build(
            string action,
            IList<OpenCustomerOrderBatchLine> lines,
            int maxDetail = int.MaxValue)
        {
            // A null list becomes empty, so all counts are zero and only the header lines and a
            // blank line are produced.
            lines = lines ?? new List<OpenCustomerOrderBatchLine>();

            // These three filters split the lines into mass-accepted, one-by-one-accepted and
            // refused, and each line falls into exactly one of them.
            int enMasse = lines.Count(l => l.Accepted && !l.OneByOne);
            int unParUn = lines.Count(l => l.Accepted && l.OneByOne);
            var refusees = lines.Where(l => !l.Accepted).ToList();

            var sb = new StringBuilder();
            // The plural "S" is added only when the count is above 1, so 0 gives "0 COMMANDE".
            sb.AppendLine(action + " : " + lines.Count.ToString() + " COMMANDE" + (lines.Count > 1 ? "S" : ""));
            // The one-by-one part is left out when its count is zero.
            sb.AppendLine("ACCEPTÉES : " + enMasse.ToString()
                + (unParUn > 0 ? " ; UNE PAR UNE : " + unParUn.ToString() : "")
                + " ; REFUSÉES : " + refusees.Count.ToString());

            // Null messages are grouped under the empty key. OrderByDescending is stable, so
            // groups with equal counts keep the order in which their first member appears.
            foreach (var grp in refusees
                .GroupBy(l => l.Message ?? "")
                .OrderByDescending(g => g.Count()))
            {
                // For example, three refusals with the same message print as "  3 × message".
                sb.AppendLine("  " + grp.Count().ToString() + " × " + grp.Key);
            }

            sb.AppendLine();

            // The 0/1 key puts refused lines before accepted ones, and OrderName sorts within each
            // block. With the default maxDetail, Take keeps every line.
            foreach (var line in lines
                .OrderBy(l => l.Accepted ? 1 : 0)
                .ThenBy(l => l.OrderName)
                .Take(maxDetail))
            {
                // Each line gets a marker: ✗ for refused, → for one by one, ✓ for accepted in
                // mass.
                string prefix = line.Accepted ? (line.OneByOne ? "→ " : "✓ ") : "✗ ";
                sb.AppendLine(prefix + line.OrderName + " : " + line.Message);
            }

            // For example, with 25 lines and maxDetail 20, the tail reads "… ET 5 AUTRES". With
            // maxDetail 0, only the tail is shown.
            if (lines.Count > maxDetail)
            {
                sb.AppendLine("… ET " + (lines.Count - maxDetail).ToString() + " AUTRES");
            }

            return sb.ToString();
        }

        /// <summary>Compact preview before a mass action.</summary>
        public static string BuildPreview(
            string action,
            IList<OpenCustomerOrderBatchLine> lines,
            int maxDetail = int.MaxValue,
            bool chained = true)
        {
            lines = lines ?? new List<OpenCustomerOrderBatchLine>();

            int enMasse = lines.Count(l => l.Accepted && !l.OneByOne);
            int unParUn = lines.Count(l => l.Accepted && l.OneByOne);
            var refusees = lines.Where(l => !l.Accepted).ToList();

            var sb = new StringBuilder();
            sb.AppendLine("EN MASSE : " + enMasse.ToString()
                + " ; UNE PAR UNE : " + unParUn.ToString()
                + " ; REFUSÉES : " + refusees.Count.ToString());

            // The explanation appears only when at least one order needs one-by-one handling, and
            // chained passes through unchanged.
            if (unParUn > 0)
            {
                sb.AppendLine(OneByOneReason(action, unParUn, chained));
            }

            foreach (var grp in refusees
                .GroupBy(l => l.Message ?? "")
                .OrderByDescending(g => g.Count()))
            {
                sb.AppendLine("  " + grp.Count().ToString() + " × " + grp.Key);
            }

            sb.AppendLine();

            foreach (var line in lines
                .OrderBy(l => l.Accepted ? 1 : 0)
                .ThenBy(l => l.OrderName)
                .Take(maxDetail))
            {
                string prefix = line.Accepted ? (line.OneByOne ? "→ " : "✓ ") : "✗ ";
                sb.AppendLine(prefix + line.OrderName + " : " + line.Message);
            }

            if (lines.Count > maxDetail)
            {
                sb.AppendLine("… ET " + (lines.Count - maxDetail).ToString() + " AUTRES");
            }

            return sb.ToString();
        }

        public static string BuildPreviewTitle(string action, int count)
        {
            return action + " " + count.ToString() + " COMMANDE" + (count > 1 ? "S" : "") + " : CONTINUER ?";
        }

        /// <summary>
        /// The sentence is chosen in this order: not chained gives "open from the list", action
        /// "ANNULER" gives "choose the refund for each", and anything else gives "handle in each
        /// order's screen". The singular or plural wording depends on count being above 1.
        /// </summary>
        public static string OneByOneReason(string action, int count, bool chained = true)
        {
            bool plural = count > 1;
            if (!chained)
            {
                return count.ToString()
                    + (plural
                        ? " COMMANDES NON TRAITÉES EN MASSE : À OUVRIR UNE PAR UNE DEPUIS LA LISTE"
                        : " COMMANDE NON TRAITÉE EN MASSE : À OUVRIR DEPUIS LA LISTE");
            }

            // This is an exact, case-sensitive string comparison, so "annuler" falls through to
            // the generic wording.
            if (action == "ANNULER")
            {
                return count.ToString()
                    + (plural
                        ? " COMMANDES AVEC ACOMPTE OU RÈGLEMENT : LE REMBOURSEMENT SE CHOISIT POUR CHACUNE"
                        : " COMMANDE AVEC ACOMPTE OU RÈGLEMENT : LE REMBOURSEMENT SE CHOISIT POUR ELLE");
            }

            return count.ToString()
                + (plural
                    ? " COMMANDES À TRAITER UNE PAR UNE, DANS L'ÉCRAN DE CHACUNE"
                    : " COMMANDE À TRAITER UNE PAR UNE, DANS SON ÉCRAN");
        }

        /// <summary>
        /// Final stop summary: what took effect, what was left for later, what failed.
        /// Order: done-in-mass, done-one-by-one, left (not done one-by-one), failed.
        /// Returns null when nothing was left, there is no note and the counts match the preview.
        /// </summary>
        public static string BuildFinal(
            string action,
            IList<OpenCustomerOrderBatchLine> preview,
            IList<OpenCustomerOrderBatchLine> lines,
            ISet<Guid> doneOneByOne,
            string note = null,
            int maxDetail = int.MaxValue,
            bool numberLeft = false)
        {
            // Null preview, lines and id set are replaced with empty ones, so the comparison below
            // still works.
            preview = preview ?? new List<OpenCustomerOrderBatchLine>();
            lines = lines ?? new List<OpenCustomerOrderBatchLine>();
            doneOneByOne = doneOneByOne ?? new HashSet<Guid>();

            int enMasse = lines.Count(l => l.Accepted && !l.OneByOne);
            var oneByOne = lines.Where(l => l.Accepted && l.OneByOne).ToList();
            // One-by-one lines are split by SalesOrderId membership in doneOneByOne: those found
            // count as done, and the rest are the left lines listed below.
            int faitesUnParUn = oneByOne.Count(l => doneOneByOne.Contains(l.SalesOrderId));
            var laissees = oneByOne.Where(l => !doneOneByOne.Contains(l.SalesOrderId)).ToList();
            var refusees = lines.Where(l => !l.Accepted).ToList();

            // The check compares counts only, not which orders they are. For example, if the
            // preview had 8 in mass, 2 one by one and 1 refused, the lines show the same counts,
            // both one-by-one ids are in the set and there is no note, the method returns null.
            bool allDone = laissees.Count == 0 && string.IsNullOrEmpty(note)
                && enMasse == preview.Count(l => l.Accepted && !l.OneByOne)
                && oneByOne.Count == preview.Count(l => l.Accepted && l.OneByOne)
                && refusees.Count == preview.Count(l => !l.Accepted);
            if (allDone)
            {
                return null;
            }

            var sb = new StringBuilder();
            sb.AppendLine("FAITES EN MASSE : " + enMasse.ToString()
                + " ; FAITES UNE PAR UNE : " + faitesUnParUn.ToString()
                + " ; LAISSÉES : " + laissees.Count.ToString()
                + " ; REFUSÉES : " + refusees.Count.ToString());

            foreach (var grp in refusees
                .GroupBy(l => l.Message ?? "")
                .OrderByDescending(g => g.Count()))
            {
                sb.AppendLine("  " + grp.Count().ToString() + " × " + grp.Key);
            }
            sb.AppendLine();

            // Left orders come first, in their given order and numbered from 1 when numberLeft is
            // set. Refusals follow, sorted by name. Because maxDetail caps this combined list,
            // left orders are shown before refusals when it is cut short.
            var shown = laissees.Select((l, i) => "↩ " + (numberLeft ? (i + 1).ToString() + ". " : "")
                + l.OrderName + " : LAISSÉE, À REPRENDRE")
                .Concat(refusees.OrderBy(l => l.OrderName).Select(l => "✗ " + l.OrderName + " : " + l.Message)).ToList();
            foreach (var item in shown.Take(maxDetail))
            {
                sb.AppendLine(item);
            }
            if (shown.Count > maxDetail)
            {
                sb.AppendLine("… ET " + (shown.Count - maxDetail).ToString() + " AUTRES");
            }
            // The note is added last, after the detail lines and the tail.
            if (!string.IsNullOrEmpty(note))
            {
                sb.AppendLine(note);
            }

            return sb.ToString();
        }
    }
}
