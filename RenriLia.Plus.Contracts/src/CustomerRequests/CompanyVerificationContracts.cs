/*
 * Immutable records for checking a company identifier and reporting a request's display status,
 * plus a helper that builds a file name from a document or ticket number.
 */
namespace RenriLia.Plus.Contracts.CustomerRequests;

public sealed record CompanyVerificationRequest(
    string Identifier,
    string CompanyName);

public sealed record VerifiedCompanyDto(
    string Siren,
    string CompanyName,
    string Address,
    string PostalCode,
    string City,
    string? NafCode = null,
    string? VatNumber = null,
    string? LegalCategory = null);

public sealed record CompanyVerificationDto(
    string Status,
    VerifiedCompanyDto? Company,
    string? Token,
    string MessageFr,
    string? MessageEn);

public sealed record CustomerRequestDisplayStatusDto(
    string Code,
    string LabelFr,
    string LabelEn,
    bool IsFinal);

public static class CustomerRequestFileName
{
    private static readonly char[] S_Forbidden = ['\\', '/', ':', '*', '?', '"', '<', '>', '|'];

    public static string For(string documentNumber, string ticketId, string extension)
    {
        // Uses the ticket id when the document number is blank, swaps control and reserved
        // characters for '-', then drops trailing dots and spaces; "FA/12:34." becomes "FA-12-34".
        var stem = string.Concat((string.IsNullOrWhiteSpace(documentNumber)
                ? ticketId
                : documentNumber).Trim()
            .Select(c => char.IsControl(c) || Array.IndexOf(S_Forbidden, c) >= 0 ? '-' : c))
            .TrimEnd('.', ' ');
        if (stem.Length == 0) stem = "document";
        // "pdf" and ".pdf" both yield "stem.pdf".
        return $"{stem}.{extension.TrimStart('.')}";
    }
}
