namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// A ticket, note or voucher read from a sales archive, holding the file's own fields —
/// header, lines, taxes, payments and connections to other documents.
/// </summary>
public sealed class FiscalDocument
{
    /// <summary>Document number.</summary>
    public string Number { get; init; } = string.Empty;

    /// <summary>Which of the sales archive families carries the document.</summary>
    public FiscalDocumentKind Kind { get; init; }

    /// <summary>
    /// Raw field rows from the file; null when the file carried no such section, and parsed only on
    /// demand by TotalHt.
    /// </summary>
    public Dictionary<string, string>? Amounts { get; set; }
    public Dictionary<string, string>? GrandTotal { get; set; }

    /// <summary>Complement fields of a note referring to the invoice it corrects.</summary>
    public Dictionary<string, string>? InvoiceComplement { get; set; }

    /// <summary>Field-name → raw value of the header row, verbatim from the file.</summary>
    public Dictionary<string, string> Header { get; init; } = [];

    /// <summary>Raw field rows of the document lines.</summary>
    public List<Dictionary<string, string>> Lines { get; set; } = [];

    /// <summary>Raw field rows of the VAT breakdown.</summary>
    public List<Dictionary<string, string>> VatBreakdown { get; set; } = [];

    /// <summary>Raw field rows of the payments.</summary>
    public List<Dictionary<string, string>> Payments { get; set; } = [];

    /// <summary>Connections to other documents read out of the file.</summary>
    public List<FiscalDocumentLink> LinkedDocuments { get; } = [];

    /// <summary>Raw timestamp of the document.</summary>
    public string Timestamp { get; init; } = string.Empty;

    /// <summary><c>Nom_vendeur</c>, falling back to <c>Nom_operateur</c>.</summary>
    public string Operator => Header.GetValueOrDefault("Nom_vendeur")
        ?? Header.GetValueOrDefault("Nom_operateur")
        ?? string.Empty;

    /// <summary><c>Statut_ticket</c> of the header.</summary>
    public string Status => Header.GetValueOrDefault("Statut_ticket") ?? string.Empty;

    /// <summary><c>Total_HT</c> of the amounts.</summary>
    public decimal TotalHt => FiscalArchiveTxtParser.ParseAmount(Amounts?.GetValueOrDefault("Total_HT"));

    /// <summary>Sum of the <c>Montant_TVA</c> of the file's own VAT breakdown.</summary>
    public decimal TotalVat => VatBreakdown.Sum(row => FiscalArchiveTxtParser.ParseAmount(row.GetValueOrDefault("Montant_TVA")));
    /// <summary>
    /// Settable rather than derived from the file, unlike TotalHt and TotalVat, so it holds
    /// whatever value the reader assigns.
    /// </summary>
    public decimal TotalTtc { get; set; }

    /// <summary>Distinct payment methods joined with <c> + </c>.</summary>
    public string PaymentSummary => string.Join(" + ", Payments
        .Select(row => row.GetValueOrDefault("Libelle_reglement") ?? row.GetValueOrDefault("Code_reglement") ?? string.Empty)
        .Where(label => label.Length > 0)
        .Distinct());

    /// <summary>Number, operator or payment search over the parsed filing fields.</summary>
    public bool Matches(string term) =>
        Number.Contains(term, StringComparison.OrdinalIgnoreCase)
        || Operator.Contains(term, StringComparison.OrdinalIgnoreCase)
        || PaymentSummary.Contains(term, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Display label by archive family; an unrecognised kind falls back to the bare number with no
    /// prefix.
    /// </summary>
    public string Label => Kind switch
    {
        FiscalDocumentKind.Ticket => "Ticket " + Number,
        FiscalDocumentKind.Note => "Note " + Number,
        FiscalDocumentKind.Voucher => "Justificatif " + Number,
        _ => Number,
    };
}

/// <summary>A connection read out of a document file, with its label.</summary>
public sealed record FiscalDocumentLink(string Number, FiscalDocumentKind Kind, string Label);
