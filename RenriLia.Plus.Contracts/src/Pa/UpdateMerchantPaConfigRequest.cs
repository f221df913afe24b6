/*
 * Chooses a provider and its runtime endpoints, and Environment falls back to Production when
 * omitted.
 */
using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.Pa;

/// <summary>
/// Siren must be exactly nine characters long, and unlike the Afnor request, no client credentials
/// are carried here.
/// </summary>
public sealed record UpdateMerchantPaConfigRequest(
    [property: Required] string Provider,
    [property: Required][property: StringLength(9, MinimumLength = 9)] string Siren,
    [property: Required][property: Url] string RuntimeBaseUrl,
    [property: Required][property: Url] string RuntimeTokenUrl,
    PaEnvironment Environment = PaEnvironment.Production);
