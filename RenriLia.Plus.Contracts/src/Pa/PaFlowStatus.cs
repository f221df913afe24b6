namespace RenriLia.Plus.Contracts.Pa;

/// <summary>Display view of a flow status: label, color tone and whether the code was recognized.</summary>
public sealed record PaFlowStatusView(string Label, PaFlowStatusTone Tone, bool Known);

/// <summary>
/// Translation of Chorus Pro invoice/engagement state codes to user-facing label
/// and color tone. Unknown codes pass through as-is so an unrecognized
/// value never crashes the UI.
/// </summary>
public static class PaFlowStatusMap
{
    /// <summary>
    /// Case-insensitive keys, so "ok", "OK" and "Ok" all resolve to the same view. Keys are raw
    /// codes, so the same label can appear under several codes, e.g. "Rejetée" for "Error" and
    /// "213".
    /// </summary>
    static readonly Dictionary<string, PaFlowStatusView> S_Table = new(StringComparer.OrdinalIgnoreCase)
    {
        // -- Pennylane e-invoice & application status --
        ["Pending"] = new("Déposée", PaFlowStatusTone.Pending, true),
        ["Ok"] = new("Reçue", PaFlowStatusTone.Success, true),
        ["Error"] = new("Rejetée", PaFlowStatusTone.Error, true),

        // -- Chorus Pro engagementFactureStatut (status on the invoice engagement) --
        ["200"] = new("Déposée", PaFlowStatusTone.Pending, true),
        ["201"] = new("Émise par la plateforme", PaFlowStatusTone.Pending, true),
        ["202"] = new("Reçue par la plateforme", PaFlowStatusTone.Success, true),
        ["203"] = new("Mise à disposition", PaFlowStatusTone.Success, true),
        ["204"] = new("Prise en charge", PaFlowStatusTone.Success, true),
        ["205"] = new("Approuvée", PaFlowStatusTone.Success, true),
        ["206"] = new("Approuvée partiellement", PaFlowStatusTone.Warning, true),
        ["207"] = new("En litige", PaFlowStatusTone.Warning, true),
        ["208"] = new("Suspendue", PaFlowStatusTone.Warning, true),
        ["209"] = new("Complétée", PaFlowStatusTone.Pending, true),
        ["210"] = new("Refusée", PaFlowStatusTone.Error, true),
        ["211"] = new("Paiement transmis", PaFlowStatusTone.Success, true),
        ["212"] = new("Encaissée", PaFlowStatusTone.Success, true),
        ["213"] = new("Rejetée", PaFlowStatusTone.Error, true)
    };

    /// <summary>Translate a raw Chorus Pro state code into a display view.</summary>
    /// <param name="state">Raw state code (e.g. "201") or a Pennylane status word.</param>
    /// <returns>Display view; falls back to <see cref="PaFlowStatusTone.Unknown"/> for unmapped codes.</returns>
    public static PaFlowStatusView Describe(string? state)
    {
        // Null, empty or blank input yields "N/A" with Known false rather than an exception.
        if (string.IsNullOrWhiteSpace(state))
            return new PaFlowStatusView("N/A", PaFlowStatusTone.Unknown, false);

        // Input is trimmed before lookup, so " 202 " matches "202"; an unmapped code comes back
        // trimmed as its own label with tone Unknown, e.g. "299" shows as "299".
        return S_Table.TryGetValue(state.Trim(), out var view)
            ? view
            : new PaFlowStatusView(state.Trim(), PaFlowStatusTone.Unknown, false);
    }

    /// <summary>All raw state values known to the map.</summary>
    public static IReadOnlyCollection<string> KnownStates => S_Table.Keys;
}
