namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>
/// Result of the administration's archive validator — the check performed during fiscal
/// controls, which is the authoritative verdict. Read from the administration's own validator,
/// never derived locally and never shown until it returns.
/// </summary>
public enum FiscalArchiveIntegrity
{
    /// <summary>The authoritative validator confirmed the archive intact.</summary>
    Intact = 0,

    /// <summary>The authoritative validator rejected the archive — it cannot be produced.</summary>
    Altered = 1,

    /// <summary>No authoritative verdict could be reached (validator unavailable, timeout, malformed
    /// result). It must never collapse into <see cref="Intact"/>, and its reason is always shown.</summary>
    NotVerifiable = 2,
}
