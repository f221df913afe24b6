namespace RenriLia.Plus.Contracts.Settings;

/// <summary>
/// Levels for the e-reporting summary email, aligned with the CGI's own
/// quality levels so the email and the platform tell the same story.
/// Deliberately plain integers: the API surface carries no SBTA vocabulary.
/// </summary>
public static class EReportingEmailLevels
{
    /// <summary>
    /// Values are sent as bare integers, so the numbers themselves are the contract: 0, 1 and 2
    /// must keep their meaning, and no other value is defined here.
    /// </summary>
    public const int Essential = 0; // envoi des transactions uniquement
    public const int Normal = 1;    // CGI essentiel — la recommandation
    public const int Detailed = 2;  // CGI détaillé
}
