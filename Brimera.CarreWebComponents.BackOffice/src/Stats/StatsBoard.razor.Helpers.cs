/*
 * Draws the whole board by hand into a RenderTreeBuilder from state kept in the other parts of
 * StatsBoard: the period mode and dates, the last read in _View, _Loading, and the guest and user
 * flags. BuildRenderTree wraps BuildPage, which lays out the header, the period picker, the
 * comparison control and the subtitle. BuildContent then draws exactly one of a progress bar, a
 * failure panel, an empty notice or the figures. BuildFigures draws the tiles and lists, calls
 * BuildCharts, and ends with a month table or a day table. Small helpers turn sums and counts into
 * formatted values and differences through StatsMath and the establishment currency.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Rendering of the board and the figures it shows.
/// </summary>
public partial class StatsBoard
{
    /// <summary>An average over a count, or the not-available text when there is
    /// nothing to average.</summary>
    private string Average(decimal amount, int count)
    {
        // A null from StatsMath.Average becomes the localized not-available text, not a formatted
        // amount. Tiles and table cells all show averages through this method.
        if (StatsMath.Average(amount, count) is not decimal figure)
            return L["NotAvailable"];
        return Currency.Format(figure);
    }

    /// <summary>A difference against what the period is compared with, or null when
    /// there is no previous figure.</summary>
    private static decimal? Change(decimal current, decimal? previous)
        => previous is { } figure ? StatsMath.Variation(current, figure) : null;

    /// <summary>A difference between two averages, each computed over its own period.
    /// Null when either average has nothing to be an average of.</summary>
    private static decimal? ChangeAverage(decimal amount, int count, decimal? previousAmount,
        int? previousCount)
    {
        // The method stops with null at the first missing piece: the current average, either
        // previous figure (both null when no comparison was read), or the previous average. The
        // variation is taken only when both averages exist.
        if (StatsMath.Average(amount, count) is not { } current
            || previousAmount is not { } previous || previousCount is not { } previousCount2
            || StatsMath.Average(previous, previousCount2) is not { } baseline)
            return null;
        // Each average is taken over its own period's count. The variation therefore compares
        // spend per ticket or per guest between the two periods, not the totals.
        return StatsMath.Variation(current, baseline);
    }

    /// <summary>An amount as money, or null when there is none.</summary>
    private string? Money(decimal? value) => value is { } figure ? Currency.Format(figure) : null;

    /// <summary>A count (tickets, guests), or null when there is none.</summary>
    private static string? Count(int? value) => value is { } figure ? figure.ToString("N0") : null;

    /// <summary>The note under a difference whose previous figure is zero although
    /// a previous period was read.</summary>
    private string? NothingBefore(decimal? previous)
        => _View?.Previous is not null && previous is 0m ? L["NothingBefore"] : null;

    /// <summary>
    /// Sequence numbers are fixed for each source position so that Blazor's diff can match frames
    /// between renders. The methods below share one numbering. Helpers that take a base number also
    /// use the one or two numbers after it, so any new frame needs a number that no other method
    /// uses.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sets the browser title to the same localized Title that the page header shows.
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, (string)L["Title"])));
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildPage);
        builder.CloseComponent();

        // The two style components are added after the page content and take no parameters.
        builder.OpenComponent<StatsStyles>(371);
        builder.CloseComponent();
        builder.OpenComponent<StackedTableStyles>(373);
        builder.CloseComponent();
    }

    private void BuildPage(RenderTreeBuilder page)
    {
        // The header has a back button on the left and an options menu on the right.
        page.OpenComponent<PageHeader>(6);
        page.AddComponentParameter(7, "Title", (string)L["Title"]);
        page.AddAttribute(8, "LeftSection", (RenderFragment)(left =>
        {
            left.OpenComponent<HeaderButton>(9);
            left.AddComponentParameter(10, "Icon", Icons.Material.Filled.ArrowBack);
            left.AddComponentParameter(11, "Label", (string)L["Back"]);
            // Back goes through BackOfficeNavigation with BackTo, the value of the "back" query
            // parameter. BackTo is null when the link did not carry one.
            left.AddComponentParameter(12, "OnClick",
                EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation, BackTo)));
            left.CloseComponent();
        }));
        page.AddAttribute(13, "RightSection", (RenderFragment)(right =>
        {
            right.OpenComponent<HeaderMenu>(14);
            right.AddComponentParameter(15, "Label", (string)L["Options"]);
            right.AddAttribute(16, "ChildContent", (RenderFragment)(menu =>
            {
                // The menu changes mode through SelectMode, which only sets _Mode and starts no
                // read. The next read comes from the period picker or from a comparison control.
                menu.OpenComponent<PeriodModeMenuItems>(17);
                menu.AddComponentParameter(18, "Mode", (PeriodSelector.PeriodMode?)_Mode);
                menu.AddComponentParameter(19, "ModeChanged",
                    EventCallback.Factory.Create<PeriodSelector.PeriodMode>(this, SelectMode));
                menu.AddComponentParameter(20, "AllowYear", true);
                menu.CloseComponent();
            }));
            right.CloseComponent();
        }));
        page.CloseComponent();

        // sr-body holds everything under the header, down to the source line.
        page.OpenElement(22, "div");
        page.AddAttribute(23, "class", "sr-body");

        // The picker receives the current year, month, mode and custom dates, and hides its own
        // values. It caps choices at the last closed day. A pick goes to SelectPeriodAsync, which
        // stores it and reloads.
        page.OpenComponent<PeriodSelector>(24);
        page.AddComponentParameter(25, "Year", _Year);
        page.AddComponentParameter(26, "Month", _Month);
        page.AddComponentParameter(27, "ShowValues", false);
        page.AddComponentParameter(28, "AllowYear", true);
        page.AddComponentParameter(29, "CurrentMode", _Mode);
        // _Dates stays null until a range is chosen or a link opens one, and until then the custom
        // start and end are passed as null.
        page.AddComponentParameter(30, "CustomStart", _Dates?.Start);
        page.AddComponentParameter(31, "CustomEnd", _Dates?.End);
        page.AddComponentParameter(32, "MaxDate", Source.LastClosedDay);
        page.AddComponentParameter(33, "OnPeriodChanged",
            EventCallback.Factory.Create<(DateTime Start, DateTime End)>(this, SelectPeriodAsync));
        page.CloseComponent();

        BuildComparisonControl(page);

        // The subtitle always names the current period. The "compared to" part appears only when
        // the last read returned a previous window.
        page.OpenElement(62, "div");
        page.AddAttribute(63, "class", "sr-subtitle");
        page.AddContent(64, PeriodLabel);
        if (PreviousLabel is { } previousLabel)
        {
            page.OpenElement(65, "span");
            page.AddAttribute(66, "class", "sr-compared");
            // The separator is written as raw markup rather than as escaped text.
            page.AddMarkupContent(67, "· ");
            page.AddContent(68, (string)L["ComparedTo", previousLabel]);
            page.CloseElement();
        }
        page.CloseElement();

        // This caption appears when the period itself was read but its comparison ended in a
        // status other than Ready, and it shows the localized reason.
        if (ComparisonProblem is { } problem)
        {
            page.OpenComponent<MudText>(69);
            page.AddComponentParameter(70, "Typo", Typo.caption);
            page.AddComponentParameter(71, "Class", "mud-text-secondary px-2");
            page.AddAttribute(72, "ChildContent", (RenderFragment)(text => text.AddContent(73, problem)));
            page.CloseComponent();
        }

        // BuildContent opens its own div, so the loading bar, failure panel, empty notice or
        // figures all sit between the subtitle and the source line.
        BuildContent(page);

        // SourceLine is null while loading and when there is nothing to report; in those cases no
        // source div is written.
        if (SourceLine is { } source)
        {
            page.OpenElement(367, "div");
            page.AddAttribute(368, "class", "sr-source");
            page.AddContent(369, source);
            page.CloseElement();
        }

        page.CloseElement();
    }

    private void BuildComparisonControl(RenderTreeBuilder builder)
    {
        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "sr-period");
        // A chosen range offers three comparison options, while a month or a year offers only on
        // or off. Each control is bound to its own field, so switching mode leaves the other
        // choice as it was.
        if (_Mode == PeriodSelector.PeriodMode.Custom)
        {
            // The toggle allows single selection and shows no check mark. A new value goes to
            // SelectCompareAsync, which stores it and reloads.
            builder.OpenComponent<MudToggleGroup<StatsComparison>>(37);
            builder.AddComponentParameter(38, "Value", _CompareChoice);
            builder.AddComponentParameter(39, "ValueChanged",
                EventCallback.Factory.Create<StatsComparison>(this, SelectCompareAsync));
            builder.AddComponentParameter(40, "Size", Size.Small);
            builder.AddComponentParameter(41, "Color", Color.Primary);
            builder.AddComponentParameter(42, "CheckMark", false);
            builder.AddComponentParameter(43, "SelectionMode", SelectionMode.SingleSelection);
            builder.AddAttribute(44, "ChildContent", (RenderFragment)(items =>
            {
                // Each item uses its base number and the next two, so the bases are spaced four
                // apart to keep the items from overlapping.
                AddCompareItem(items, 45, StatsComparison.None, "CompareNone");
                AddCompareItem(items, 49, StatsComparison.Previous, "ComparePrevious");
                AddCompareItem(items, 53, StatsComparison.LastYear, "CompareLastYear");
            }));
            builder.CloseComponent();
        }
        else
        {
            // SelectComparisonOnAsync stores the switch and reloads. While the switch is on,
            // LoadAsync asks for a comparison in the same unit as the period.
            builder.OpenComponent<MudSwitch<bool>>(56);
            builder.AddComponentParameter(57, "Value", _ComparisonOn);
            builder.AddComponentParameter(58, "ValueChanged",
                EventCallback.Factory.Create<bool>(this, SelectComparisonOnAsync));
            builder.AddComponentParameter(59, "Color", Color.Primary);
            // Month gets the month label, and any other mode that reaches this branch gets the
            // year label.
            builder.AddComponentParameter(60, "Label", _Mode == PeriodSelector.PeriodMode.Month
                ? (string)L["CompareSwitchMonth"] : (string)L["CompareSwitchYear"]);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Uses sequence, sequence + 1 and sequence + 2. The item's text is the localized value of
    /// textKey.
    /// </summary>
    private void AddCompareItem(RenderTreeBuilder builder, int sequence, StatsComparison value, string textKey)
    {
        builder.OpenComponent<MudToggleItem<StatsComparison>>(sequence);
        builder.AddComponentParameter(sequence + 1, "Value", value);
        builder.AddComponentParameter(sequence + 2, "Text", (string)L[textKey]);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(74, "div");
        builder.AddAttribute(75, "class", "sr-content");
        // The branches are checked in this order: loading, then a failed read, then a missing or
        // empty window, and only after that the figures.
        if (_Loading)
        {
            builder.OpenComponent<MudProgressLinear>(76);
            builder.AddComponentParameter(77, "Indeterminate", true);
            builder.AddComponentParameter(78, "Color", Color.Primary);
            builder.CloseComponent();
        }
        else if (_View is { } failed && failed.Status != StatsReadStatus.Ready)
        {
            BuildFailure(builder, failed.Status);
        }
        else if (_View?.Window is not { } window
            || window.Total is { Tickets: 0, Ttc: 0m, Ht: 0m, Vat: 0m, Discount: 0m, Guests: 0 })
        {
            builder.OpenComponent<MudAlert>(103);
            builder.AddComponentParameter(104, "Severity", Severity.Info);
            builder.AddComponentParameter(105, "Dense", true);
            builder.AddAttribute(106, "ChildContent", (RenderFragment)(alert => alert.AddContent(107, (string)L["Empty"])));
            builder.CloseComponent();
        }
        else
        {
            // At this point window is non-null, so _View is set as well; BuildFigures relies on
            // this.
            BuildFigures(builder, window);
        }
        builder.CloseElement();
    }

    private void BuildFailure(RenderTreeBuilder builder, StatsReadStatus status)
    {
        builder.OpenComponent<MudStack>(79);
        builder.AddComponentParameter(80, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(81, "Spacing", 1);
        builder.AddComponentParameter(82, "Class", "py-2");
        builder.AddAttribute(83, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudAlert>(84);
            stack.AddComponentParameter(85, "Severity",
                status is StatsReadStatus.Missing or StatsReadStatus.NotConfigured ? Severity.Info : Severity.Warning);
            stack.AddComponentParameter(86, "Dense", true);
            stack.AddAttribute(87, "ChildContent", (RenderFragment)(alert => alert.AddContent(88, (string)L[status.ToString()])));
            stack.CloseComponent();

            stack.OpenComponent<MudText>(90);
            stack.AddComponentParameter(91, "Typo", Typo.body2);
            stack.AddComponentParameter(92, "Class", "mud-text-secondary");
            stack.AddAttribute(93, "ChildContent", (RenderFragment)(text => text.AddContent(94, (string)L["NotAvailable"])));
            stack.CloseComponent();

            stack.OpenComponent<MudButton>(96);
            stack.AddComponentParameter(97, "Variant", Variant.Filled);
            stack.AddComponentParameter(98, "Color", Color.Primary);
            stack.AddComponentParameter(99, "StartIcon", Icons.Material.Filled.Refresh);
            // Retry calls LoadAsync again for the same period, which shows the progress bar until
            // the read finishes.
            stack.AddComponentParameter(100, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
            stack.AddAttribute(101, "ChildContent", (RenderFragment)(button => button.AddContent(102, (string)L["Retry"])));
            stack.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildFigures(RenderTreeBuilder builder, WindowSummary window)
    {
        WindowTotal total = window.Total;
        // _View cannot be null here, because BuildContent only passes a window taken from it.
        // previous is null when no comparison was read, and then every Change, Money, Count and
        // NothingBefore below returns null.
        WindowTotal? previous = _View!.Previous?.Total;
        // The currency sign is given to every chart as its unit.
        string unit = Currency.Sign;

        builder.OpenElement(108, "div");
        builder.AddAttribute(109, "class", "sr-tiles");

        builder.OpenComponent<StatTile>(110);
        builder.AddComponentParameter(111, "Title", (string)L["Revenue"]);
        builder.AddComponentParameter(112, "Value", Currency.Format(total.Ttc));
        // The variation and the previous value come from the comparison window. NothingBefore adds
        // its note only when a previous window exists and its figure is exactly zero.
        builder.AddComponentParameter(113, "Variation", Change(total.Ttc, previous?.Ttc));
        builder.AddComponentParameter(114, "Previous", Money(previous?.Ttc));
        builder.AddComponentParameter(115, "Note", NothingBefore(previous?.Ttc));
        builder.CloseComponent();

        builder.OpenComponent<StatTile>(117);
        builder.AddComponentParameter(118, "Title", (string)L["Tickets"]);
        builder.AddComponentParameter(119, "Value", total.Tickets.ToString("N0"));
        // Ticket counts are ints passed where decimals are expected and convert implicitly, so a
        // previous count of 0 also brings the NothingBefore note.
        builder.AddComponentParameter(120, "Variation", Change(total.Tickets, previous?.Tickets));
        builder.AddComponentParameter(121, "Previous", Count(previous?.Tickets));
        builder.AddComponentParameter(122, "Note", NothingBefore(previous?.Tickets));
        builder.CloseComponent();

        // The guest tile follows the same pattern as the ticket tile and appears only when guest
        // counts are visible.
        if (_ShowGuests)
        {
            builder.OpenComponent<StatTile>(123);
            builder.AddComponentParameter(124, "Title", (string)L["Guests"]);
            builder.AddComponentParameter(125, "Value", total.Guests.ToString("N0"));
            builder.AddComponentParameter(126, "Variation", Change(total.Guests, previous?.Guests));
            builder.AddComponentParameter(127, "Previous", Count(previous?.Guests));
            builder.AddComponentParameter(128, "Note", NothingBefore(previous?.Guests));
            builder.CloseComponent();
        }

        builder.OpenComponent<StatTile>(129);
        builder.AddComponentParameter(130, "Title", (string)L["Offered"]);
        // A null Offered shows the literal N/A rather than the localized text, and mutes the tile.
        // This tile has no comparison.
        builder.AddComponentParameter(131, "Value", total.Offered is { } offered ? Currency.Format(offered) : "N/A");
        builder.AddComponentParameter(132, "Muted", total.Offered is null);
        builder.CloseComponent();

        builder.OpenComponent<StatTile>(134);
        builder.AddComponentParameter(135, "Title", (string)L["AverageTicket"]);
        builder.AddComponentParameter(136, "Value", Average(total.Ttc, total.Tickets));
        builder.AddComponentParameter(137, "Muted", total.Tickets == 0);
        // ChangeAverage compares the two averages rather than the two revenue totals, and returns
        // null when either average cannot be taken.
        builder.AddComponentParameter(138, "Variation", ChangeAverage(total.Ttc, total.Tickets, previous?.Ttc, previous?.Tickets));
        // Unlike the other tiles, this previous figure is computed even without a previous window,
        // from zero revenue and a zero count. Money shows it only when StatsMath.Average returns a
        // value.
        builder.AddComponentParameter(139, "Previous", Money(StatsMath.Average(previous?.Ttc ?? 0m, previous?.Tickets ?? 0)));
        builder.CloseComponent();

        if (_ShowGuests)
        {
            builder.OpenComponent<StatTile>(140);
            builder.AddComponentParameter(141, "Title", (string)L["AverageGuest"]);
            builder.AddComponentParameter(142, "Value", Average(total.Ttc, total.Guests));
            builder.AddComponentParameter(143, "Muted", total.Guests == 0);
            builder.AddComponentParameter(144, "Variation", ChangeAverage(total.Ttc, total.Guests, previous?.Ttc, previous?.Guests));
            builder.AddComponentParameter(145, "Previous", Money(StatsMath.Average(previous?.Ttc ?? 0m, previous?.Guests ?? 0)));
            builder.CloseComponent();
        }

        // Payments are plain elements, one line per payment giving its name, its count in
        // parentheses and its TTC. They keep the window's order and have no comparison.
        builder.OpenElement(146, "div");
        builder.AddAttribute(147, "class", "sr-tile");
        builder.OpenElement(148, "div");
        builder.AddAttribute(149, "class", "sr-tile-title");
        builder.AddContent(150, (string)L["Payments"]);
        builder.CloseElement();
        foreach (var payment in window.Payments)
        {
            builder.OpenElement(151, "div");
            builder.AddAttribute(152, "class", "sr-line");
            builder.OpenElement(153, "span");
            builder.AddAttribute(154, "class", "sr-grow");
            builder.AddContent(155, payment.Name);
            builder.AddContent(156, " (");
            builder.AddContent(157, payment.Count);
            builder.AddContent(158, ")");
            builder.CloseElement();
            builder.OpenElement(159, "span");
            builder.AddContent(160, Currency.Format(payment.Ttc));
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();

        // The discount tile has a variation and a previous amount but no NothingBefore note.
        builder.OpenComponent<StatTile>(162);
        builder.AddComponentParameter(163, "Title", (string)L["Discounts"]);
        builder.AddComponentParameter(164, "Value", Currency.Format(total.Discount));
        builder.AddComponentParameter(165, "Variation", Change(total.Discount, previous?.Discount));
        builder.AddComponentParameter(166, "Previous", Money(previous?.Discount));
        builder.CloseComponent();

        builder.OpenElement(168, "div");
        builder.AddAttribute(169, "class", "sr-tile sr-top");
        builder.OpenElement(170, "div");
        builder.AddAttribute(171, "class", "sr-tile-title");
        // The 20 given to the title must stay equal to the Take(20) below, so that the heading
        // matches the number of rows shown.
        builder.AddContent(172, (string)L["TopProducts", 20]);
        builder.CloseElement();
        builder.OpenElement(174, "div");
        builder.AddAttribute(175, "class", "sr-line sr-head");
        builder.OpenElement(176, "span");
        builder.AddAttribute(177, "class", "sr-qty");
        builder.AddContent(178, (string)L["Qty"]);
        builder.CloseElement();
        builder.OpenElement(179, "span");
        builder.AddAttribute(180, "class", "sr-grow");
        builder.AddContent(181, (string)L["Product"]);
        builder.CloseElement();
        builder.OpenElement(182, "span");
        builder.AddContent(183, (string)L["Amount"]);
        builder.CloseElement();
        builder.CloseElement();
        // Only the first 20 products in the window's own order are listed. No sorting happens
        // here.
        foreach (var product in window.Products.Take(20))
        {
            builder.OpenElement(184, "div");
            builder.AddAttribute(185, "class", "sr-line");
            builder.OpenElement(186, "span");
            builder.AddAttribute(187, "class", "sr-qty");
            // Quantities show up to two decimals with no trailing zeros: 3 is shown as "3" and 1.5
            // as "1.5".
            builder.AddContent(188, product.Qty.ToString("0.##"));
            builder.CloseElement();
            builder.OpenElement(190, "span");
            builder.AddAttribute(191, "class", "sr-grow");
            // A blank or whitespace-only label falls back to the product code.
            builder.AddContent(192, string.IsNullOrWhiteSpace(product.Label) ? product.Code : product.Label);
            builder.CloseElement();
            builder.OpenElement(194, "span");
            builder.AddContent(195, Currency.Format(product.Ttc));
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();

        // Closes the sr-tiles container; the charts and the detail table come after it.
        builder.CloseElement();

        BuildCharts(builder, window, unit);

        // A monthly breakdown with days gets the month table, built by StatsMath.MonthRows from
        // the daily figures. Otherwise there is one row per day. With no days at all, no table is
        // drawn.
        if (Monthly && window.Days.Count > 0)
        {
            builder.OpenElement(243, "div");
            builder.AddAttribute(244, "class", "sr-tile-title mt-3");
            builder.AddContent(245, (string)L["MonthDetail"]);
            builder.CloseElement();
            builder.OpenElement(247, "div");
            builder.AddAttribute(248, "class", "sr-scroll");
            builder.OpenComponent<MudSimpleTable>(249);
            builder.AddComponentParameter(250, "Dense", true);
            builder.AddComponentParameter(251, "Elevation", 0);
            builder.AddComponentParameter(252, "Class", "sr-days");
            builder.AddAttribute(253, "ChildContent", (RenderFragment)(table => BuildMonthTable(table, window)));
            builder.CloseComponent();
            builder.CloseElement();
        }
        else if (window.Days.Count > 0)
        {
            builder.OpenElement(299, "div");
            builder.AddAttribute(300, "class", "sr-tile-title mt-3");
            builder.AddContent(301, (string)L["DayDetail"]);
            builder.CloseElement();
            builder.OpenElement(303, "div");
            builder.AddAttribute(304, "class", "sr-scroll");
            builder.OpenComponent<MudSimpleTable>(305);
            builder.AddComponentParameter(306, "Dense", true);
            builder.AddComponentParameter(307, "Elevation", 0);
            // Only the day table carries the bo-stack class, and only its cells carry data-label
            // attributes.
            builder.AddComponentParameter(308, "Class", "sr-days bo-stack");
            builder.AddAttribute(309, "ChildContent", (RenderFragment)(table => BuildDayTable(table, window)));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    private void BuildCharts(RenderTreeBuilder builder, WindowSummary window, string unit)
    {
        builder.OpenElement(196, "div");
        builder.AddAttribute(197, "class", "sr-charts");

        // The revenue-over-time chart needs at least two days in the window. With one day or none
        // it is skipped, while the other charts still appear.
        if (window.Days.Count > 1)
        {
            var days = StatsMath.DayPoints(window.Days, Monthly, null);
            // The comparison series is built the same way from the previous window's days, or is
            // null when there is no previous window. PreviousLabel is passed along as its caption.
            var previousDays = _View!.Previous is { } before ? StatsMath.DayPoints(before.Days, Monthly, null) : null;
            // A monthly breakdown is drawn as bars, and a daily one as a line.
            if (Monthly)
            {
                builder.OpenComponent<StatBarChart>(198);
                builder.AddComponentParameter(199, "Title", (string)L["RevenueByMonth"]);
                builder.AddComponentParameter(200, "Points", days);
                builder.AddComponentParameter(201, "Compare", previousDays);
                builder.AddComponentParameter(202, "CompareLabel", PreviousLabel);
                builder.AddComponentParameter(203, "Unit", unit);
                builder.AddComponentParameter(204, "CountUnit", (string)L["Sales"]);
                builder.AddComponentParameter(205, "EmptyText", (string)L["NotAvailable"]);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<StatLineChart>(206);
                builder.AddComponentParameter(207, "Title", (string)L["RevenueByDay"]);
                builder.AddComponentParameter(208, "Points", days);
                builder.AddComponentParameter(209, "Compare", previousDays);
                builder.AddComponentParameter(210, "CompareLabel", PreviousLabel);
                builder.AddComponentParameter(211, "Unit", unit);
                builder.AddComponentParameter(212, "CountUnit", (string)L["Sales"]);
                builder.AddComponentParameter(213, "EmptyText", (string)L["NotAvailable"]);
                builder.CloseComponent();
            }
        }

        // The hour chart is drawn only for a day-by-day breakdown. HourPairs receives null as the
        // previous hours when no comparison was read.
        if (!Monthly)
        {
            var (hours, previousHours) = StatsMath.HourPairs(window.Hours, _View!.Previous?.Hours);
            builder.OpenComponent<StatBarChart>(214);
            builder.AddComponentParameter(215, "Title", (string)L["RevenueByHour"]);
            builder.AddComponentParameter(216, "Points", hours);
            builder.AddComponentParameter(217, "Compare", previousHours);
            builder.AddComponentParameter(218, "CompareLabel", PreviousLabel);
            builder.AddComponentParameter(219, "Unit", unit);
            builder.AddComponentParameter(220, "CountUnit", (string)L["Sales"]);
            builder.AddComponentParameter(221, "EmptyText", (string)L["NotAvailable"]);
            builder.CloseComponent();
        }

        // Sales types are always charted, horizontally and without a comparison series.
        builder.OpenComponent<StatBarChart>(222);
        builder.AddComponentParameter(223, "Title", (string)L["BySalesType"]);
        builder.AddComponentParameter(224, "Points", StatsMath.Named(window.SalesTypes, 0));
        builder.AddComponentParameter(225, "Horizontal", true);
        builder.AddComponentParameter(226, "Unit", unit);
        builder.AddComponentParameter(227, "CountUnit", (string)L["Sales"]);
        builder.AddComponentParameter(228, "EmptyText", (string)L["NotAvailable"]);
        builder.CloseComponent();

        // This chart uses the same feature flag that decides whether LoadAsync asks for
        // categories. The localized NoCategory text is handed to StatsMath.Categories.
        if (Features.CategoryChart)
        {
            builder.OpenComponent<StatBarChart>(229);
            builder.AddComponentParameter(230, "Title", (string)L["ByCategory"]);
            builder.AddComponentParameter(231, "Points", StatsMath.Categories(window.Products, (string)L["NoCategory"]));
            builder.AddComponentParameter(232, "Horizontal", true);
            builder.AddComponentParameter(233, "Unit", unit);
            // This chart counts items sold, unlike the others, which count sales.
            builder.AddComponentParameter(234, "CountUnit", (string)L["Sold"]);
            builder.AddComponentParameter(235, "EmptyText", (string)L["NotAvailable"]);
            builder.CloseComponent();
        }

        // This chart depends on _CanSeeUsers, the same flag that decides whether LoadAsync
        // requests user figures.
        if (_CanSeeUsers)
        {
            builder.OpenComponent<StatBarChart>(236);
            builder.AddComponentParameter(237, "Title", (string)L["ByUser"]);
            builder.AddComponentParameter(238, "Points", StatsMath.Named(window.Users, 0));
            builder.AddComponentParameter(239, "Horizontal", true);
            builder.AddComponentParameter(240, "Unit", unit);
            builder.AddComponentParameter(241, "CountUnit", (string)L["Sales"]);
            builder.AddComponentParameter(242, "EmptyText", (string)L["NotAvailable"]);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Uses sequence and sequence + 1, so callers space their bases at least two apart.
    /// </summary>
    private void AddHeaderCell(RenderTreeBuilder builder, int sequence, string textKey)
    {
        builder.OpenElement(sequence, "th");
        builder.AddContent(sequence + 1, (string)L[textKey]);
        builder.CloseElement();
    }

    private void BuildMonthTable(RenderTreeBuilder table, WindowSummary window)
    {
        table.OpenElement(254, "thead");
        table.OpenElement(255, "tr");
        AddHeaderCell(table, 256, "Month");
        AddHeaderCell(table, 259, "Ht");
        AddHeaderCell(table, 262, "Vat");
        AddHeaderCell(table, 265, "Ttc");
        AddHeaderCell(table, 268, "TicketCount");
        AddHeaderCell(table, 271, "AverageTicket");
        // The guest column is added to the header and to every row under the same flag, so the
        // header and the cells stay in step.
        if (_ShowGuests)
            AddHeaderCell(table, 273, "GuestCount");
        table.CloseElement();
        table.CloseElement();

        table.OpenElement(276, "tbody");
        // Each row gives its month as the abbreviated month name and the year.
        foreach (var row in StatsMath.MonthRows(window.Days))
        {
            table.OpenElement(277, "tr");
            table.OpenElement(278, "td");
            table.AddContent(279, row.Month.ToString("MMM yyyy"));
            table.CloseElement();
            table.OpenElement(281, "td");
            table.AddContent(282, Currency.Format(row.Ht));
            table.CloseElement();
            table.OpenElement(284, "td");
            table.AddContent(285, Currency.Format(row.Vat));
            table.CloseElement();
            table.OpenElement(287, "td");
            table.AddAttribute(288, "class", "font-weight-bold");
            table.AddContent(289, Currency.Format(row.Ttc));
            table.CloseElement();
            table.OpenElement(291, "td");
            table.AddContent(292, row.Tickets);
            table.CloseElement();
            table.OpenElement(294, "td");
            // A null class leaves the attribute off, so only rows with no tickets show their
            // average as disabled.
            table.AddAttribute(295, "class", row.Tickets == 0 ? "mud-text-disabled" : null);
            table.AddContent(296, Average(row.Ttc, row.Tickets));
            table.CloseElement();
            if (_ShowGuests)
            {
                table.OpenElement(297, "td");
                table.AddContent(298, row.Guests);
                table.CloseElement();
            }
            table.CloseElement();
        }
        table.CloseElement();
    }

    private void BuildDayTable(RenderTreeBuilder table, WindowSummary window)
    {
        table.OpenElement(310, "thead");
        table.OpenElement(311, "tr");
        AddHeaderCell(table, 312, "Day");
        AddHeaderCell(table, 315, "Ht");
        AddHeaderCell(table, 318, "Vat");
        AddHeaderCell(table, 321, "Ttc");
        // Here the guest columns come before the ticket columns, the reverse of the month table.
        // The cells below follow the same order and must stay matched to the header.
        if (_ShowGuests)
        {
            AddHeaderCell(table, 323, "GuestCount");
            AddHeaderCell(table, 326, "AverageGuest");
        }
        AddHeaderCell(table, 328, "TicketCount");
        AddHeaderCell(table, 331, "AverageTicket");
        table.CloseElement();
        table.CloseElement();

        table.OpenElement(334, "tbody");
        foreach (var day in window.Days)
        {
            table.OpenElement(335, "tr");
            table.OpenElement(336, "td");
            // The date shows the full weekday, the day, the abbreviated month and the year, in the
            // current culture.
            table.AddContent(337, day.Date.ToString("dddd dd MMM yyyy"));
            table.CloseElement();
            table.OpenElement(339, "td");
            // Each data cell repeats its column's localized header text in data-label, using the
            // same key as its th.
            table.AddAttribute(340, "data-label", (string)L["Ht"]);
            table.AddContent(341, Currency.Format(day.Ht));
            table.CloseElement();
            table.OpenElement(343, "td");
            table.AddAttribute(344, "data-label", (string)L["Vat"]);
            table.AddContent(345, Currency.Format(day.Vat));
            table.CloseElement();
            table.OpenElement(347, "td");
            table.AddAttribute(348, "data-label", (string)L["Ttc"]);
            table.AddAttribute(349, "class", "font-weight-bold");
            table.AddContent(350, Currency.Format(day.Ttc));
            table.CloseElement();
            if (_ShowGuests)
            {
                table.OpenElement(351, "td");
                table.AddAttribute(352, "data-label", (string)L["GuestCount"]);
                table.AddContent(353, day.Guests);
                table.CloseElement();
                table.OpenElement(355, "td");
                table.AddAttribute(356, "data-label", (string)L["AverageGuest"]);
                // A day with no guests shows its average per guest as disabled, the same way a day
                // with no tickets does for the average ticket.
                table.AddAttribute(357, "class", day.Guests == 0 ? "mud-text-disabled" : null);
                table.AddContent(358, Average(day.Ttc, day.Guests));
                table.CloseElement();
            }
            table.OpenElement(359, "td");
            table.AddAttribute(360, "data-label", (string)L["TicketCount"]);
            table.AddContent(361, day.Tickets);
            table.CloseElement();
            table.OpenElement(363, "td");
            table.AddAttribute(364, "data-label", (string)L["AverageTicket"]);
            table.AddAttribute(365, "class", day.Tickets == 0 ? "mud-text-disabled" : null);
            table.AddContent(366, Average(day.Ttc, day.Tickets));
            table.CloseElement();
            table.CloseElement();
        }
        table.CloseElement();
    }
}
