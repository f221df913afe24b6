/*
 * Shows the closed Z-report periods for one calendar year as a Blazor page whose render tree is
 * built by hand. Page initialization, the header refresh button and the year selector all go
 * through LoadAsync. LoadAsync fetches the year's period grand totals, sorts them newest first, or
 * records an error instead. The render tree is a page title, then the app layout holding a header,
 * a year filter, a body and a count footer. The body shows a progress bar, an alert or the table,
 * depending on the shared _Loading and _Error fields.
 */
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// Closed business-day periods (Z reports), browsable per year.
/// </summary>
[Route("/zreports/periods")]
[Authorize]
public class ClosedPeriods : ComponentBase
{
    /// <summary>
    /// SVG path markup passed as the back button's Icon parameter.
    /// </summary>
    private const string BackIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

    /// <summary>
    /// SVG path markup passed as the refresh button's Icon parameter.
    /// </summary>
    private const string RefreshIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";

    /// <summary>
    /// Page CSS emitted as raw markup at the end of the tree; cp-body grows and scrolls while
    /// cp-total keeps its height below it.
    /// </summary>
    private const string Styles =
        "<style>\r\n" +
        "    .cp-filters { padding: 8px; }\r\n" +
        "    .cp-year { max-width: 160px; }\r\n" +
        "    .cp-body { flex: 1 1 0; min-height: 0; overflow: auto; padding: 0 8px; }\r\n" +
        "    .cp-total { flex-shrink: 0; padding: 6px 12px; font-weight: 700; border-top: 1px solid var(--mud-palette-lines-default); }\r\n" +
        "</style>";

    /// <summary>
    /// Starts empty rather than null so the footer count and the table Items always have an array.
    /// </summary>
    private PeriodGrandTotalDto[] _Periods = [];

    /// <summary>
    /// Defaults to the current year, which is the first entry of Years.
    /// </summary>
    private int _Year = DateTime.Today.Year;

    /// <summary>
    /// Starts true so the first render shows the progress bar before the initial load returns.
    /// </summary>
    private bool _Loading = true;

    /// <summary>
    /// Null means no error; any non-null value makes the body render the alert instead of the
    /// table.
    /// </summary>
    private string? _Error;

    [Inject]
    private NavigationOrchestratorService Navigation { get; set; } = null!;

