/*
 * Renders one row of StatTile components for a live day, and BuildRenderTree picks one of three
 * layouts. The row shows live figures when Snapshot is set, skeleton placeholders while Loading,
 * and muted "not available" tiles otherwise. Every layout builds its tiles through OpenTile and
 * closes them itself after adding its own parameters, and split bars and skeletons go in as
 * RenderFragment ChildContent. Money, Average and AverageUnit switch between compact output, with
 * the StoreCurrency code as the unit, and amounts formatted by the injected EstablishmentCurrency.
 * Pilot appends an items tile and a VigilanceTile in each layout.
 */
using System.Collections.Generic;
using System.Globalization;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stats.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>The now row: planned revenue, operations, average ticket and, on request, guests and
/// the average guest. With Pilot the items-per-ticket and vigilance tiles follow. While the day
/// is loading the row shows ghost tiles with the same titles; without a day and not loading,
/// each tile reads "not available".</summary>
[Authorize]
public class LiveTiles : ComponentBase
{
    /// <summary>
    /// SVG markup handed to StatTile as its Icon parameter; the live, loading and unavailable
    /// layouts all reuse these constants.
    /// </summary>
    private const string RevenueIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M19 14V6c0-1.1-.9-2-2-2H3c-1.1 0-2 .9-2 2v8c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2zm-2 0H3V6h14v8zm-7-7c-1.66 0-3 1.34-3 3s1.34 3 3 3 3-1.34 3-3-1.34-3-3-3zm13 0v11c0 1.1-.9 2-2 2H4v-2h17V7h2z\"/></g>";

    private const string TicketsIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19.5 3.5L18 2l-1.5 1.5L15 2l-1.5 1.5L12 2l-1.5 1.5L9 2 7.5 3.5 6 2 4.5 3.5 3 2v20l1.5-1.5L6 22l1.5-1.5L9 22l1.5-1.5L12 22l1.5-1.5L15 22l1.5-1.5L18 22l1.5-1.5L21 22V2l-1.5 1.5zM19 19.09H5V4.91h14v14.18zM6 15h12v2H6zm0-4h12v2H6zm0-4h12v2H6z\"/>";

    private const string GuestsIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M16 6v8h3v8h2V2c-2.76 0-5 2.24-5 4zm-5 3H9V2H7v7H5V2H3v7c0 2.21 1.79 4 4 4v9h2v-9c2.21 0 4-1.79 4-4V2h-2v7z\"/>";

    private const string AverageTicketIcon = "<path d=\"M0,0h24v24H0V0z\" fill=\"none\"/><g><path d=\"M19.5,3.5L18,2l-1.5,1.5L15,2l-1.5,1.5L12,2l-1.5,1.5L9,2L7.5,3.5L6,2v14H3v3c0,1.66,1.34,3,3,3h12c1.66,0,3-1.34,3-3V2 L19.5,3.5z M15,20H6c-0.55,0-1-0.45-1-1v-1h10V20z M19,19c0,0.55-0.45,1-1,1s-1-0.45-1-1v-3H8V5h11V19z\"/><rect height=\"2\" width=\"6\" x=\"9\" y=\"7\"/><rect height=\"2\" width=\"2\" x=\"16\" y=\"7\"/><rect height=\"2\" width=\"6\" x=\"9\" y=\"10\"/><rect height=\"2\" width=\"2\" x=\"16\" y=\"10\"/></g>";

    private const string AverageGuestIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M22 9h-4.79l-4.38-6.56c-.19-.28-.51-.42-.83-.42s-.64.14-.83.43L6.79 9H2c-.55 0-1 .45-1 1 0 .09.01.18.04.27l2.54 9.27c.23.84 1 1.46 1.92 1.46h13c.92 0 1.69-.62 1.93-1.46l2.54-9.27L23 10c0-.55-.45-1-1-1zM12 4.8L14.8 9H9.2L12 4.8zM18.5 19l-12.99.01L3.31 11H20.7l-2.2 8zM12 13c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z\"/>";

