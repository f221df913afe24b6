/*
 * Builds the one-line note shown under the board's figures from the last read, and cancels any
 * read still running when the component is disposed. Both rely on state kept by the board's other
 * parts: _View and _Loading for the note, and _ReadCancellation, which LoadAsync replaces on every
 * read, for disposal.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stats.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

public partial class StatsBoard : ComponentBase, IDisposable
{
    /// <summary>Where the figures came from, any fallback or failure detail, and the
    /// months whose statistics are incomplete, as one line; null when there is
    /// nothing to say or while loading.</summary>
    private string? SourceLine
    {
        get
        {
            if (_Loading || _View is not { } view)
                return null;
            var parts = new List<string>();
            // A source of "Pos" gets its own fixed text and skips the incomplete-month list below.
            // Any other non-empty source shows the latest ComputedAt among its inventory lines, in
            // local time, when there is one.
            if (view.Source == "Pos")
                parts.Add(L["SourcePos"]);
            else if (!string.IsNullOrEmpty(view.Source))
                parts.Add(view.Inventory.Max(line => line.ComputedAt) is { } computedAt
                    ? L["SourcePlusAt", computedAt.ToLocalTime().ToString("g")]
                    : L["SourcePlus"]);
            if (!string.IsNullOrEmpty(view.FallbackReason))
                parts.Add(L["FallbackReason", view.FallbackReason]);
            if (!string.IsNullOrEmpty(view.Detail))
                parts.Add(L["FailureDetail", view.Detail]);
            if (view.Source != "Pos")
            {
                // Each inventory month is judged against the current period's last day. Only
                // months whose status is not Available are listed, each as "month (status label)".
                var incomplete = view.Inventory
                    .Select(line => (line.Month, Status: StatsSource.CoverageStatus(line, Range.End)))
                    .Where(entry => entry.Status != StatsReadStatus.Available)
                    .ToList();
                if (incomplete.Count > 0)
                    parts.Add(L["IncompleteMonths", string.Join(", ",
                        incomplete.Select(entry => $"{entry.Month} ({L[entry.Status + "Label"]})"))]);
            }
            return parts.Count == 0 ? null : string.Join(" · ", parts);
        }
    }

    public void Dispose()
    {
        _ReadCancellation?.Cancel();
        _ReadCancellation?.Dispose();
        // Once the field is cleared, a read that is still finishing no longer matches it, so that
        // read's finally block leaves _Loading as it is.
        _ReadCancellation = null;
    }
}
