using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stats.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>The vigilance indicators: a standing tile on the Stats page, above the period
/// columns — "right now" figures aren't tied to a date the way a column is.
/// </summary>
[Authorize]
public class VigilanceTile : ComponentBase
{
    /// <summary>The scoped-CSS attribute of this component's stylesheet.</summary>
    private const string ScopeAttribute = "b-fwtzdcnbkf";

    /// <summary>
    /// SVG inner markup handed to StatTile as its Icon. The path data is kept verbatim.
    /// </summary>
    private const string TileIcon =
        "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M12 5.99L19.53 19H4.47L12 5.99M12 2L1 21h22L12 2zm1 14h-2v2h2v-2zm0-6h-2v4h2v-4z\"/>";

    /// <summary>
    /// Inner SVG markup for the MudIcon beside the service-too-long note.
    /// </summary>
    private const string AlertIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M1 21h22L12 2 1 21zm12-3h-2v-2h2v2zm0-4h-2v-4h2v4z\"/>";

    /// <summary>The last live fetch — null until the server answers, or when it can't (the tile
    /// then says “not available”).</summary>
    [Parameter] public LiveSnapshot? Snapshot { get; set; }

    /// <summary>True on a SHIFT/DAY period before its first live load — the tile shows a
    /// skeleton instead of “not available”.</summary>
    [Parameter] public bool Loading { get; set; }

    /// <summary>The assigned paid day's live vigilance: it adds the paid-day-specific lines —
    /// negatives and tips. While null, those lines say the paid day is awaited.</summary>
    [Parameter] public LivePaidDay? Paid { get; set; }

    [Inject] private IStringLocalizer<StatsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>Mute a missing figure (not available) rather than dressing it up as a bad
    /// number.</summary>
    private static string? Muted(object? value) => value is null ? "mud-text-disabled" : null;

    /// <summary>
    /// A null count shows the localized "not available" text rather than 0, so missing data never
    /// reads as a real zero.
    /// </summary>
    private string Count(int? count) =>
        count?.ToString("N0", System.Globalization.CultureInfo.CurrentCulture) ?? L["NotAvailable"];

    /// <summary>“<c>3 · 17,00</c>” — or just the count when there is none or no total.</summary>
    private string CountAndTotal(int? count, decimal? total) =>
        count is { } c && c > 0 && total is { } t
            ? $"{c.ToString("N0", System.Globalization.CultureInfo.CurrentCulture)} · {t.ToString("N2", System.Globalization.CultureInfo.CurrentCulture)}"
            : Count(count);

