using System;

namespace RenriLia.Plus.Contracts.CustomerRequests;

/// <summary>
/// Staff-side invoice request. GenerateElectronicInvoice is non-nullable, so staff always state the
/// e-invoicing choice explicitly. Optional members default to null or false, so older callers that
/// omit them get a corporate recipient with no confirmation, warning acceptance or correction link.
/// </summary>
public sealed record CreateCustomerRequestAdminRequest(
    string TicketId,
    string RequestType,
    string? Email,
    string? ClientName,
    string? CompanyName,
    string? CompanySiret,
    bool GenerateElectronicInvoice,
    // Recipient identity: see CustomerRequestPayloadDto.
    bool IsIndividual = false,
    string? LastName = null,
    string? FirstName = null,
    // Recipient address.
    // CompanyConfirmationToken/CompanyConfirmed carry the company lookup confirmation.
    string? Address = null,
    string? PostalCode = null,
    string? City = null,
    string? CompanyConfirmationToken = null,
    bool CompanyConfirmed = false,
    // Staff acknowledgement of the company lookup warning.
    bool CompanyLookupWarningAccepted = false,
    // Corrected request correlation; null for ordinary invoices.
    Guid? CorrectedRequestId = null,
    // Optional e-invoicing routing code for the recipient.
    string? RoutingCode = null);

/// <summary>
/// Admin-console confirmation of the compensatory correction procedure.
/// </summary>
public sealed record CompensateCustomerRequestAdminRequest(bool ProcedureConfirmed)
{
    /// <summary>
    /// French and English texts describe the same three-document procedure and should be changed
    /// together. ProcedureConfirmed is the staff acknowledgement of these steps.
    /// </summary>
    public const string ProcedureFr =
        "Créez le ticket négatif en caisse, puis une nouvelle vente au bon client et une nouvelle demande de facture. La facture originale reste chez le tiers auquel elle a été transmise : Plus ne la retire ni ne la remplace chez la plateforme agréée. La pièce négative conserve le même destinataire que l'original, même s'il était erroné ; son dépôt PA reste à effectuer depuis cette liste. Rattachez ensuite la nouvelle facture à cette correction pour tracer les trois pièces.";

    /// <summary>
    /// English counterpart of ProcedureFr; keep the wording aligned so both languages give
    /// identical instructions.
    /// </summary>
    public const string ProcedureEn =
        "Create the negative receipt at the point of sale, then a new sale for the correct customer and a new invoice request. The original invoice remains with the third party to whom it was transmitted: Plus neither withdraws nor replaces it at the approved platform. The negative document keeps the same recipient as the original, even if incorrect; its platform submission must still be performed from this list. Then link the new invoice to this correction to trace all three documents.";
}
