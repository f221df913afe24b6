using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.Settings;

/// <summary>Ссылка для портала (kiosk/customer portal).</summary>
public sealed record GeneralPortalLinkDto(
    [property: StringLength(512)]
    string? Url,
    [property: StringLength(255)]
    string? LinkText,
    [property: StringLength(36)]
    string? Icon);

/// <summary>Обновление полного набора настроек портала клиента.</summary>
public sealed record UpdateGeneralPortalBrandingRequest(
    [property: StringLength(4096)]
    string? WelcomeMessage,
    [property: StringLength(4096)]
    string? ThankYouMessage,
    [property: StringLength(50)]
    string? SupportPhone,
    [property: StringLength(254)]
    string? SupportEmail,
    IReadOnlyList<GeneralPortalLinkDto> Links,
    IReadOnlyList<string> OfferedRequestTypes,
    [property: StringLength(4096)]
    string? EmailSignature);

/// <summary>Обновление только визуальных настроек портала (тема и цвета).</summary>
public sealed record UpdateGeneralPortalCustomizationRequest(
    [property: StringLength(50)]
    string? PortalTheme,
    [property: StringLength(20)]
    string? PortalPrimaryColor,
    [property: StringLength(20)]
    string? PortalTextColor);
