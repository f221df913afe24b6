namespace RenriLia.Plus.Contracts.EInvoice;

/// <summary>Outcome of validating an e-invoice payload against Teleogistic's XSD +
/// Schematron artifacts. The <c>ArtifactsVersion</c> identifies which artifact pair
/// produced this result so callers can detect stale cached results when artifacts are
/// bumped.</summary>
public sealed record EInvoiceValidationResult(
    string ArtifactsVersion,
    IReadOnlyList<EInvoiceValidationIssue> Issues)
{
    /// <summary>Cached result is valid when no issue carries <see cref="EInvoiceValidationSeverity.Error"/>.
    /// Warnings and informational messages do not gate downstream transport.</summary>
    public bool IsValid
        => Issues.All(i => i.Severity != EInvoiceValidationSeverity.Error);
}

/// <summary>
/// One finding from validation; only its Severity feeds IsValid, so an Error-level issue makes the
/// whole result invalid regardless of the other fields.
/// </summary>
public sealed record EInvoiceValidationIssue(
    string RuleId,
    EInvoiceValidationSeverity Severity,
    string Stage,
    string Location,
    string MessageFr,
    string MessageEn);

/// <summary>Severity values are load-bearing: <see cref="EInvoiceValidationResult.IsValid"/>
/// only treats <see cref="Error"/> as blocking. Adding new levels MUST keep <c>Error</c>
/// as the sole blocking value or every gate in the transport pipeline has to be reviewed.</summary>
public enum EInvoiceValidationSeverity
{
    /// <summary>
    /// Numbering runs opposite to severity, so comparisons like "at least Warning" must not rely on
    /// the numeric order.
    /// </summary>
    Information = 2,
    Warning = 1,
    /// <summary>
    /// Error is 0, the default value, so an issue built without an explicit severity counts as
    /// blocking; renumbering these members changes how stored or serialized numeric values are
    /// read.
    /// </summary>
    Error = 0,
}

/// <summary>Persisted on the invoice row so the back office can render compliance badges
/// and gate retransmission without re-running the validator. Stage distinguishes
/// canonical pre-transform validation from post-transform generated XML validation
/// (each ships its own <see cref="EInvoiceValidationResult.ArtifactsVersion"/>).</summary>
public sealed record EInvoiceValidationStateDto(
    string Stage,
    DateTime ValidatedAtUtc,
    string XmlSha256,
    EInvoiceValidationResult Result);
