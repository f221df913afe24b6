namespace RenriLia.Plus.Contracts.CustomerRequests;

/// <summary>
/// Till-side invoice request payload. GenerateElectronicInvoice and TotalTtc are nullable, so a
/// client may omit them; unlike the admin request, no address or company confirmation travels here.
/// </summary>
public sealed record CustomerRequestPayloadDto(
    string Email,
    string ClientName,
    string CompanyName,
    string CompanySiret,
    bool? GenerateElectronicInvoice,
    decimal? TotalTtc,
    // Sale-document recipient identity. IsIndividual=true → the recipient is a natural
    // person: LastName/FirstName are sent and CompanyName is left null. Clients that omit these
    // get IsIndividual = false (corporate-only).
    bool IsIndividual = false,
    string? LastName = null,
    string? FirstName = null,
    // Identification of the original document for a credit note; null for an ordinary sale.
    string? CompensatedDocumentNumber = null,
    // Business reference of the corrected document.
    string? CorrectedDocumentNumber = null,
    // Optional e-invoicing routing identifier for the recipient.
    string? RoutingCode = null);
