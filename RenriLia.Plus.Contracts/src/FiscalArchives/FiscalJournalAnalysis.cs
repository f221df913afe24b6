using System.Collections.Generic;

namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>Official and technical events extracted from one terminal journal.</summary>
public sealed class FiscalJournalAnalysis
{
    /// <summary>
    /// Each event is a raw column-to-value map taken from the journal.
    /// </summary>
    public List<Dictionary<string, string>> AuditEvents { get; init; } = [];
    public List<Dictionary<string, string>> TechnicalEvents { get; init; } = [];
    /// <summary>
    /// Counts are keyed by operation code; codes never seen are absent rather than zero.
    /// </summary>
    public Dictionary<string, int> EventsByCode { get; init; } = [];
    public Dictionary<string, int> OperatorActivity { get; init; } = [];

    /// <summary>Total events retained for visibility, including technical logs.</summary>
    public int TotalEvents => AuditEvents.Count + TechnicalEvents.Count;

    /// <summary>Distinct operator identifiers with recorded activity.</summary>
    public int UniqueOperators => OperatorActivity.Count;

    /// <summary>Count one operation code without assuming every code is present.</summary>
    public int CountOf(string operationCode) => EventsByCode.GetValueOrDefault(operationCode);
}
