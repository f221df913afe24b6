namespace RenriLia.Plus.Contracts.CustomerRequests;

/// <summary>Request body for the back office «Lier la copie corrigée» action —
/// narrows an in-flight <c>NouveauClient</c> request to an existing
/// customer by linking it to a replacement request the customer
/// resubmitted via the magic-link wizard's prefilled correction flow
/// (feature spec §16.4 Resubmission Linking). Sibling to
/// <see cref="ProcessCustomerRequestAdminRequest"/>; the action is
/// body-only because the path id identifies the original request, not
/// the replacement.</summary>
public sealed record LinkCustomerRequestCorrectionRequest(Guid ReplacementRequestId);
