namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>Helpers purs sur la liste des transmissions (Stage 13/16).</summary>
public static class EReportingSubmissionTracking
{
    /// <summary>Vrai si la soumission concerne la caisse demandee (virgule = logique-caisse partagee).</summary>
    public static bool MatchesTerminal(EReportingSubmissionDto submission, string machineName) =>
        string.IsNullOrWhiteSpace(machineName)
        || submission.PosMachineName
            .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Contains(machineName.Trim(), StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Indique si une periode exacte (debut ET fin) a deja ete transmise pour la caisse (Stage 16).
    /// Prend la derniere tentative connue pour cette periode : bloque le retransmission de ce qui est
    /// deja accepte/soumis.
    /// </summary>
    public static bool IsPeriodTransmitted(
        IEnumerable<EReportingSubmissionDto> submissions, DateTime start, DateTime end, string machineName) =>
        submissions
            .Where(s => s.ReportingPeriodStart.Date == start.Date && s.ReportingPeriodEnd.Date == end.Date
                && MatchesTerminal(s, machineName))
            .OrderByDescending(s => s.CreatedAt)
            .ThenByDescending(s => s.AttemptNumber)
            .FirstOrDefault() is { Status: "Submitted" or "Accepted" };
}
