/*
 * Shows, in a MudBlazor dialog, the archived sales orders that belong to one cash drawer report,
 * and lets the user open any of them in a detail dialog. Callers open it through the static
 * ShowAsync, which passes the report in as the Report parameter. OnInitializedAsync fetches and
 * filters the orders once and fills three fields: the order list, a loading flag and an error
 * text. BuildRenderTree and BuildContent read those fields on every render to pick a progress bar,
 * a warning alert or the table with its total line.
 */
using System.Globalization;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>Lists the archived orders closed within a Z report.</summary>
[Authorize]
public class ZReportTicketsDialog : ComponentBase
{
    /// <summary>
    /// Supplied by the enclosing MudDialog and used only by the Close button to dismiss this
    /// dialog.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    [Parameter, EditorRequired]
    public CashDrawerReport Report { get; set; } = null!;

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    [Inject]
    private SalesOrderApiService SalesOrderApi { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ZReportsText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Fragment with a bare MudTablePager and no parameters of its own, handed to the table as
    /// PagerContent only when BuildContent decides to page.
    /// </summary>
    private RenderFragment TablePager => __builder =>
    {
        __builder.OpenComponent<MudTablePager>(0);
        __builder.CloseComponent();
    };

    /// <summary>
    /// Passes an empty title string because the visible title comes from the TitleContent fragment
    /// built in BuildRenderTree.
    /// </summary>
    public static Task ShowAsync(IDialogService dialogService, CashDrawerReport report)
    {
        var parameters = new DialogParameters<ZReportTicketsDialog>
        {
            { x => x.Report, report }
        };

        return dialogService.ShowAsync<ZReportTicketsDialog>(
            string.Empty,
            parameters,
            new DialogOptions
            {
                MaxWidth = MaxWidth.Medium,
                FullWidth = true,
                CloseOnEscapeKey = true
            });
    }

    /// <summary>
    /// Starts empty rather than null, so the total line and table never see a null list, even
    /// before loading ends.
    /// </summary>
    private List<SalesOrder> _Orders = [];
    /// <summary>
    /// Starts true so the first render, which happens before the API call returns, shows the
    /// progress bar.
    /// </summary>
    private bool _Loading = true;
    /// <summary>
    /// Null means no error; any non-null value, even an empty string, makes BuildContent show the
    /// warning alert instead of the table.
    /// </summary>
    private string? _Error;

    protected override async Task OnInitializedAsync()
    {
        // The server query is built from the report by ZReportPeriod.TicketFilter.
        var response = await SalesOrderApi.GetArchivedSalesOrdersApiAsync(
            ZReportPeriod.TicketFilter(Report));

        // Success needs all three: a response, IsSuccess, and non-null Data.
        if (response is not null && response.IsSuccess && response.Data is { } orders)
        {
            // Keeps only orders whose ReportNumber equals the report's, then sorts by ClosedDate;
            // orders with a null ClosedDate sort first under the default nullable ordering.
            _Orders = orders
                .Where(order => order.ReportNumber == Report.ReportNumber)
                .OrderBy(order => order.ClosedDate)
                .ToList();
        }
        else
        {
            // Falls back to an empty string when ForDisplay returns null, so a failure still sets
            // a non-null _Error and shows the alert instead of an empty table.
            _Error = ApiMessages.ForDisplay(response?.ErrorMessage) ?? string.Empty;
        }

        // Cleared on both paths; the component renders again after this method completes,
        // switching from the progress bar to the alert or table.
        _Loading = false;
    }

    /// <summary>
    /// Opens the clicked order in ZTicketDialog on top of this dialog, which stays open underneath.
    /// </summary>
    private Task OpenAsync(TableRowClickEventArgs<SalesOrder> args)
        => ZTicketDialog.ShowAsync(DialogService, args.Item);

    /// <summary>
    /// Sequence numbers are fixed literals so the renderer can match frames between renders; each
    /// fragment numbers its own frames.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "ContentClass", "pa-2");
        builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(3);
            title.AddComponentParameter(4, "Typo", Typo.h6);
            title.AddAttribute(5, "ChildContent", (RenderFragment)(text =>
                text.AddContent(6, L["ZTickets", Report.ReportNumber].Value)));
            title.CloseComponent();
        }));
        // Body content is delegated to BuildContent so its state-dependent branches stay separate
        // from the fixed title and actions.
        builder.AddAttribute(7, "DialogContent", (RenderFragment)BuildContent);
        builder.AddAttribute(8, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(9);
            actions.AddComponentParameter(10, "Color", Color.Primary);
            actions.AddComponentParameter(11, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Close()));
            actions.AddAttribute(12, "ChildContent", (RenderFragment)(text =>
                text.AddContent(13, L["Close"].Value)));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder content)
    {
        // Loading, error and table are mutually exclusive; each early return stops the later
        // branches from rendering.
        if (_Loading)
        {
            content.OpenComponent<MudProgressLinear>(0);
            content.AddComponentParameter(1, "Color", Color.Primary);
            content.AddComponentParameter(2, "Indeterminate", true);
            content.CloseComponent();
            return;
        }

        if (_Error is not null)
        {
            content.OpenComponent<MudAlert>(3);
            content.AddComponentParameter(4, "Severity", Severity.Warning);
            content.AddComponentParameter(5, "Dense", true);
            content.AddAttribute(6, "ChildContent", (RenderFragment)(text =>
                text.AddContent(7, L["Error", _Error].Value)));
            content.CloseComponent();
            return;
        }

        // Paging starts at 100 orders: 120 orders give pages of 50, 50 and 20, while 99 orders get
        // RowsPerPage 0 and no pager.
        var paged = _Orders.Count >= 100;

        content.OpenComponent<MudTable<SalesOrder>>(8);
        content.AddComponentParameter(9, "Items", _Orders);
        content.AddComponentParameter(10, "Dense", true);
        content.AddComponentParameter(11, "Hover", true);
        content.AddComponentParameter(12, "Elevation", 0);
        content.AddComponentParameter(13, "Breakpoint", Breakpoint.None);
        // Row clicks route to OpenAsync, so the whole row acts as the link to the order's details.
        content.AddComponentParameter(14, "OnRowClick",
            EventCallback.Factory.Create<TableRowClickEventArgs<SalesOrder>>(this, OpenAsync));
        content.AddComponentParameter(15, "FixedHeader", true);
        content.AddComponentParameter(16, "Height", "55vh");
        content.AddComponentParameter(17, "RowsPerPage", paged ? 50 : 0);
        content.AddComponentParameter(18, "PagerContent", paged ? TablePager : null);
        content.AddAttribute(19, "HeaderContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTh>(20);
            header.AddAttribute(21, "ChildContent", (RenderFragment)(text => text.AddContent(22, L["Idx"].Value)));
            header.CloseComponent();

            header.OpenComponent<MudTh>(23);
            header.AddAttribute(24, "ChildContent", (RenderFragment)(text => text.AddContent(25, L["Hour"].Value)));
            header.CloseComponent();

            header.OpenComponent<MudTh>(26);
            header.AddAttribute(27, "ChildContent", (RenderFragment)(text => text.AddContent(28, L["ColSeller"].Value)));
            header.CloseComponent();

            header.OpenComponent<MudTh>(29);
            header.AddAttribute(30, "ChildContent", (RenderFragment)(text => text.AddContent(31, L["ColMachine"].Value)));
            header.CloseComponent();

            header.OpenComponent<MudTh>(32);
            header.AddComponentParameter(33, "Class", "text-right");
            header.AddAttribute(34, "ChildContent", (RenderFragment)(text => text.AddContent(35, L["TotalColumn"].Value)));
            header.CloseComponent();
        }));
        // One row per order: ticket number, closing time as day/month hour:minute in the current
        // culture, creating login, closing machine and right-aligned formatted total.
        content.AddAttribute(36, "RowTemplate", (RenderFragment<SalesOrder>)(order => row =>
        {
            row.OpenComponent<MudTd>(37);
            row.AddAttribute(38, "ChildContent", (RenderFragment)(cell => cell.AddContent(39, order.ActualNumber)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(40);
            row.AddAttribute(41, "ChildContent", (RenderFragment)(cell =>
                cell.AddContent(42, order.ClosedDate?.ToString("dd/MM HH:mm", CultureInfo.CurrentCulture))));
            row.CloseComponent();

            row.OpenComponent<MudTd>(43);
            row.AddAttribute(44, "ChildContent", (RenderFragment)(cell => cell.AddContent(45, order.CreateUserLogin)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(46);
            row.AddAttribute(47, "ChildContent", (RenderFragment)(cell => cell.AddContent(48, order.ClosedPosMachineName)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(49);
            row.AddComponentParameter(50, "Class", "text-right");
            row.AddAttribute(51, "ChildContent", (RenderFragment)(cell =>
                cell.AddContent(52, Currency.Format(order.TotalDueWithTax))));
            row.CloseComponent();
        }));
        // Shown when the filtered list is empty, including when the API succeeded but no order
        // carried this report's number.
        content.AddAttribute(53, "NoRecordsContent", (RenderFragment)(empty =>
        {
            empty.OpenComponent<MudText>(54);
            empty.AddComponentParameter(55, "Typo", Typo.caption);
            empty.AddComponentParameter(56, "Class", "mud-text-disabled");
            empty.AddAttribute(57, "ChildContent", (RenderFragment)(text =>
                text.AddContent(58, L["NoTicketsInZ"].Value)));
            empty.CloseComponent();
        }));
        content.CloseComponent();

        // The summary always counts and sums the whole list, not just the visible page: three
        // orders of 10, 20 and 5 give a count of 3 and a formatted total of 35.
        content.OpenComponent<MudText>(59);
        content.AddComponentParameter(60, "Typo", Typo.body2);
        content.AddComponentParameter(61, "Class", "font-weight-bold mt-2");
        content.AddAttribute(62, "ChildContent", (RenderFragment)(text =>
            text.AddContent(63, L["ZTicketsTotal", _Orders.Count,
                Currency.Format(_Orders.Sum(order => order.TotalDueWithTax))].Value)));
        content.CloseComponent();
    }
}
