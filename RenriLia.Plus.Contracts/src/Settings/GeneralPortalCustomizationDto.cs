/*
 * Portal appearance settings where the four look strings are required, while the logo defaults to
 * empty and Branding to null.
 */
namespace RenriLia.Plus.Contracts.Settings;

public sealed record GeneralPortalCustomizationDto(
    string PortalTheme,
    string PortalPrimaryColor,
    string PortalTextColor,
    string PortalBackgroundImage,
    string PortalLogo = "",
    GeneralPortalBrandingDto? Branding = null);