    [Inject]
    private FiscalArchiveApiService FiscalArchiveApi { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ZReportsText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// For a current year Y this yields Y, Y-1, …, Y-9, newest first.
    /// </summary>
    private IEnumerable<int> Years
        => Enumerable.Range(DateTime.Today.Year - 9, 10).Reverse();

    protected override Task OnInitializedAsync() => LoadAsync();

    /// <summary>
    /// Stores the year before loading so the request uses the newly picked year.
    /// </summary>
    private Task SelectYearAsync(int year)
    {
        _Year = year;
        return LoadAsync();
    }

    /// <summary>
    /// Requests ZReport totals from 1 January 00:00:00 to 31 December 23:59:59 of _Year, then
    /// either replaces the list or records the error.
    /// </summary>
    private async Task LoadAsync()
    {
        // Reset before the await so a render during the fetch shows the progress bar, not a stale
        // error.
        _Loading = true;
        _Error = null;

        var result = await FiscalArchiveApi.GetPeriodGrandTotalsAsync(new GetArchivesRequest
        {
            Type = FiscalArchiveType.ZReport,
            BeginDate = new DateTime(_Year, 1, 1),
            EndDate = new DateTime(_Year, 12, 31, 23, 59, 59)
        });

        // A null result, a failed result, or a successful result without data all take the error
        // branch.
        if (result is not null && result.IsSuccess && result.Data is not null)
        {
            _Periods = result.Data
                .OrderByDescending(period => period.BeginDate)
                .ToArray();
        }
        else
        {
            // Clearing the list makes the footer count drop to zero alongside the error.
            _Periods = [];
            // Falls back to a non-null value so the alert branch is chosen even when the service
            // gives no message.
            _Error = result?.ErrorMessage ?? string.Empty;
        }

        _Loading = false;
    }

    /// <summary>
    /// Pager fragment, attached to the table only when paging is on.
    /// </summary>
    private RenderFragment TablePager => builder =>
    {
        builder.OpenComponent<MudTablePager>(122);
        builder.CloseComponent();
    };

    /// <summary>
    /// Sequence numbers are fixed literals that stay unique within each builder so Blazor can diff
    /// renders; Styles takes 121 after the content.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["PeriodsTitle"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildContent);
        builder.CloseComponent();

        builder.AddMarkupContent(121, Styles);
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageHeader>(6);
        builder.AddComponentParameter(7, "Title", L["PeriodsTitle"].Value);
        builder.AddAttribute(8, "LeftSection", (RenderFragment)(left =>
        {
            left.OpenComponent<HeaderButton>(9);
            left.AddComponentParameter(10, "Icon", BackIcon);
            left.AddComponentParameter(11, "Label", L["Back"].Value);
            // Back goes through the shared back-office navigation helper with the injected
            // orchestrator.
            left.AddComponentParameter(12, "OnClick",
                EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
            left.CloseComponent();
        }));
        builder.AddAttribute(13, "RightSection", (RenderFragment)(right =>
        {
            right.OpenComponent<HeaderButton>(14);
            right.AddComponentParameter(15, "Icon", RefreshIcon);
            right.AddComponentParameter(16, "Label", L["Refresh"].Value);
            // Refresh reloads the currently selected year.
            right.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, LoadAsync));
            right.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "cp-filters");
        builder.OpenComponent<MudSelect<int>>(21);
        // The select gets its value from _Year and reports changes through SelectYearAsync, which
        // reloads.
        builder.AddComponentParameter(22, "Value", _Year);
        builder.AddComponentParameter(23, "ValueChanged", EventCallback.Factory.Create<int>(this, SelectYearAsync));
        builder.AddComponentParameter(24, "Label", L["Year"].Value);
        builder.AddComponentParameter(25, "Variant", Variant.Outlined);
        builder.AddComponentParameter(26, "Margin", Margin.Dense);
        builder.AddComponentParameter(27, "Class", "cp-year");
        builder.AddAttribute(28, "ChildContent", (RenderFragment)(items =>
        {
            foreach (var year in Years)
            {
                items.OpenComponent<MudSelectItem<int>>(29);
                items.AddComponentParameter(30, "Value", year);
                items.AddAttribute(31, "ChildContent", (RenderFragment)(item => item.AddContent(32, year)));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "cp-body");
        // Loading is checked first, so a pending reload hides both an earlier error and the table.
        if (_Loading)
        {
            builder.OpenComponent<MudProgressLinear>(36);
            builder.AddComponentParameter(37, "Color", Color.Primary);
            builder.AddComponentParameter(38, "Indeterminate", true);
            builder.CloseComponent();
        }
        else if (_Error is not null)
        {
            builder.OpenComponent<MudAlert>(39);
            builder.AddComponentParameter(40, "Severity", Severity.Warning);
            builder.AddComponentParameter(41, "Dense", true);
            builder.AddComponentParameter(42, "Class", "ma-2");
            // The error text is passed as an argument to the localized Error format string.
            builder.AddAttribute(43, "ChildContent", (RenderFragment)(alert => alert.AddContent(44, L["Error", _Error].Value)));
            builder.CloseComponent();
        }
        else
        {
            BuildTable(builder);
        }
        builder.CloseElement();

        builder.OpenElement(117, "div");
        builder.AddAttribute(118, "class", "cp-total");
        // Rendered in every state; during a reload it still counts the previous year's periods
        // until LoadAsync replaces them.
        builder.AddContent(119, L["PeriodCount", _Periods.Length].Value);
        builder.CloseElement();
    }

    private void BuildTable(RenderTreeBuilder builder)
    {
        // With 100 or more periods the table pages at 50 rows (120 periods give pages of 50, 50
        // and 20); below that, RowsPerPage is 0 and no pager is attached.
        var paged = _Periods.Length >= 100;

        builder.OpenComponent<MudTable<PeriodGrandTotalDto>>(45);
        builder.AddComponentParameter(46, "Items", _Periods);
        builder.AddComponentParameter(47, "Dense", true);
        builder.AddComponentParameter(48, "Hover", true);
        builder.AddComponentParameter(49, "Elevation", 0);
        builder.AddComponentParameter(50, "Breakpoint", Breakpoint.Sm);
        builder.AddComponentParameter(51, "FixedHeader", true);
        builder.AddComponentParameter(52, "RowsPerPage", paged ? 50 : 0);
        builder.AddComponentParameter(53, "PagerContent", paged ? TablePager : null);
        // Header cell sequences are spaced apart; each helper call opens its own region.
        builder.AddAttribute(54, "HeaderContent", (RenderFragment)(header =>
        {
            AddHeaderCell(header, 55, "PeriodNumber");
            AddHeaderCell(header, 59, "PeriodBegin");
            AddHeaderCell(header, 63, "PeriodEnd");
            AddHeaderCell(header, 67, "PeriodMachine");
            AddHeaderCell(header, 71, "PeriodGrandTotal", "text-right");
            AddHeaderCell(header, 76, "PeriodArchived");
        }));
        // For each period the row builds six cells, with the same localizer keys as the header so
        // each cell's DataLabel matches its column.
        builder.AddAttribute(79, "RowTemplate", (RenderFragment<PeriodGrandTotalDto>)(period => row =>
        {
            AddValueCell(row, 80, "PeriodNumber", period.PeriodNumber);
            // Begin and end use a fixed day/month/year, 24-hour pattern.
            AddValueCell(row, 85, "PeriodBegin", period.BeginDate.ToString("dd/MM/yyyy HH:mm"));
            AddValueCell(row, 90, "PeriodEnd", period.EndDate.ToString("dd/MM/yyyy HH:mm"));
            AddValueCell(row, 95, "PeriodMachine", period.CreatePosMachineName);
            // The grand total is formatted by the establishment currency and right-aligned to
            // match its header cell.
            AddValueCell(row, 100, "PeriodGrandTotal", Currency.Format(period.GrandTotalValue), "text-right");
            AddValueCell(row, 106, "PeriodArchived", period.IsArchived ? L["Yes"].Value : L["No"].Value);
        }));
        // Shown by the table when _Periods is empty after a successful load.
        builder.AddAttribute(110, "NoRecordsContent", (RenderFragment)(empty =>
        {
            empty.OpenComponent<MudText>(111);
            empty.AddComponentParameter(112, "Typo", Typo.caption);
            empty.AddComponentParameter(113, "Class", "mud-text-disabled");
            empty.AddAttribute(114, "ChildContent", (RenderFragment)(text => text.AddContent(115, L["NoPeriod"].Value)));
            empty.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps the cell in a region so its inner sequence numbers 0 to 2 cannot collide with the
    /// caller's numbers.
    /// </summary>
    private void AddHeaderCell(RenderTreeBuilder builder, int sequence, string key, string? cssClass = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTh>(0);
        // Class is added only when given, so cells without one keep the component default.
        if (cssClass is not null)
        {
            builder.AddComponentParameter(1, "Class", cssClass);
        }
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, L[key].Value)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Same region pattern as AddHeaderCell; the column's localized title doubles as the cell's
    /// DataLabel, and the value is rendered as plain content.
    /// </summary>
    private void AddValueCell(RenderTreeBuilder builder, int sequence, string key, object? value, string? cssClass = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTd>(0);
        builder.AddComponentParameter(1, "DataLabel", L[key].Value);
        if (cssClass is not null)
        {
            builder.AddComponentParameter(2, "Class", cssClass);
        }
        // The lambda captures value, so each row's fragment renders its own period's data.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, value)));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
