namespace RenriLia.Plus.Contracts.CustomerRequests;

/// <summary>Result the back office posts back to the POS's process
/// endpoint.</summary>
public sealed record ProcessCustomerRequestAdminResultDto(bool Success, string? Message);
