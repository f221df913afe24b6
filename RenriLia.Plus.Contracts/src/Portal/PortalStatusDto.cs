/*
 * Positional record bundling one ticket's request, status, customer, payment, merchant and
 * preference details for a portal status view.
 */
using System;
using System.ComponentModel.DataAnnotations;
using RenriLia.Plus.Contracts.CustomerRequests;

namespace RenriLia.Plus.Contracts.Portal;

/// <summary>
/// Only RoutingCode has a default (null), so it alone may be omitted when constructing.
/// </summary>
public sealed record PortalStatusDto(
    string TicketId,
    string RequestType,
    string Status,
    CustomerRequestDisplayStatusDto DisplayStatus,
    DateTime CreatedAt,
    string MaskedEmail,
    bool IsB2b,
    string? CompanyName,
    string? CompanySiret,
    string? ClientName,
    decimal? TotalTtc,
    string? PaymentMethod,
    string FormattedDateTime,
    PortalMerchantDto Merchant,
    PortalPreferencesDto Preferences,
    string? RoutingCode = null);
