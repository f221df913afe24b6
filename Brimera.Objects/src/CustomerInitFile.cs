using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Une ligne du fichier de données d'origine, avec son éventuel code de refus.
    /// </summary>
    [DataContract()]
    public class CustomerInitCheckLine
    {
        /// <summary> Numéro de ligne dans le fichier soumis. </summary>
        [DataMember()]
        public int SourceLine { get; set; }

        [DataMember()]
        public string CustomerLogin { get; set; }

        /// <summary> Solde actuel du compte, s'il est connu. </summary>
        [DataMember()]
        public decimal? CurrentBalance { get; set; }

        /// <summary> Code de refus, null si la ligne est acceptée. </summary>
        [DataMember()]
        public string Refusal { get; set; }

        /// <summary>
        /// An empty refusal counts the same as null, that is, accepted.
        /// </summary>
        public bool IsAccepted => string.IsNullOrEmpty(Refusal);
    }

    /// <summary>
    /// Fichier de données d'origine : des opérations dont la date et
    /// le solde de départ sont imposés, pour bâtir les comptes clients à la
    /// mise en service.
    ///
    /// Format accepté : CSV à séparateur point-virgule (ou tabulation), entête
    /// en première ligne. Colonnes, dans l'ordre :
    ///   CLIENT ; SOLDE DE DEPART ; DATE ; TOTAL CA REPRIS
    ///
    /// Le solde de départ est signé : négatif = le client doit de l'argent
    /// (créance), positif = excédent à son profit. La date accepte jj/mm/aaaa,
    /// j/m/aaaa, jj-mm-aaaa, aaaa-mm-jj ou aaaammjj.
    ///
    /// Une ligne sans client, ou dont le solde, la date ou le total est
    /// illisible, est refusée.
    /// </summary>
    public static class CustomerInitFile
    {
        /// <summary> Entête attendue, dans l'ordre des colonnes. </summary>
        public const string Header = "CLIENT;SOLDE DE DEPART;DATE;TOTAL CA REPRIS";

        /// <summary> Règle de signe portée par le fichier lui-même. </summary>
        public const string SignRule = "SOLDE SIGNE : NEGATIF = LE CLIENT DOIT DE L'ARGENT (CREANCE), " +
                                       "POSITIF = EXCEDENT EN SA FAVEUR.";

        /// <summary>
        /// Tried with the invariant culture. The day/month formats come before year-first, and
        /// "d/M/yyyy" also covers padded days.
        /// </summary>
        private static readonly string[] S_DateFormats =
        {
            "dd/MM/yyyy", "d/M/yyyy", "yyyy-MM-dd", "dd-MM-yyyy", "yyyyMMdd"
        };

        // -----------------------------------------------------
        public static CustomerInitFileResult Parse(IEnumerable<string> lines)
        {
            var result = new CustomerInitFileResult();
            int number = 0;
            bool header = true;
            foreach (string raw in lines)
            {
                // Counts every line, blank ones included, so SourceLine matches the physical line
                // in the file, starting at 1.
                number++;
                if (string.IsNullOrWhiteSpace(raw))
                {
                    continue;
                }
                if (header)
                {
                    // La première ligne non vide est l'entête : elle est ignorée.
                    header = false;
                    continue;
                }

                // Semicolon and tab both split, so a semicolon inside a quoted value breaks up the
                // columns.
                var cells = raw.Split(';', '\t');
                string login = Clean(cells, 0);
                // Clean returns an empty string for a missing cell, so a line with no cells at all
                // lands here.
                if (login.Length == 0)
                {
                    result.Refuse(number, login, "CLIENT ABSENT");
                    continue;
                }

                if (!TryDecimal(Clean(cells, 1), out decimal initialValue))
                {
                    result.Refuse(number, login,
                        "SOLDE DE DEPART ILLISIBLE : " + Clean(cells, 1));
                    continue;
                }

                if (!DateTime.TryParseExact(Clean(cells, 2), S_DateFormats,
                        CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime initialDate))
                {
                    // Pas de date par défaut.
                    result.Refuse(number, login, "DATE ILLISIBLE : " + Clean(cells, 2));
                    continue;
                }

                // A missing or empty total is allowed and stays null. Only an unreadable text is
                // refused.
                decimal? totalDue = null;
                string dueText = Clean(cells, 3);
                if (dueText.Length > 0)
                {
                    if (!TryDecimal(dueText, out decimal due))
                    {
                        result.Refuse(number, login, "TOTAL CA REPRIS ILLISIBLE : " + dueText);
                        continue;
                    }
                    totalDue = due;
                }

                result.Transactions.Add(new CustomerInitTransaction
                {
                    SourceLine = number,
                    CustomerLogin = login,
                    InitialValue = initialValue,
                    InitialDate = initialDate,
                    InitialAllTotalDue = totalDue
                });
            }
            return result;
        }

        // -----------------------------------------------------
        private static string Clean(string[] cells, int index)
        {
            // Missing trailing columns read as empty rather than throwing.
            return index < cells.Length
                ? cells[index].Trim(' ', '"', '\'', '\r', '\n')
                : string.Empty;
        }

        /// <summary>
        /// Spaces and non-breaking spaces are removed and the comma becomes a point. Example: "-1
        /// 234,50" gives -1234.50. Thousands separators other than spaces are not accepted, so
        /// "1.234,50" fails.
        /// </summary>
        private static bool TryDecimal(string text, out decimal value)
        {
            // Espaces retirés, virgule décimale ramenée au point.
            return decimal.TryParse(
                text.Replace(" ", string.Empty).Replace("\u00A0", string.Empty).Replace(',', '.'),
                NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                CultureInfo.InvariantCulture,
                out value);
        }
    }

    public class CustomerInitFileResult
    {
        public List<CustomerInitTransaction> Transactions { get; } = new List<CustomerInitTransaction>();
        public List<CustomerInitCheckLine> Refusals { get; } = new List<CustomerInitCheckLine>();

        /// <summary>
        /// Records the refusal; the caller then skips the line, so one line never leaves both a
        /// refusal and a transaction.
        /// </summary>
        internal void Refuse(int line, string customer, string refusal)
        {
            Refusals.Add(new CustomerInitCheckLine { SourceLine = line, CustomerLogin = customer, Refusal = refusal });
        }
    }

    /// <summary>
    /// Une opération d'origine telle qu'envoyée au serveur, pour injection.
    /// </summary>
    [DataContract()]
    public class CustomerInitTransaction
    {
        [DataMember()]
        public string CustomerLogin { get; set; }

        [DataMember()]
        public int SourceLine { get; set; }

        [DataMember()]
        public decimal? InitialAllTotalDue { get; set; }

        [DataMember()]
        public decimal InitialValue { get; set; }

        [DataMember()]
        public DateTime InitialDate { get; set; }
    }
}
