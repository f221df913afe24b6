/*
 * Two severities with explicit values; Error is zero, so it is the default.
 */
namespace RenriLia.Plus.Contracts.CustomerRequests;

public enum EInvoiceValidationSeverity
{
    Error = 0,
    Warning = 1,
}
