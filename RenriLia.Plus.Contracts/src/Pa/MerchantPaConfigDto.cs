/*
 * Holds a merchant's stored provider configuration as a positional record. The trailing parameters
 * have defaults, so callers can leave them out and get Production with sandbox disallowed.
 */
using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.Pa;

/// <summary>
/// The record has no secret field, only the HasClientSecret flag saying whether one exists.
/// </summary>
public sealed record MerchantPaConfigDto(
    [property: Required] string Provider,
    [property: Required] PaStatus Status,
    string? Siren,
    string? ExternalAccountRef,
    DateTime? SelectedAtUtc,
    DateTime? ActivatedAtUtc,
    string? EstablishmentName,
    string? RuntimeBaseUrl,
    string? RuntimeTokenUrl,
    string? EstablishmentAddress = null,
    string? EstablishmentNaf = null,
    string? EstablishmentDisplayName = null,
    PaEnvironment Environment = PaEnvironment.Production,
    bool SandboxAllowed = false,
    string? ClientId = null,
    string? Scope = null,
    bool HasClientSecret = false,
    DateTime? ConnectedAtUtc = null);
