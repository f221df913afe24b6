/*
 * Decides when an overdue invoice is due for a reminder and builds the reminder text. IsDue checks
 * the thresholds in ReminderDays against the due date and the last reminder date. TraceCode and
 * BillNumbersOf build and split trace strings. TemplateFields turns a business name, a customer
 * name and invoices into placeholder values, using InvoicesTable for the %FACTURES% table. Fill
 * then substitutes those values into a template such as DefaultTemplate. All members are static
 * and keep nothing between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;

namespace Brimera.Objects
{
    /// <summary>
    /// Detection des factures a relancer : statut Impayee, rappel au J+7 puis J+30 apres l'echeance.
    /// </summary>
    public static class InvoiceReminder
    {
        public const string TraceCodePrefix = "RELANCE ";
        public const string TraceName = "RELANCE";
        public const string DuplicataReason = "RELANCE";

        /// <summary>
        /// IsDue tries these thresholds from largest to smallest, so their order in the array does
        /// not matter.
        /// </summary>
        public static readonly int[] ReminderDays = new int[] { 7, 30 };

        /// <summary>Separateur des n° de facture dans le code de trace.</summary>
        public const char BillNumberSeparator = ';';

        /// <summary>
        /// Uses %FACTURES%, %RESTEDU% and %ETABLISSEMENT%. It has no %CLIENT% token, so that field
        /// from TemplateFields changes nothing here.
        /// </summary>
        public const string DefaultTemplate = "Bonjour,<br>\r\n" +
            "Sauf erreur de notre part, les factures suivantes restent à régler :<br>\r\n" +
            "%FACTURES%<br>\r\n" +
            "Reste dû : <strong>%RESTEDU% €</strong>.<br>\r\n" +
            "Vous les trouverez en pièces jointes. Si votre règlement est déjà parti, merci de ne pas tenir compte de ce message.<br>\r\n" +
            "<i>Cordialement,</i><br>\r\n" +
            "<strong>%ETABLISSEMENT%</strong>";

        public static bool IsDue(EBillDocumentState state, DateTime? dueDate, DateTime? lastReminder, DateTime today)
        {
            if (state != EBillDocumentState.Overdue || !dueDate.HasValue) return false;
            // Counts whole calendar days past the due date, dropping the time of day. The count is
            // negative before the due date, so no threshold matches then.
            int days = (today.Date - dueDate.Value.Date).Days;
            foreach (int d in ReminderDays.OrderByDescending(d => d))
            {
                // The largest threshold reached decides alone. With due day D and today D+9, 30 is
                // skipped and 7 matches, so the invoice is due if it was never reminded or was
                // last reminded before D+7. A reminder on D+7 therefore blocks until D+30, when
                // any reminder dated before D+30 makes it due again.
                if (days >= d)
                    return !lastReminder.HasValue || lastReminder.Value.Date < dueDate.Value.Date.AddDays(d);
            }
            return false;
        }

        /// <summary>
        /// Appends a 14-digit invariant timestamp down to the second, so two codes built within the
        /// same second are equal.
        /// </summary>
        public static string TraceCode(DateTime date)
            => TraceCodePrefix + date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);

        /// <summary>
        /// Null gives an empty array, and empty pieces are dropped, so "A;;B;" gives A and B. Text
        /// not followed by a separator, such as a prefix, stays attached to its piece.
        /// </summary>
        public static string[] BillNumbersOf(string trace)
            => (trace ?? "").Split(new char[] { BillNumberSeparator }, StringSplitOptions.RemoveEmptyEntries);

        /// <summary>Tableau recapitulatif des factures relancees (balise %FACTURES%).</summary>
        public static string InvoicesTable(IEnumerable<BillDocument> invoices)
        {
            // fr-FR formatting writes dates as dd/MM/yyyy and amounts with two decimals, a comma
            // decimal separator and digit grouping, so 1234.5 shows as 1 234,50.
            var culture = CultureInfo.GetCultureInfo("fr-FR");
            var sb = new StringBuilder("<table cellpadding=\"4\" style=\"border-collapse:collapse\">" +
                "<tr><th align=\"left\">Facture</th><th align=\"left\">Date</th><th align=\"left\">Échéance</th>" +
                "<th align=\"right\">Montant TTC</th><th align=\"right\">Reste dû</th></tr>");
            foreach (BillDocument i in invoices)
            {
                // Bill numbers are HTML-encoded, and a missing due date leaves an empty cell. An
                // empty sequence yields the header row only.
                sb.Append("<tr><td>").Append(WebUtility.HtmlEncode(i.BillNumber)).Append("</td>")
                  .Append("<td>").Append(i.BillDate.ToString("dd/MM/yyyy", culture)).Append("</td>")
                  .Append("<td>").Append(i.DueDate.HasValue ? i.DueDate.Value.ToString("dd/MM/yyyy", culture) : "").Append("</td>")
                  .Append("<td align=\"right\">").Append(i.TotalDue.ToString("N2", culture)).Append("</td>")
                  .Append("<td align=\"right\">").Append(i.Remaining.ToString("N2", culture)).Append("</td></tr>");
            }
            return sb.Append("</table>").ToString();
        }

        public static Dictionary<string, string> TemplateFields(string businessName, string customerName, IEnumerable<BillDocument> invoices)
        {
            // Enumerated once so that the table and the sum use the same invoices. An empty list
            // gives a header-only table and 0,00.
            List<BillDocument> list = invoices.ToList();
            return new Dictionary<string, string>
            {
                { "%ETABLISSEMENT%", WebUtility.HtmlEncode(businessName ?? "") },
                { "%CLIENT%", WebUtility.HtmlEncode(customerName ?? "") },
                { "%FACTURES%", InvoicesTable(list) },
                { "%RESTEDU%", list.Sum(i => i.Remaining).ToString("N2", CultureInfo.GetCultureInfo("fr-FR")) },
            };
        }

        public static string Fill(string template, Dictionary<string, string> fields)
        {
            // Each key is replaced at every occurrence with an ordinal Replace. Keys missing from
            // the template are ignored, and template tokens without a field stay as written.
            foreach (KeyValuePair<string, string> field in fields)
                template = template.Replace(field.Key, field.Value);
            return template;
        }
    }
}
