using System.Globalization;

namespace Brimera.Objects;
/// <summary>
/// Applique le seuil "tardif" aux informations d'abandon.
/// Compare l'heure d'origine au temps de reception.
/// </summary>
public static class AbandonTracePolicy
{
    /// <summary>Nombre maximal d'abandons gardes en file.</summary>
    public const int MaxQueued = 200;
    /// <summary>Age maximum, en jours, d'une heure d'origine acceptee.</summary>
    public const int MaxAgeDays = 60;
    /// <summary>Au-dela de ce delai, l'abandon est qualifie de tardif.</summary>
    public static readonly TimeSpan LateAfter = TimeSpan.FromMinutes(2);
    /// <summary>Avance d'horodate toleree par rapport au temps de reception.</summary>
    public static readonly TimeSpan ClockSkew = TimeSpan.FromMinutes(5);

    /// <summary>
    /// Accepted window is inclusive at both ends: from receivedAt minus 60 days up to receivedAt
    /// plus 5 minutes of skew. A null date is never usable.
    /// </summary>
    public static bool IsUsable(DateTime? originalDate, DateTime receivedAt) => originalDate is { } date && date <= receivedAt.Add(ClockSkew) && date >= receivedAt.AddDays(-MaxAgeDays);
    /// <summary>
    /// Late only when strictly more than 2 minutes old; exactly 2 minutes is not late. A date up to
    /// 5 minutes ahead gives a negative delay, so it is never late.
    /// </summary>
    public static bool IsLate(DateTime? originalDate, DateTime receivedAt) => IsUsable(originalDate, receivedAt) && receivedAt - originalDate!.Value > LateAfter;
    public static string? EventNote(DateTime? originalDate, DateTime receivedAt)
    {
        if (originalDate is null)
            return null;
        // Null was handled above, so a rejected date here is out of the window.
        if (!IsUsable(originalDate, receivedAt))
            return "HEURE D'ORIGINE REFUSEE";
        return IsLate(originalDate, receivedAt)
            ? string.Create(CultureInfo.InvariantCulture, $"ABANDON DU {originalDate.Value:dd/MM/yyyy HH:mm}, RECU A LA SYNCHRO")
            : null;
    }
    public static string JetData(DateTime? originalDate, DateTime receivedAt)
    {
        if (originalDate is not null && !IsUsable(originalDate, receivedAt))
            return "|Hr:refusee";
        // Diff truncates to whole minutes, e.g. a delay of 2 min 59 s gives Diff:2.
        return IsLate(originalDate, receivedAt) ? string.Create(CultureInfo.InvariantCulture, $"|Hr:{originalDate!.Value:yyyyMMdd HHmmss}|Diff:{(int)(receivedAt - originalDate.Value).TotalMinutes}") : string.Empty;
    }
}
