namespace RenriLia.Plus.Contracts.CustomerRequests;

/// <summary>
/// Request for the back-office «Envoyer un courriel de suivi» action
/// (feature spec §10.7 Correction Process, §16.3 suivi variant,
/// §17.1). Sent when the POS form simply lacks the email and the
/// request can proceed once the customer supplies it. Carries the
/// request id in the URL, not the body. The body only mirrors the
/// shape of the other courriel requests for symmetry and forward
/// extensibility — the URL is the authoritative identifier.
/// </summary>
public sealed record SendCustomerRequestTrackingEmailRequest(
    Guid RequestId,
    string? TargetEmail);

/// <summary>Request for the back-office «Envoyer le lien de correction»
/// action (feature spec §10.7 Correction Process, §10.7 Correction
/// email content, §17.1). Carries the request id in the URL, not
/// the body.</summary>
public sealed record CorrectCustomerRequestEmailRequest(
    Guid RequestId,
    string? TargetEmail);

/// <summary>Request for the back-office «Signaler un doublon» action
/// (feature spec §10.3 Duplicate Customer, §17.1). Sent at the
/// moment staff confirms a probable-duplicate banner. Carries the
/// request id in the URL, not the body.</summary>
public sealed record SendCustomerRequestDuplicateRequest(
    Guid RequestId,
    string? TargetEmail);
