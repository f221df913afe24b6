using System.Text.RegularExpressions;
using Brimera.Objects.Api.Universal;

namespace Brimera.CarreWebComponents.BackOffice.Components;

/// <summary>
/// Turns raw API error text into the text the cashier should read.
/// </summary>
/// <remarks>
/// The cloud sends its refusal in the error property as
/// <c>{HttpCode}: {message}</c>, for example
/// <c>400: artikel VEN-CARNET WEB not found.</c>. A snackbar must show a clean
/// sentence, so the code is cut off here.
/// </remarks>
public static partial class ApiMessages
{
    /// <summary>
    /// Matches a code from 100 to 599 at the start, with optional spaces around the colon. For
    /// example, " 400 : not found" becomes "not found". Replace is limited to one match, so only
    /// the leading code is removed and later text such as "500: x" inside the message stays.
    /// </summary>
    [GeneratedRegex(@"^\s*[1-5]\d\d\s*:\s*")]
    private static partial Regex HttpCodePrefix();

    // Status with which the cloud refuses an outdated POS API version.
    private const string CloudRefusedVersion = "204";

    /// <summary>
    /// Returns the message with the leading HTTP code of the cloud's refusal
    /// removed, or null when it is null.
    /// </summary>
    /// <param name="message">Error text returned by the API client.</param>
    public static string ForDisplay(this string message) =>
        message is null ? null : HttpCodePrefix().Replace(message, string.Empty, 1);

    /// <summary>
    /// Shows the reason of a conflict refusal or the message without its HTTP
    /// code, falling back to <paramref name="fallback"/>.
    /// </summary>
    public static string RefusalText(this string message, string fallback) =>
        message.RefusalText() ?? fallback;

    /// <summary>
    /// Shows the reason of a conflict refusal or the message without its HTTP
    /// code, or null when the text is blank.
    /// </summary>
    public static string RefusalText(this string message) =>
        !string.IsNullOrWhiteSpace(message)
            ? ApiResponseStatusCodes.GetReason(message, "409") ?? message.ForDisplay()
            : null;

    /// <summary>
    /// Tells that this POS has to be updated: the cloud answered that the POS
    /// identifier is unknown or that its API version is outdated.
    /// </summary>
    public static bool IsOutdatedPos(this string message) =>
        ApiResponseStatusCodes.GetReason(message, "404") is not null
        || ApiResponseStatusCodes.GetReason(message, CloudRefusedVersion) is not null;
}
