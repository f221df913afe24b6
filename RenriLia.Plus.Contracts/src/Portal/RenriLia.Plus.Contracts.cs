/*
 * Immutable records carry a merchant's identity and address, plus its portal look, legal texts and
 * support contacts; preferences can hold a list of link records, and every optional member
 * defaults to null or false.
 */
namespace RenriLia.Plus.Contracts.Portal {
    using global::System.Collections.Generic;

    public sealed record PortalMerchantDto(
        string Name,
        string DisplayName,
        string Siret,
        string AddressLine1,
        string AddressLine2,
        string PostalCode,
        string City,
        string? CurrencyCode = null);

    /// <summary>
    /// Each legal text sits beside its own integer version; a null Links or OfferedRequestTypes
    /// differs from an empty list.
    /// </summary>
    public sealed record PortalPreferencesDto(
        string Theme,
        string PrimaryColor,
        string TextColor,
        string BackgroundImage,
        string Cgv,
        string Rgpd,
        int CgvVersion,
        int RgpdVersion,
        bool IsPremium = false,
        string? LogoUrl = null,
        string? WelcomeMessage = null,
        string? ThankYouMessage = null,
        string? SupportPhone = null,
        string? SupportEmail = null,
        IReadOnlyList<PortalLinkDto>? Links = null,
        IReadOnlyList<string>? OfferedRequestTypes = null);

    public sealed record PortalLinkDto(string Kind, string Url);
}
