/*
 * Portal branding values where every parameter has a default, so omitted strings become empty and
 * both lists stay null.
 */
namespace RenriLia.Plus.Contracts.Settings;

public sealed record GeneralPortalBrandingDto(
    string WelcomeMessage = "",
    string ThankYouMessage = "",
    string SupportPhone = "",
    string SupportEmail = "",
    IReadOnlyList<GeneralPortalLinkDto>? Links = null,
    IReadOnlyList<string>? OfferedRequestTypes = null,
    string EmailSignature = "");