    private const string ItemsIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M20,2H4C3,2,2,2.9,2,4v3.01C2,7.73,2.43,8.35,3,8.7V20c0,1.1,1.1,2,2,2h14c0.9,0,2-0.9,2-2V8.7c0.57-0.35,1-0.97,1-1.69V4 C22,2.9,21,2,20,2z M19,20H5V9h14V20z M20,7H4V4h16V7z\"/><rect height=\"2\" width=\"6\" x=\"9\" y=\"12\"/></g></g>";

    /// <summary>The live day. Null while the first one is loading; the tiles then keep their ground.</summary>
    [Parameter] public LiveSnapshot? Snapshot { get; set; }

    /// <summary>Whether the guests and average-guest tiles are shown.</summary>
    [Parameter] public bool ShowGuests { get; set; }

    /// <summary>ISO code of the store currency. When set, the row writes current amounts compactly.</summary>
    [Parameter] public string? StoreCurrency { get; set; }

    /// <summary>The first tile's title, "planned revenue" by default.</summary>
    [Parameter] public string? RevenueTitle { get; set; }

    /// <summary>The operations tile's title, "operations" by default.</summary>
    [Parameter] public string? TicketsTitle { get; set; }

    /// <summary>While the first day is on its way: the row keeps its places with ghost tiles so
    /// the layout holds.</summary>
    [Parameter] public bool Loading { get; set; }

    /// <summary>Adds the items-per-ticket and vigilance tiles to the row.</summary>
    [Parameter] public bool Pilot { get; set; }

    /// <summary>The day's paid amounts, handed on to the vigilance tile.</summary>
    [Parameter] public LivePaidDay? Paid { get; set; }

    /// <summary>Whether the revenue tile carries the "live forecast" line.</summary>
    [Parameter] public bool ShowForecast { get; set; }

    /// <summary>The day's forecast, shown only with ShowForecast; "not available" when null.</summary>
    [Parameter] public decimal? Forecast { get; set; }

    /// <summary>Compact tiles whenever a store currency is given.</summary>
    private bool Compact => StoreCurrency is not null;

    /// <summary>The tiles in order for the loading layout: the two fixed ones, then either the
    /// guests, the average ticket and the average guest, behind ShowGuests, or the average ticket alone.</summary>
    private IEnumerable<(string Icon, string Title)> Titles => ShowGuests
        ? new[]
        {
            (RevenueIcon, RevenueTitle ?? L["PlannedRevenue"].Value),
            (TicketsIcon, TicketsTitle ?? L["Operations"].Value),
            (GuestsIcon, L["Guests"].Value),
            (AverageTicketIcon, L["AverageTicket"].Value),
            (AverageGuestIcon, L["AverageGuest"].Value),
        }
        : new[]
        {
            (RevenueIcon, RevenueTitle ?? L["PlannedRevenue"].Value),
            (TicketsIcon, TicketsTitle ?? L["Operations"].Value),
            (AverageTicketIcon, L["AverageTicket"].Value),
        };

    /// <summary>The unit of the revenue split bar: empty in compact tiles, otherwise left to the bar.</summary>
    private string? SplitUnit => Compact ? string.Empty : null;

    /// <summary>The money as a bare number in compact tiles, otherwise formatted in the establishment's currency.</summary>
    private string Money(decimal amount)
        => Compact ? amount.ToString("N2", CultureInfo.CurrentCulture) : Currency.Format(amount);

    /// <summary>One tile's average where both figures are in hand; "not available" when nothing
    /// was counted yet, so the denominator never reads zero.</summary>
    private string Average(decimal amount, int count)
        => StatsMath.Average(amount, count) is { } average ? Money(average) : L["NotAvailable"].Value;

    /// <summary>An average's unit: dropped while the count reads zero.</summary>
    private string? AverageUnit(int count)
        => count != 0 ? StoreCurrency : null;

    /// <summary>
    /// Resolved on every render, so each title and "not available" text follows the current UI
    /// culture.
    /// </summary>
    [Inject] private IStringLocalizer<StatsText> L { get; set; } = default!;

