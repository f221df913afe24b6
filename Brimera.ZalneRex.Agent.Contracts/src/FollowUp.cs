using System.Globalization;
using System.Text.RegularExpressions;

namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// One saved follow-up: an investigation snapshot that can be re-run with fresh data.
/// </summary>
public sealed record FollowUp(string Id, string Title, string Question, DateTime SavedAt)
{
    // ----- Temporal-drift freezing -----
    // A saved follow-up records the dates its date-relative words resolved TO at capture
    // time, because a re-run executes later.

    private static readonly CultureInfo S_French = CultureInfo.GetCultureInfo("fr-FR");

    /// <summary>
    /// Applied in array order; each pattern's replacement starts with "le", "en" or "du", so no
    /// later pattern matches text an earlier one produced.
    /// </summary>
    private static readonly (Regex Pattern, Func<DateTime, string> Resolve)[] S_Relatives =
    {
        (new Regex(@"\baujourd['’ ]?hui\b", RegexOptions.IgnoreCase), now => $"le {now:dd/MM/yyyy}"),
        (new Regex(@"\bavant-hier\b", RegexOptions.IgnoreCase), now => $"le {now.AddDays(-2):dd/MM/yyyy}"),
        (new Regex(@"\bhier\b", RegexOptions.IgnoreCase), now => $"le {now.AddDays(-1):dd/MM/yyyy}"),
        (new Regex(@"\bce mois(-ci)?\b", RegexOptions.IgnoreCase), Month),
        (new Regex(@"\ble mois dernier\b", RegexOptions.IgnoreCase), now => Month(now.AddMonths(-1))),
        (new Regex(@"\bcette semaine\b", RegexOptions.IgnoreCase), now => Week(Monday(now))),
        (new Regex(@"\bla semaine derni[eè]re\b", RegexOptions.IgnoreCase), now => Week(Monday(now).AddDays(-7))),
        (new Regex(@"\bcette ann[eé]e\b", RegexOptions.IgnoreCase), now => $"en {now:yyyy}"),
        (new Regex(@"\bl['’ ]ann[eé]e derni[eè]re\b", RegexOptions.IgnoreCase), now => $"en {now.AddYears(-1):yyyy}"),
    };

    /// <summary>
    /// Month name in French, e.g. March 2025 gives "en mars 2025", independent of the current
    /// culture.
    /// </summary>
    private static string Month(DateTime date) => "en " + date.ToString("MMMM yyyy", S_French);

    /// <summary>Monday..Sunday week starts, i.e. (dayOfWeek + 6) mod 7 days back from Sunday-first enum.</summary>
    private static DateTime Monday(DateTime date) => date.Date.AddDays(-((((int)date.DayOfWeek) + 6) % 7));

    /// <summary>
    /// Monday through Sunday inclusive, e.g. 03/03/2025 gives "du 03/03/2025 au 09/03/2025".
    /// </summary>
    private static string Week(DateTime monday) => $"du {monday:dd/MM/yyyy} au {monday.AddDays(6):dd/MM/yyyy}";

    /// <summary>
    /// The question with resolvable date-relative words bound to their concrete dates as
    /// of <paramref name="now"/>; null when there is nothing to bind.
    /// </summary>
    public static string? Freeze(string question, DateTime now)
    {
        var frozen = question;
        foreach (var (pattern, resolve) in S_Relatives)
        {
            // The resolved text is computed once per pattern and used for every match of it.
            frozen = pattern.Replace(frozen, resolve(now));
        }

        // Ordinal equality means no pattern matched, so null tells the caller to keep the original
        // question.
        return string.Equals(frozen, question, StringComparison.Ordinal) ? null : frozen;
    }
}
