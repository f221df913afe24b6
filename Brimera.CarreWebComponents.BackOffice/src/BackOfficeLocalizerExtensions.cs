using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects.Api.Universal;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice;

/// <summary>
/// Extensions that turn raw API responses into localized error text.
/// </summary>
public static class BackOfficeLocalizerExtensions
{
    /// <summary>
    /// Résout une réponse d’API en message d’erreur localisé :
    /// par code s’il est connu, sinon par la clé <c>Error</c> avec le
    /// message d’origine.
    /// </summary>
    public static string ApiErrorText(this IStringLocalizer localizer, string message)
    => ApiResponseStatusCodes.GetReason( message, "409" )
       ?? localizer["Error", string.IsNullOrWhiteSpace( message ) ? localizer["EmptyResponse"].Value : ApiMessages.ForDisplay( message )].Value;
}