    /// <summary>
    /// Only consulted by Money when no StoreCurrency is set, that is outside compact mode.
    /// </summary>
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Snapshot is tested before Loading, so a day already in hand keeps its live tiles even while
    /// a refresh sets Loading. Only with no snapshot does Loading choose the ghost layout over the
    /// unavailable one.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // With Pilot false the conditional yields null, and concatenating null leaves "sr-tiles
        // sr-live lv-now " with a trailing space rather than failing.
        builder.AddAttribute(1, "class", "sr-tiles sr-live lv-now " + (Pilot ? "lv-pilot" : null));
        if (Snapshot is { } live)
        {
            BuildLive(builder, live);
        }
        else if (Loading)
        {
            BuildLoading(builder);
        }
        else
        {
            BuildUnavailable(builder);
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Opens the tile without closing it and uses sequence to sequence+3. The caller continues at
    /// sequence+4 and must call CloseComponent. For example, OpenTile(builder, 2, …) takes 2–5 and
    /// the revenue Value follows at 6.
    /// </summary>
    private void OpenTile(RenderTreeBuilder builder, int sequence, string icon, string title)
    {
        builder.OpenComponent<StatTile>(sequence);
        builder.AddComponentParameter(sequence + 1, "Compact", Compact);
        builder.AddComponentParameter(sequence + 2, "Icon", icon);
        builder.AddComponentParameter(sequence + 3, "Title", title);
    }

    /// <summary>
    /// Tiles go in a fixed order: revenue, operations, optional guests, average ticket, optional
    /// average guest, then the Pilot pair. Each call site keeps its own sequence numbers, so
    /// toggling ShowGuests or Pilot doesn't shift the frames of the other tiles.
    /// </summary>
    private void BuildLive(RenderTreeBuilder builder, LiveSnapshot live)
    {
        OpenTile(builder, 2, RevenueIcon, RevenueTitle ?? L["PlannedRevenue"].Value);
        builder.AddComponentParameter(6, "Value", Money(live.Total));
        builder.AddComponentParameter(7, "Unit", StoreCurrency);
        // The split fragment numbers its frames 9–22, which is why the next live frame starts at
        // 23.
        builder.AddAttribute(8, "ChildContent", RevenueSplit(live));
        builder.CloseComponent();
        builder.AddMarkupContent(23, "\r\n        ");

        OpenTile(builder, 24, TicketsIcon, TicketsTitle ?? L["Operations"].Value);
        // N0 in the current culture gives whole counts with group separators, e.g. 1234 becomes
        // "1,234" under en-US.
        builder.AddComponentParameter(28, "Value", live.Tickets.ToString("N0", CultureInfo.CurrentCulture));
        builder.AddAttribute(29, "ChildContent", TicketsSplit(live));
        builder.CloseComponent();

        if (ShowGuests)
        {
            OpenTile(builder, 35, GuestsIcon, L["Guests"].Value);
            builder.AddComponentParameter(39, "Value", live.Guests.ToString("N0", CultureInfo.CurrentCulture));
            builder.AddAttribute(40, "ChildContent", GuestsSplit(live));
            builder.CloseComponent();
        }

        OpenTile(builder, 46, AverageTicketIcon, L["AverageTicket"].Value);
        // When StatsMath.Average yields no value, the text falls back to the localized "not
        // available" instead of a number.
        builder.AddComponentParameter(50, "Value", Average(live.Total, live.Tickets));
        // With zero tickets the unit is dropped, together with Muted below, so "not available"
        // never carries a currency code.
        builder.AddComponentParameter(51, "Unit", AverageUnit(live.Tickets));
        builder.AddComponentParameter(52, "Muted", live.Tickets == 0);
        // The note takes the ticket count as a format argument for the "AverageOnOperations" text
        // and is left out of compact tiles.
        builder.AddComponentParameter(53, "Note", Compact ? null : L["AverageOnOperations", live.Tickets].Value);
        builder.CloseComponent();

        if (ShowGuests)
        {
            OpenTile(builder, 54, AverageGuestIcon, L["AverageGuest"].Value);
            // Same pattern as the average ticket, divided over guests; zero guests gives a muted
            // tile with no unit.
            builder.AddComponentParameter(58, "Value", Average(live.Total, live.Guests));
            builder.AddComponentParameter(59, "Unit", AverageUnit(live.Guests));
            builder.AddComponentParameter(60, "Muted", live.Guests == 0);
            builder.CloseComponent();
        }

        if (Pilot)
        {
            OpenTile(builder, 61, ItemsIcon, L["ItemsPerTicket"].Value);
            // A null ItemsPerTicket mutes the tile and shows "not available". Otherwise N1 keeps
            // one decimal, e.g. 2.36 reads "2.4" under en-US.
            builder.AddComponentParameter(65, "Muted", live.ItemsPerTicket is null);
            builder.AddComponentParameter(66, "Value", live.ItemsPerTicket is { } items
                ? items.ToString("N1", CultureInfo.CurrentCulture)
                : L["NotAvailable"].Value);
            builder.CloseComponent();
            builder.AddMarkupContent(67, "\r\n            ");
            builder.OpenComponent<VigilanceTile>(68);
            builder.AddComponentParameter(69, "Snapshot", live);
            // Paid is passed through as is and may be null.
            builder.AddComponentParameter(70, "Paid", Paid);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// The fragment captures live, so the bar renders the values of this render's snapshot.
    /// Collected fills the done part and ToCollect the open part.
    /// </summary>
    private RenderFragment RevenueSplit(LiveSnapshot live) => builder =>
    {
        builder.OpenComponent<StatSplitBar>(9);
        builder.AddComponentParameter(10, "Done", live.Collected);
        builder.AddComponentParameter(11, "Open", live.ToCollect);
        builder.AddComponentParameter(12, "Money", true);
        // SplitUnit is an empty string in compact tiles and null otherwise, which leaves the unit
        // to the bar.
        builder.AddComponentParameter(13, "Unit", SplitUnit);
        builder.AddComponentParameter(14, "DoneLabel", L["Paid"].Value);
        builder.AddComponentParameter(15, "OpenLabel", L["ToCollect"].Value);
        builder.CloseComponent();
        // The forecast line appears only with ShowForecast. A null Forecast still renders the
        // line, with muted "not available" text.
        if (ShowForecast)
        {
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "lv-forecast");
            builder.AddContent(18, L["LiveForecast"].Value);
            builder.AddContent(19, " ");
            builder.OpenElement(20, "span");
            builder.AddAttribute(21, "class", Forecast is null ? "st-muted" : "lv-forecast-value");
            builder.AddContent(22, ForecastText());
            builder.CloseElement();
            builder.CloseElement();
        }
    };

    /// <summary>
    /// With a value the amount is followed by a space and the currency code. For example, a compact
    /// row in en-US with StoreCurrency "EUR" and Forecast 1200 reads "1,200.00 EUR". An empty
    /// StoreCurrency still counts as compact because it is not null, but it adds no suffix.
    /// </summary>
    private string ForecastText()
        => Forecast is { } forecast
            ? Money(forecast) + (string.IsNullOrEmpty(StoreCurrency) ? "" : " " + StoreCurrency)
            : L["NotAvailable"].Value;

    private RenderFragment TicketsSplit(LiveSnapshot live) => builder =>
    {
        builder.OpenComponent<StatSplitBar>(30);
        // The integer counts are cast to decimal, the same type RevenueSplit hands to these Done
        // and Open parameters.
        builder.AddComponentParameter(31, "Done", (decimal)live.ClosedTickets);
        builder.AddComponentParameter(32, "Open", (decimal)live.OpenTickets);
        builder.AddComponentParameter(33, "DoneLabel", L["Finished"].Value);
        builder.AddComponentParameter(34, "OpenLabel", L["InProgress"].Value);
        builder.CloseComponent();
    };

    private RenderFragment GuestsSplit(LiveSnapshot live) => builder =>
    {
        builder.OpenComponent<StatSplitBar>(41);
        builder.AddComponentParameter(42, "Done", (decimal)live.GoneGuests);
        builder.AddComponentParameter(43, "Open", (decimal)live.PresentGuests);
        builder.AddComponentParameter(44, "DoneLabel", L["Gone"].Value);
        builder.AddComponentParameter(45, "OpenLabel", L["Present"].Value);
        builder.CloseComponent();
    };

    /// <summary>
    /// Titles supplies the same icon and title pairs the live layout would show for the current
    /// ShowGuests. Each pass of the loop reuses sequences 71–81, so the tiles are matched by
    /// position.
    /// </summary>
    private void BuildLoading(RenderTreeBuilder builder)
    {
        foreach (var (icon, title) in Titles)
        {
            OpenTile(builder, 71, icon, title);
            // An empty value leaves room for the skeleton passed as ChildContent below.
            builder.AddComponentParameter(75, "Value", "");
            builder.AddAttribute(76, "ChildContent", Ghost(77));
            builder.CloseComponent();
        }

        if (Pilot)
        {
            OpenTile(builder, 82, ItemsIcon, L["ItemsPerTicket"].Value);
            builder.AddComponentParameter(86, "Value", "");
            // Ghost(88) takes 88–92, so the whitespace markup after it starts at 93.
            builder.AddAttribute(87, "ChildContent", Ghost(88));
            builder.CloseComponent();
            builder.AddMarkupContent(93, "\r\n            ");
            builder.OpenComponent<VigilanceTile>(94);
            // Only Loading is set, with no snapshot or Paid.
            builder.AddComponentParameter(95, "Loading", true);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Uses sequence to sequence+4 for the skeleton and its four parameters. Callers leave that
    /// gap: Ghost(77) in the loop ends at 81 before the Pilot frames start at 82.
    /// </summary>
    private static RenderFragment Ghost(int sequence) => builder =>
    {
        builder.OpenComponent<MudSkeleton>(sequence);
        builder.AddComponentParameter(sequence + 1, "SkeletonType", SkeletonType.Text);
        builder.AddComponentParameter(sequence + 2, "Width", "60%");
        builder.AddComponentParameter(sequence + 3, "Height", "40px");
        builder.AddComponentParameter(sequence + 4, "Class", "lv-ghost");
        builder.CloseComponent();
    };

    /// <summary>
    /// Shows revenue, operations and average ticket as muted "not available" whatever ShowGuests
    /// says, followed by the Pilot pair when it is set.
    /// </summary>
    private void BuildUnavailable(RenderTreeBuilder builder)
    {
        OpenTile(builder, 96, RevenueIcon, RevenueTitle ?? L["PlannedRevenue"].Value);
        builder.AddComponentParameter(100, "Value", L["NotAvailable"].Value);
        builder.AddComponentParameter(101, "Muted", true);
        builder.CloseComponent();
        builder.AddMarkupContent(102, "\r\n        ");

        OpenTile(builder, 103, TicketsIcon, TicketsTitle ?? L["Operations"].Value);
        builder.AddComponentParameter(107, "Value", L["NotAvailable"].Value);
        builder.AddComponentParameter(108, "Muted", true);
        builder.CloseComponent();
        builder.AddMarkupContent(109, "\r\n        ");

        OpenTile(builder, 110, AverageTicketIcon, L["AverageTicket"].Value);
        builder.AddComponentParameter(114, "Value", L["NotAvailable"].Value);
        builder.AddComponentParameter(115, "Muted", true);
        builder.CloseComponent();

        if (Pilot)
        {
            OpenTile(builder, 116, ItemsIcon, L["ItemsPerTicket"].Value);
            builder.AddComponentParameter(120, "Value", L["NotAvailable"].Value);
            builder.AddComponentParameter(121, "Muted", true);
            builder.CloseComponent();
            builder.AddMarkupContent(122, "\r\n            ");
            // The VigilanceTile is opened with no parameters at all, neither a snapshot nor
            // Loading.
            builder.OpenComponent<VigilanceTile>(123);
            builder.CloseComponent();
        }
    }
}
