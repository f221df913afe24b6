namespace RenriLia.Plus.Contracts.Portal;

/// <summary>
/// One-shot bootstrap payload for the Portal SPA.
/// </summary>
public sealed record PortalBootstrapDto(
    PortalTicketDto Ticket,
    PortalMerchantDto Merchant,
    PortalPreferencesDto Preferences,
    bool ElectronicFiscalModuleEnabled);
