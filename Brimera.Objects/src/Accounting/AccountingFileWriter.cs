using System.Globalization;
using System.Text;
using System.Linq;

namespace Brimera.Objects.Accounting
{
    /// <summary>
    /// Écriture disque du format comptable résolu. Les écritures reçues portent
    /// déjà les modèles de compte : ce code ne reconstruit pas des numéros qui contiennent
    /// déjà tout. Déterminisme local : culture invariante, fins de ligne CRLF imposées, pas
    /// d'horodatage dans le fichier.
    /// </summary>
    public static class AccountingFileWriter
    {
        /// <summary>Le format FEC de l'administration fiscale : en-tête fixe et ordre fixe des colonnes,
        /// donc pas de colonnes ignorées ni d'omission volontaire.</summary>
        public static readonly string[] FecColumns =
        {
            "JournalCode", "JournalLib", "EcritureNum", "EcritureDate", "CompteNum", "CompteLib",
            "CompAuxNum", "CompAuxLib", "PieceRef", "PieceDate", "EcritureLib", "Debit",
            "Credit", "EcritureLet", "DateLet", "ValidDate", "Montantdevise", "Idevise"
        };

        /// <summary>Texte du fichier d'accompagnement : profil, version et empreinte, une clé par ligne.</summary>
        public static string SidecarText(AccountingFileInfo info)
        {
            return "profil=" + info.Profil + "\n"
                + "version="
                + info.Version.ToString(CultureInfo.InvariantCulture) + "\n"
                + "empreinte=" + info.Empreinte + "\n";
        }

