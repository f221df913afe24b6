/*
 * Defines the data shapes and user messages used when taking items back from a sale: requested
 * lines, returnable line summaries, a result, a refund breakdown and French refusal texts. The
 * classes are plain DataContract carriers with no notification or logic. Only the two message
 * helpers compute anything.
 */
#nullable enable

using System.Globalization;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// One requested line. The quantity is a double, so fractional amounts fit.
    /// </summary>
    [DataContract]
    public class ProductReturnLine
    {
        [DataMember] public System.Guid SalesOrderDetailId { get; set; }
        [DataMember] public double Qty { get; set; }
    }

    /// <summary>
    /// Per-line summary whose quantity and value fields are separately stored values; nothing here
    /// derives one from another.
    /// </summary>
    [DataContract]
    public class ProductReturnableLine
    {
        [DataMember] public System.Guid SalesOrderDetailId { get; set; }
        [DataMember] public string? Name { get; set; }
        [DataMember] public double SoldQty { get; set; }
        [DataMember] public double ReturnedQty { get; set; }
        [DataMember] public double RemainingQty { get; set; }
        [DataMember] public decimal LineTotalDue { get; set; }
        [DataMember] public decimal RemainingValue { get; set; }
        [DataMember] public bool IsFormula { get; set; }
    }

    // Messages de refus du retour.
    public static class ProductReturnMessages
    {
        public const string NothingToReturn = "AUCUN ARTICLE À RENDRE";
        public const string ReasonRequired = "MOTIF DU RETOUR OBLIGATOIRE";
        public const string SaleOnAccount = "VENTE EN COMPTE : ANNULEZ LE TICKET EN ENTIER, LE RETOUR D'ARTICLES N'EST PAS ENCORE POSSIBLE";
        public const string SettlementActive = "FACTURE REGLEE : ANNULEZ D'ABORD LE RÈGLEMENT";
        /// <summary>
        /// Composite format for string.Format. {1} must accept the dd/MM/yyyy pattern, such as a
        /// DateTime, and prints day first regardless of culture. {0}, {2} and {3} are inserted with
        /// their default formatting.
        /// </summary>
        public const string CreditNoteRectifies = "Rectifie la facture N° {0} du {1:dd/MM/yyyy} ({2} {3})";
        public const string NotFullyPaid = "TICKET NON ENCAISSÉ EN ENTIER : IL NE SE REND PAS ARTICLE PAR ARTICLE";
        public const string FormulaWhole = "UNE FORMULE SE REND EN ENTIER";
        public const string PartiallyReturned = "TICKET DÉJÀ RENDU EN PARTIE : RENDEZ LE RESTE ARTICLE PAR ARTICLE";
        public const string Archived = "TICKET ARCHIVÉ : RETOUR IMPOSSIBLE";
        public const string ForceCashReasonRequired = "MOTIF DU REMBOURSEMENT EN ESPÈCES OBLIGATOIRE";

        /// <summary>
        /// Built by plain concatenation, where a null billNumber counts as empty text.
        /// </summary>
        public static string InMonthlyInvoice(string billNumber) => "CE TICKET EST DANS LA FACTURE DU MOIS " + billNumber + " : ANNULER LA FACTURE DU MOIS POUR LA REFAIRE";

        /// <summary>
        /// Prints remaining with at most three decimals and no trailing zeros, using the current
        /// culture's decimal separator: 2 prints "2", 1.5 prints "1.5" or "1,5", and 0.12345 prints
        /// "0.123".
        /// </summary>
        public static string AboveRemaining(string name, double remaining) => "PLUS QUE VENDU : IL RESTE " + remaining.ToString("0.###", CultureInfo.CurrentCulture) + " À RENDRE DE " + name;
    }

    /// <summary>
    /// Outcome of a return request; SalesOrder may be null.
    /// </summary>
    [DataContract]
    public class ProductReturnResult
    {
        [DataMember] public SalesOrder? SalesOrder { get; set; }
        [DataMember] public decimal Refunded { get; set; }
        [DataMember] public bool OriginFullyReturned { get; set; }
        [DataMember] public decimal CreditNoteValue { get; set; }
        [DataMember] public string? CreditNoteBarCode { get; set; }
    }

    [DataContract]
    public class ProductReturnRefundPart
    {
        [DataMember] public string? Type { get; set; }
        [DataMember] public decimal Value { get; set; }
    }

    /// <summary>
    /// Refund plan: a total, its split into typed parts, and a credit note value; Parts may be
    /// null.
    /// </summary>
    [DataContract]
    public class ProductReturnRefund
    {
        [DataMember] public decimal Total { get; set; }
        [DataMember] public ProductReturnRefundPart[]? Parts { get; set; }
        [DataMember] public decimal CreditNoteValue { get; set; }
        [DataMember] public bool CanForceCash { get; set; }
    }
}
