/*
 * Positional record holding a registration's identifiers, status, direction and optional company
 * and store details.
 */
using System;

namespace RenriLia.Plus.Contracts.Pennylane;

/// <summary>
/// ProvisionedAtUtc is a DateTime, unlike the DateTimeOffset creation and update timestamps.
/// </summary>
public sealed record PennylaneManagedPaRegistrationDto(
    string Siren,
    string Siret,
    string Status,
    string ExchangeDirection,
    DateTimeOffset? CreatedAt,
    DateTimeOffset? UpdatedAt,
    long? CompanyId,
    string? CompanyName,
    string? PosId,
    string? StoreName,
    string? EmailMasked,
    DateTime? ProvisionedAtUtc);
