/*
 * Carries a Siren, runtime and token URLs, and client credentials, all of them required.
 */
using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.Pa;

/// <summary>
/// The property target puts the attributes on the generated properties, where validators read them.
/// The StringLength bounds demand exactly nine characters.
/// </summary>
public sealed record UpdateAfnorPaConfigRequest(
    [property: Required][property: StringLength(9, MinimumLength = 9)] string Siren,
    [property: Required][property: Url] string RuntimeBaseUrl,
    [property: Required][property: Url] string RuntimeTokenUrl,
    [property: Required] string ClientId,
    [property: Required] string ClientSecret,
    [property: Required] string Scope);