        private static string Money(decimal v)
        {
            return v.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private static string Clean(string v)
        {
            // TSV reste fragile face à ces caractères de contrôle ; une case n'en doit pas porter.
            return (v ?? string.Empty).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }

        /// <summary>Le FEC est écrit en ISO-8859-15, contrairement aux imports courants (UTF-8).
        /// Ce code de page passe par un <see cref="System.Text.EncodingProvider"/> qu'il faut
        /// enregistrer avant de le demander.</summary>
        public static System.Text.Encoding FecEncoding
        {
            get
            {
                // Registration must come before GetEncoding, otherwise code page 28605 is not
                // available on .NET; registering again on each call is harmless.
                System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
                return System.Text.Encoding.GetEncoding(28605);
            }
        }

        /// <summary>Nom imposé par le FEC : SIREN (les 9 premiers chiffres d'un SIRET), « FEC », exercice en AAAAMMJJ.</summary>
        public static string FecFileName(string siretOrSiren, System.DateTime endDate)
        {
            var digits = new string((siretOrSiren ?? string.Empty).Where(char.IsDigit).ToArray());
            // Non-digits are dropped first, so spaced or dotted SIRET numbers still work; fewer
            // than 9 digits yields null.
            return digits.Length >= 9
                ? digits.Substring(0, 9) + "FEC" + endDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".txt"
                : null;
        }

        /// <summary>Nom des formats personnalisables : la partie préfixe (60 caractères maximum,
        /// caractères propres à un nom de fichier) s'accole au nom de l'engin sans délimiteur.
        /// L'extension retombe sur <c>txt</c> si elle n'est pas l'une des extensions supportées.</summary>
        public static string CustomFileName(string namePrefix, string extension, string engineFileName)
        {
            // A blank engine file name gives null rather than a name made only of the prefix.
            if ((engineFileName ?? string.Empty).Trim().Length == 0)
            {
                return null;
            }
            var invalid = System.IO.Path.GetInvalidFileNameChars();
            var name = new string((namePrefix ?? string.Empty)
                .Where(c => !char.IsControl(c) && System.Array.IndexOf(invalid, c) < 0)
                .ToArray()).TrimStart();
            if (name.Length > 60)
            {
                name = name.Substring(0, 60);
            }
            // The extension is compared case-insensitively and without a leading dot: ".CSV"
            // becomes "csv".
            var ext = (extension ?? string.Empty).Trim().TrimStart('.').ToLowerInvariant();
            if (System.Array.IndexOf(FileExtensions, ext) < 0)
            {
                ext = "txt";
            }
            // Only the engine file's base name is kept; its own extension is replaced by the
            // chosen one.
            return name + System.IO.Path.GetFileNameWithoutExtension(engineFileName) + "." + ext;
        }

        /// <summary>Extensions supportées en sortie.</summary>
        public static readonly string[] FileExtensions = { "txt", "csv" };

        /// <summary>Contenu complet du FEC : en-tête puis une ligne par écriture, séparées par des
        /// tabulations, fins de ligne CRLF.</summary>
        public static string Write(
            System.Collections.Generic.List<AccountingEntry> entries,
            ExportMapping mapping, AccountingFileInfo info)
        {
            var text = new StringBuilder();
            // The header is always written, so an empty entry list yields a file with only the
            // header line.
            text.Append(string.Join("\t", FecColumns)).Append("\r\n");
            foreach (var row in FecRows(entries, mapping, info))
            {
                text.Append(string.Join("\t", row)).Append("\r\n");
            }
            return text.ToString();
        }

        /// <summary>Lignes du FEC, dans l'ordre des <see cref="FecColumns"/>.</summary>
        public static System.Collections.Generic.List<string[]> FecRows(
            System.Collections.Generic.List<AccountingEntry> entries,
            ExportMapping mapping, AccountingFileInfo info)
        {
            var culture = CultureInfo.InvariantCulture;
            var rows = new System.Collections.Generic.List<string[]>(entries.Count);
            var numBy = new System.Collections.Generic.Dictionary<string, int>();
            var numIn = new System.Collections.Generic.Dictionary<string, int>();
            // Without a validation date the current day is used, so the output then depends on the
            // day it runs.
            var valid = (info.ValidationDate ?? System.DateTime.Today).ToString("yyyyMMdd", culture);
            var auxiliaryPrefix = AccountingMappingEngine.AuxiliaryPrefix(mapping);
            var auxiliaries = new System.Collections.Generic.HashSet<string>(
                mapping.Comptes.Where(c => ExportMappingAccountsEditor.IsAuxiliary(c.Numero))
                    .Select(c => "{" + c.Code + "}"));
            foreach (var e in entries)
            {
                var journal = e.Journal ?? string.Empty;
                var date = e.Date.ToString("yyyyMMdd", culture);
                var pieceKey = AccountingEntry.PieceKey(journal, e.Date, e.Piece);
                if (!numBy.TryGetValue(pieceKey, out var num))
                {
                    numIn.TryGetValue(journal, out var last);
                    // Numbering is per journal and per piece: the first line of a new piece key
                    // takes the journal's last number plus one, and later lines of the same key
                    // reuse it, so journals VT and AC each start at 1 independently.
                    num = ++last;
                    numBy[pieceKey] = num;
                    numIn[journal] = last;
                }
                FecSides(e.Debit, e.Credit, out var d, out var c);
                // Model codes are compared in their braced form, matching how the auxiliaries set
                // was built above.
                var isAuxiliary = auxiliaries.Contains(e.ModeleCompte ?? string.Empty);
                var jl = mapping.Journaux.FirstOrDefault(j => j.Code == e.Journal)?.Libelle;
                rows.Add(new[]
                {
                    Clean(journal), Clean(jl ?? journal), num.ToString(culture), date,
                    Clean(e.Compte), Clean(!isAuxiliary ? AccountLabel(mapping, e.Compte) : (mapping.Comptes.First(c2 => "{" + c2.Code + "}" == e.ModeleCompte).Libelle ?? auxiliaryPrefix)),
                    isAuxiliary ? Clean(e.Compte) : string.Empty,
                    isAuxiliary ? Clean(e.Compte.StartsWith(auxiliaryPrefix, System.StringComparison.Ordinal)
                        ? e.Compte.Substring(auxiliaryPrefix.Length) : e.Compte) : string.Empty,
                    Clean(e.Piece), date, Clean(e.Libelle), Money(d).Replace('.', ','), Money(c).Replace('.', ','),
                    Clean(e.Lettrage), e.Lettrage == null || e.DateLettrage == null ? string.Empty : e.DateLettrage.Value.ToString("yyyyMMdd", culture),
                    valid, string.Empty, string.Empty
                });
            }
            return rows;
        }

        /// <summary>Chaque ligne FEC porte le solde net soit au débit, soit au crédit, toujours en
        /// montant positif.</summary>
        public static void FecSides(decimal debit, decimal credit, out decimal fecDebit, out decimal fecCredit)
        {
            // Debit and credit are netted: debit 100 and credit 30 give debit 70 and credit 0;
            // equal sides give 0 on both.
            var net = debit - credit;
            fecDebit = net > 0m ? net : 0m;
            fecCredit = net < 0m ? -net : 0m;
        }

        /// <summary>Libellé usuel du plan comptable français pour certains numéros qui n'en portent
        /// pas dans <see cref="ExportMapping.Comptes"/>.</summary>
        private static string DefaultLabel(string number)
        {
            if (number.StartsWith("658", System.StringComparison.Ordinal))
            {
                return "Charges diverses de gestion courante";
            }
            if (number.StartsWith("758", System.StringComparison.Ordinal))
            {
                return "Produits divers de gestion courante";
            }
            return null;
        }

        /// <summary>Plusieurs modèles de compte héritent souvent du même numéro ; on garde la partie
        /// commune de leurs libellés, débarrassée des chiffres et ponctuations finales, ou à défaut
        /// le numéro.</summary>
        private static string AccountLabel(ExportMapping mapping, string number)
        {
            var labels = mapping.Comptes.Where(c => AccountNumber.Clean(c.Numero) == number
                    && !string.IsNullOrWhiteSpace(c.Libelle) && c.Libelle.Trim() != number)
                .Select(c => c.Libelle.Trim()).Distinct().ToList();
            if (labels.Count <= 1)
            {
                // With zero or one label, the chart default for 658 or 758 numbers applies, then
                // the number itself.
                return labels.FirstOrDefault() ?? DefaultLabel(number) ?? number;
            }
            // Common leading characters across all distinct labels: "Client France 1" and "Client
            // France 2" give "Client France ", trimmed below to "Client France".
            var prefix = labels.Aggregate((a, b) => new string(a.TakeWhile((ch, i) => i < b.Length && b[i] == ch).ToArray()));
            // Trailing digits, spaces and punctuation are cut so a shared prefix ending mid-number
            // or on a separator does not leak into the label; if nothing remains the number is
            // used.
            prefix = prefix.TrimEnd(' ', '%', ',', '.', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            return prefix.Length == 0 ? number : prefix;
        }
    }
}
