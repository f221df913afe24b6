using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Brimera.Objects.Api.Universal.Payloads;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects.Accounting.Pennylane
{
    /// <summary>Société à laquelle appartient le jeton, comme Pennylane la nomme (<c>company</c>).</summary>
    public class PennylaneCompany
    {
        public long Id { get; set; }
        public string? Name { get; set; }
        public string? RegistrationNumber { get; set; }
        public string? AccountingLogic { get; set; }
    }

    /// <summary>
    /// Un journal du dossier. C'est son <code>id</code> qui l'identifie ; le code (AC, VE, BQ…)
    /// sert à le reconnaître.
    /// </summary>
    public class PennylaneJournal
    {
        public long Id { get; set; }
        public string? Code { get; set; }
        public string? Label { get; set; }
        public string? Type { get; set; }
    }

    /// <summary>
    /// Un compte du dossier. L'<code>id</code> est l'identité ; le numéro ne l'est pas,
    /// un même compte peut exister en plusieurs exemplaires à des taux différents.
    /// </summary>
    public class PennylaneLedgerAccount
    {
        public long Id { get; set; }
        public string? Number { get; set; }
        public string? Label { get; set; }
        public string? VatRate { get; set; }
        /// <summary>
        /// Defaults to true, matching the client, which treats a missing "enabled" field as
        /// enabled.
        /// </summary>
        public bool Enabled { get; set; } = true;
    }

    /// <summary>
    /// Codes de TVA des comptes Pennylane (<c>vat_rate</c>).
    /// </summary>
    public static class PennylaneVatRates
    {
        public const string Any = "any";
        public const string Exempt = "exempt";

        /// <summary>Un compte sans taux propre : code vide ou <c>any</c>.</summary>
        public static bool IsAny(string? code) =>
            string.IsNullOrWhiteSpace(code) || string.Equals(code.Trim(), Any, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Le pourcentage porté par le code : <c>exempt</c> vaut 0, <c>FR_200</c> vaut 20,
        /// <c>FR_55</c> vaut 5,5, <c>FR_1_05</c> vaut 1,05. <c>null</c> pour <c>any</c> ou un code inconnu.
        /// </summary>
        public static decimal? Percent(string? code)
        {
            if (IsAny(code))
                return null;
            var value = code!.Trim();
            if (string.Equals(value, Exempt, StringComparison.OrdinalIgnoreCase))
                return 0M;
            // The code must be two capital letters, an underscore and digits. Lowercase or any
            // other shape gives null and never matches a rate.
            var match = Regex.Match(value, @"^[A-Z]{2}_(\d+)(?:_(\d+))?$", RegexOptions.CultureInvariant);
            if (!match.Success)
                return null;
            // With two groups, the underscore is read as a decimal point: "FR_1_05" gives 1.05.
            if (match.Groups[2].Success)
                return decimal.Parse(match.Groups[1].Value + "." + match.Groups[2].Value, CultureInfo.InvariantCulture);
            // With one group, the digits are tenths of a percent: "FR_200" gives 20 and "FR_55"
            // gives 5.5.
            return decimal.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) / 10M;
        }
    }

    /// <summary>Une ligne d'écriture reconnue : son journal et son compte dans le dossier Pennylane.</summary>
    public class PennylaneMatchedLine
    {
        public AccountingPreviewEntry Entry { get; set; } = null!;
        public long JournalId { get; set; }
        public long LedgerAccountId { get; set; }
        /// <summary>Ligne reprise sur un compte générique, faute de compte à son taux.</summary>
        public bool GenericRate { get; set; }
    }

    /// <summary>Journal ou compte demandé par les écritures mais absent du dossier Pennylane.</summary>
    public class PennylaneMissing
    {
        public const string Journal = "JOURNAL";
        public const string Account = "COMPTE";

        public string? Kind { get; set; }
        public string? Key { get; set; }
        public decimal? Percent { get; set; }
        public string? Reason { get; set; }
        public int LineCount { get; set; }
        public int PieceCount { get; set; }
        public List<string> Pieces { get; set; } = new List<string>();

        public string ToShortString()
        {
            // French formatting with at most 2 decimals, so 5.5 is shown as "5,5 %".
            var rate = Percent == null ? string.Empty : " au taux " + Percent.Value.ToString("0.##", CultureInfo.GetCultureInfo("fr-FR")) + " %";
            return (Kind == Journal ? "journal " : "compte ") + Key + rate;
        }

        public override string ToString()
        {
            var rate = Percent == null ? string.Empty : " au taux " + Percent.Value.ToString("0.##", CultureInfo.GetCultureInfo("fr-FR")) + " %";
            return string.Format(CultureInfo.GetCultureInfo("fr-FR"), "{0} {1}{2} : {3} ({4} ligne(s), {5} pièce(s){6})",
                Kind, Key, rate, Reason, LineCount, PieceCount, Pieces.Count == 0 ? string.Empty : ", ex. " + string.Join(", ", Pieces));
        }
    }

    /// <summary>
    /// Résultat du rapprochement entre les écritures à publier et le dossier Pennylane.
    /// </summary>
    public class PennylaneMatchResult
    {
        public int GenericRateLines { get; set; }
        public int BlockedPieceCount { get; set; }
        public int PieceCount { get; set; }
        public int LineCount { get; set; }
        public List<PennylaneMatchedLine> Lines { get; set; } = new List<PennylaneMatchedLine>();
        public List<PennylaneMissing> Missing { get; set; } = new List<PennylaneMissing>();
        /// <summary>
        /// This is true only when nothing is missing. Lines matched on a generic account do not
        /// make it false.
        /// </summary>
        public bool IsComplete => Missing.Count == 0;
    }

    /// <summary>Les écritures d'une période à transmettre au relais Pennylane.</summary>
    public class PennylaneRelayRequest
    {
        public string? RequestId { get; set; }
        public string? Model { get; set; }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
        public List<AccountingPreviewEntry> Entries { get; set; } = new List<AccountingPreviewEntry>();
    }

    /// <summary>Statut du jeton relié, tel que l'interface a besoin de le connaître.</summary>
    public class PennylaneRelayStatus
    {
        public bool Linked { get; set; }
        public string? Message { get; set; }
    }
}