    /// <summary>
    /// The non-breaking space keeps the day and the time on one line.
    /// </summary>
    private string Date(DateTime? date) =>
        date?.ToString("dd/MM\u00A0HH:mm", System.Globalization.CultureInfo.CurrentCulture) ?? L["NotAvailable"];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<StatTile>(0);
        builder.AddComponentParameter(1, "Compact", true);
        builder.AddComponentParameter(2, "Icon", TileIcon);
        builder.AddComponentParameter(3, "Title", (string)L["Vigilance"]);
        // Value is empty when data is present or still loading. The "not available" text appears
        // only when neither applies, so it never sits beside the lines or the skeleton.
        builder.AddComponentParameter(4, "Value", Snapshot?.Vigilance is null && !Loading ? (string)L["NotAvailable"] : "");
        builder.AddComponentParameter(5, "Muted", true);
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)RenderVigilance);
        builder.CloseComponent();
    }

    private void RenderVigilance(RenderTreeBuilder builder)
    {
        // Read once so that every check and line below uses the same snapshot.
        var snapshot = Snapshot;
        if (snapshot?.Vigilance is { } vigilance)
        {
            string longOpen = vigilance.LongOpenMinutes is { } minutes
                ? L["LongOpen", minutes]
                : L["LongOpenUnknown"];
            // RenderLine uses sequence numbers from the start value up to start+10. Starting
            // values 20 apart keep the ranges from overlapping.
            RenderLine(builder, 10, longOpen, Muted(vigilance.LongOpenTickets), Count(vigilance.LongOpenTickets));
            RenderLine(builder, 30, L["CancelledTickets"], Muted(vigilance.CancelledTickets),
                CountAndTotal(vigilance.CancelledTickets, vigilance.CancelledTotal));

            // Each branch has its own sequence ranges (50/70 against 90/110), so the diff never
            // treats a waiting line as the same node as a figure line.
            if (Paid is { } paid)
            {
                RenderLine(builder, 50, L["NegativeTickets"], Muted(paid.Negatives),
                    CountAndTotal(paid.Negatives, paid.NegativeTotal));
                RenderLine(builder, 70, L["Tips"], Muted(paid.Tips),
                    paid.Tips?.ToString("N2", System.Globalization.CultureInfo.CurrentCulture) ?? L["NotAvailable"]);
            }
            else
            {
                RenderLine(builder, 90, L["NegativeTickets"], "mud-text-secondary", L["PaidDayWaits"]);
                RenderLine(builder, 110, L["Tips"], "mud-text-secondary", L["PaidDayWaits"]);
            }

            // The class concatenation yields "vg-line " with a trailing space when the service
            // isn't too long. That is harmless in a class list.
            RenderLine(builder, 130, L["ServiceOpen"], Muted(vigilance.ServiceStart), Date(vigilance.ServiceStart),
                "vg-line " + (snapshot.ServiceTooLong ? "mud-warning-text" : null));

            if (snapshot.ServiceTooLong)
            {
                builder.OpenElement(150, "div");
                builder.AddAttribute(151, "class", "vg-note mud-warning-text");
                builder.AddAttribute(152, ScopeAttribute);
                builder.OpenComponent<MudIcon>(153);
                builder.AddComponentParameter(154, "Icon", AlertIcon);
                builder.AddComponentParameter(155, "Class", "vg-alert");
                builder.CloseComponent();
                // The alert threshold is shown in hours, taken from ServiceAlertAfter.
                builder.AddContent(156, (string)L["ServiceTooLong", LiveVigilance.ServiceAlertAfter.TotalHours]);
                builder.CloseElement();
            }

            RenderLine(builder, 170, L["LastReport"], Muted(vigilance.LastReport), Date(vigilance.LastReport));
            // Returning here means the skeleton below only ever renders when there is no vigilance
            // data.
            return;
        }

        // With no data and no load in progress, the body stays empty and the tile's Value carries
        // "not available".
        if (Loading)
        {
            builder.OpenComponent<MudSkeleton>(200);
            builder.AddComponentParameter(201, "SkeletonType", SkeletonType.Text);
            builder.AddComponentParameter(202, "Width", "60%");
            builder.AddComponentParameter(203, "Height", "40px");
            builder.AddComponentParameter(204, "Class", "lv-ghost");
            builder.CloseComponent();
        }
    }

    /// <summary>One “name — value” line of the tile.</summary>
    private static void RenderLine(RenderTreeBuilder builder, int sequence, string name, string? valueClass,
        string value, string lineClass = "vg-line")
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", lineClass);
        builder.AddAttribute(sequence + 2, ScopeAttribute);
        builder.OpenElement(sequence + 3, "span");
        builder.AddAttribute(sequence + 4, "class", "vg-name");
        builder.AddAttribute(sequence + 5, ScopeAttribute);
        builder.AddContent(sequence + 6, name);
        builder.CloseElement();
        builder.OpenElement(sequence + 7, "b");
        // A null valueClass leaves out the class attribute, because Blazor omits null-valued
        // attributes.
        builder.AddAttribute(sequence + 8, "class", valueClass);
        builder.AddAttribute(sequence + 9, ScopeAttribute);
        builder.AddContent(sequence + 10, value);
        builder.CloseElement();
        builder.CloseElement();
    }
}
