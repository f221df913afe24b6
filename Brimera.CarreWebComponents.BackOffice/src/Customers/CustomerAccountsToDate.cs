/*
 * Shows customer account balances as of a chosen day, with a month picker, a results table, a
 * totals bar and a CSV export, all built by hand in BuildRenderTree. On initialization, on refresh
 * and on period change, LoadAsync calls the account API with the selected day, the user login and
 * the POS machine name. It keeps the first matching report item and that item's rows sorted by
 * login. Rendering reads the shared fields _Loading, _Error, _Results and _Item to choose between
 * a progress bar, a warning alert or the table, and shows totals only when a report item exists.
 * ExportAsync writes the rows already loaded to a UTF-8 CSV with a byte order mark and hands it to
 * the file delivery service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Analysis;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>
/// The page needs an authenticated user and is reached at the given route.
/// </summary>
[Authorize]
[Route("/customers/accounts-to-date")]
public class CustomerAccountsToDate : ComponentBase
{
    /// <summary>
    /// SVG path markup for the header buttons; each string is passed as the Icon parameter of
    /// HeaderButton.
    /// </summary>
    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string RefreshIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";
    private const string ExportIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M5,20h14v-2H5V20z M19,9h-4V3H9v6H5l7,7L19,9z\"/></g>";

    /// <summary>
    /// Raw style markup added after AppContent. cd-body flexes and scrolls so the cd-totals bar
    /// stays visible below the table.
    /// </summary>
    private const string Styles =
        "<style>\r\n" +
        "    .cd-filters { padding: 8px; font-weight: 700; }\r\n" +
        "    .cd-body { flex: 1 1 0; min-height: 0; overflow: auto; padding: 0 8px; }\r\n" +
        "    .cd-totals { display: flex; flex-wrap: wrap; flex-shrink: 0; padding: 6px 12px; font-weight: 700; border-top: 1px solid var(--mud-palette-lines-default); }\r\n" +
        "    .cd-totals > span { margin-right: 24px; white-space: nowrap; }\r\n" +
        "</style>";

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IFileDelivery FileDelivery { get; set; }

    [Inject]
    private IBackOfficeRole Role { get; set; }

    [Inject]
    private IPosContext PosContext { get; set; }

    [Inject]
    private NavigationOrchestratorService Navigation { get; set; }

    [Inject]
    private CustomerAccountApiService AccountApi { get; set; }

    [Inject]
    private IStringLocalizer<CustomersText> L { get; set; }

    [Inject]
    private EstablishmentCurrency Currency { get; set; }

    /// <summary>
    /// Report item from the last successful load. It is null after a failed or empty load, and that
    /// hides the totals bar.
    /// </summary>
    CustomerAccountsReportItem _Item;
    /// <summary>
    /// Starts empty so Length checks and the export button's disabled state work before the first
    /// load completes.
    /// </summary>
    CustomerAccountResult[] _Results = [];
    /// <summary>
    /// The as-of date sent to the API. SetMonthAsync never lets it pass today.
    /// </summary>
    private DateTime _Day = DateTime.Today;
    /// <summary>
    /// Starts true so the first render shows the progress bar until the initial load finishes.
    /// </summary>
    private bool _Loading = true;
    /// <summary>
    /// Message for the warning alert; LoadAsync clears it at the start of each load.
    /// </summary>
    private string? _Error;

    /// <summary>
    /// Pager fragment, supplied to the table only when there are at least 100 rows.
    /// </summary>
    private RenderFragment TablePager => pBuilder =>
    {
        pBuilder.OpenComponent<MudTablePager>(0);
        pBuilder.CloseComponent();
    };

    /// <summary>
    /// Sequence numbers are fixed per call site, so Blazor's diff can match frames between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder pBuilder)
    {
        pBuilder.OpenComponent<PageTitle>(0);
        pBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(vTitle => vTitle.AddContent(0, L["AccountsToDateTitle"].Value)));
        pBuilder.CloseComponent();

        pBuilder.OpenComponent<AppContent>(2);
        pBuilder.AddAttribute(3, "ChildContent", (RenderFragment)BuildContent);
        pBuilder.CloseComponent();

        pBuilder.AddMarkupContent(4, Styles);
    }

    private void BuildContent(RenderTreeBuilder pBuilder)
    {
        pBuilder.OpenComponent<PageHeader>(0);
        pBuilder.AddComponentParameter(1, "Title", L["AccountsToDateTitle"].Value);
        pBuilder.AddAttribute(2, "LeftSection", (RenderFragment)(vLeft =>
            AddHeaderButton(vLeft, BackIcon, "Back", () => BackOfficeNavigation.BackAsync(Navigation))));
        pBuilder.AddAttribute(3, "RightSection", (RenderFragment)(vRight =>
        {
            AddHeaderButton(vRight, RefreshIcon, "Refresh", LoadAsync);
            // Export is disabled while there are no rows, for example after a failed load.
            AddHeaderButton(vRight, ExportIcon, "ExportCsv", ExportAsync, _Results.Length == 0);
        }));
        pBuilder.CloseComponent();

        pBuilder.OpenComponent<PeriodSelector>(4);
        pBuilder.AddComponentParameter(5, "Year", _Day.Year);
        pBuilder.AddComponentParameter(6, "Month", _Day.Month);
        pBuilder.AddComponentParameter(7, "ShowValues", false);
        pBuilder.AddComponentParameter(8, "MaxDate", (DateTime?)DateTime.Today);
        // The callback receives the start and end of the chosen month; SetMonthAsync uses only the
        // end.
        pBuilder.AddComponentParameter(9, "OnPeriodChanged", EventCallback.Factory.Create<(DateTime Start, DateTime End)>(this, SetMonthAsync));
        pBuilder.CloseComponent();

        pBuilder.OpenElement(10, "div");
        pBuilder.AddAttribute(11, "class", "cd-filters");
        pBuilder.AddContent(12, L["AccountsAt"].Value);
        pBuilder.AddContent(13, " ");
        pBuilder.AddContent(14, _Day.ToString("dd/MM/yyyy"));
        pBuilder.CloseElement();

        pBuilder.OpenElement(15, "div");
        pBuilder.AddAttribute(16, "class", "cd-body");
        // Loading takes priority over an error, so a stale error never shows during a reload.
        if (_Loading)
        {
            pBuilder.OpenComponent<MudProgressLinear>(17);
            pBuilder.AddComponentParameter(18, "Color", Color.Primary);
            pBuilder.AddComponentParameter(19, "Indeterminate", true);
            pBuilder.CloseComponent();
        }
        else if (_Error is not null)
        {
            pBuilder.OpenComponent<MudAlert>(20);
            pBuilder.AddComponentParameter(21, "Severity", Severity.Warning);
            pBuilder.AddComponentParameter(22, "Dense", true);
            pBuilder.AddComponentParameter(23, "Class", "ma-2");
            pBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(vAlert => vAlert.AddContent(0, L["Error", _Error].Value)));
            pBuilder.CloseComponent();
        }
        else
        {
            pBuilder.OpenComponent<MudTable<CustomerAccountResult>>(25);
            pBuilder.AddComponentParameter(26, "Items", _Results);
            pBuilder.AddComponentParameter(27, "Dense", true);
            pBuilder.AddComponentParameter(28, "Hover", true);
            pBuilder.AddComponentParameter(29, "Elevation", 0);
            pBuilder.AddComponentParameter(30, "Breakpoint", Breakpoint.Sm);
            pBuilder.AddComponentParameter(31, "FixedHeader", true);
            // Paging is enabled only for large result sets. With 250 rows, 50 rows show per page
            // with the pager; with 99 rows, no pager content is given.
            pBuilder.AddComponentParameter(32, "RowsPerPage", _Results.Length >= 100 ? 50 : 0);
            pBuilder.AddComponentParameter(33, "PagerContent", _Results.Length >= 100 ? TablePager : null);
            pBuilder.AddAttribute(34, "HeaderContent", (RenderFragment)BuildHeader);
            pBuilder.AddAttribute(35, "RowTemplate", (RenderFragment<CustomerAccountResult>)BuildRow);
            pBuilder.AddAttribute(36, "NoRecordsContent", (RenderFragment)BuildNoRecords);
            pBuilder.CloseComponent();
        }
        pBuilder.CloseElement();

        // Totals appear whenever a report item was loaded, even one with zero rows; the line count
        // comes from the sorted _Results.
        if (_Item is { } vTotals)
        {
            pBuilder.OpenElement(37, "div");
            pBuilder.AddAttribute(38, "class", "cd-totals");
            AddSpan(pBuilder, L["TotalLines", _Results.Length].Value);
            AddSpan(pBuilder, L["TotalCredit", Currency.Format(vTotals.AccountCredit)].Value);
            // The debit total goes through AccountSign.Due before formatting, the same way as the
            // to-invoice column.
            AddSpan(pBuilder, L["TotalDebit", Currency.Format(AccountSign.Due(vTotals.AccountDebit))].Value);
            AddSpan(pBuilder, L["TotalBalance"].Value + " " + Currency.Format(vTotals.AccountBalance));
            pBuilder.CloseElement();
        }
    }

    /// <summary>
    /// A null pDisabled adds no Disabled parameter at all, so HeaderButton keeps its own default.
    /// </summary>
    private void AddHeaderButton(RenderTreeBuilder pBuilder, string pIcon, string pLabelKey, Func<Task> pOnClick, bool? pDisabled = null)
    {
        pBuilder.OpenComponent<HeaderButton>(0);
        pBuilder.AddComponentParameter(1, "Icon", pIcon);
        pBuilder.AddComponentParameter(2, "Label", L[pLabelKey].Value);
        pBuilder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, pOnClick));
        if (pDisabled is { } vDisabled)
            pBuilder.AddComponentParameter(4, "Disabled", vDisabled);
        pBuilder.CloseComponent();
    }

    private void BuildHeader(RenderTreeBuilder pBuilder)
    {
        AddHeaderCell(pBuilder, "AccountNumber");
        AddHeaderCell(pBuilder, "LoginField");
        AddHeaderCell(pBuilder, "LastName");
        AddHeaderCell(pBuilder, "FirstName");
        AddHeaderCell(pBuilder, "Balance", "text-right");
        AddHeaderCell(pBuilder, "ToInvoiceColumn", "text-right");
        AddHeaderCell(pBuilder, "LastOperation");
    }

    /// <summary>
    /// A null pClass adds no Class parameter to the header cell.
    /// </summary>
    private void AddHeaderCell(RenderTreeBuilder pBuilder, string pKey, string? pClass = null)
    {
        pBuilder.OpenComponent<MudTh>(0);
        if (pClass is not null)
            pBuilder.AddComponentParameter(1, "Class", pClass);
        pBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(vCell => vCell.AddContent(0, L[pKey].Value)));
        pBuilder.CloseComponent();
    }

    /// <summary>
    /// The cell keys match the header keys. They become each cell's DataLabel, which MudTable shows
    /// when rows stack below the Sm breakpoint.
    /// </summary>
    private RenderFragment BuildRow(CustomerAccountResult context) => pBuilder =>
    {
        AddCell(pBuilder, "AccountNumber", null, vCell => vCell.AddContent(0, context.CustomerAccountNumber));
        AddCell(pBuilder, "LoginField", null, vCell => vCell.AddContent(0, context.CustomerLogin));
        AddCell(pBuilder, "LastName", null, vCell => vCell.AddContent(0, context.LastName));
        AddCell(pBuilder, "FirstName", null, vCell => vCell.AddContent(0, context.FirstName));
        // Negative balances get the error text class. For -12.50 the class is "text-right
        // mud-error-text"; zero or positive gives "text-right " with a trailing space.
        AddCell(pBuilder, "Balance", $"text-right {(context.AccountBalance < decimal.Zero ? "mud-error-text" : "")}",
            vCell => vCell.AddContent(0, Currency.Format(context.AccountBalance)));
        // A zero session total passes null to NaText instead of a formatted amount.
        AddCell(pBuilder, "ToInvoiceColumn", "text-right",
            vCell => AddNaText(vCell, context.SessionTotalDue != decimal.Zero ? Currency.Format(AccountSign.Due(context.SessionTotalDue)) : null));
        // Dates earlier than one year after DateTime.MinValue count as no date. An unset
        // default(DateTime) therefore passes null.
        AddCell(pBuilder, "LastOperation", null,
            vCell => AddNaText(vCell, context.LastOperationDate > DateTime.MinValue.AddYears(1)
                ? context.LastOperationDate.ToString("dd/MM/yyyy")
                : null));
    };

    private void AddCell(RenderTreeBuilder pBuilder, string pKey, string? pClass, RenderFragment pContent)
    {
        pBuilder.OpenComponent<MudTd>(0);
        pBuilder.AddComponentParameter(1, "DataLabel", L[pKey].Value);
        if (pClass is not null)
            pBuilder.AddComponentParameter(2, "Class", pClass);
        pBuilder.AddAttribute(3, "ChildContent", pContent);
        pBuilder.CloseComponent();
    }

    private static void AddNaText(RenderTreeBuilder pBuilder, string? pValue)
    {
        pBuilder.OpenComponent<NaText>(0);
        pBuilder.AddComponentParameter(1, "Value", pValue);
        pBuilder.CloseComponent();
    }

    /// <summary>
    /// The table renders this when Items is empty.
    /// </summary>
    private void BuildNoRecords(RenderTreeBuilder pBuilder)
    {
        pBuilder.OpenComponent<MudText>(0);
        pBuilder.AddComponentParameter(1, "Typo", Typo.caption);
        pBuilder.AddComponentParameter(2, "Class", "mud-text-disabled");
        pBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(vText => vText.AddContent(0, L["NoCustomer"].Value)));
        pBuilder.CloseComponent();
    }

    private static void AddSpan(RenderTreeBuilder pBuilder, string pText)
    {
        pBuilder.OpenElement(0, "span");
        pBuilder.AddContent(1, pText);
        pBuilder.CloseElement();
    }

    /// <summary>
    /// The first load uses _Day's initial value, today.
    /// </summary>
    protected override Task OnInitializedAsync() => LoadAsync();

    private Task SetMonthAsync((DateTime Start, DateTime End) pRange)
    {
        // Choosing the current month clamps to today, because the month's end lies in the future.
        // Choosing a past month uses that month's end.
        _Day = pRange.End > DateTime.Today ? DateTime.Today : pRange.End;
        return LoadAsync();
    }

    private async Task LoadAsync()
    {
        // The flags are set before the first await, so Blazor can render the progress bar while
        // the request runs.
        _Loading = true;
        _Error = null;

        var vResult = await AccountApi.GetAccountsToDateApiAsync(new CustomerAccountsToDateRequest
        {
            Date = _Day.Date,
            UserLogin = await Role.GetUserLoginAsync() ?? string.Empty,
            PosMachineName = PosContext.ServerMachineName
        });

        // Only a successful result counts. The first CustomerAccountsReportItem among the report
        // items is taken, and a null anywhere along the chain gives null.
        _Item = vResult?.IsSuccess == true ? vResult.Data?.ReportItems?.OfType<CustomerAccountsReportItem>().FirstOrDefault() : null;
        if (_Item is null)
        {
            _Results = [];
            // If ForDisplay returns null for the API message, the localized NoCustomer text is
            // used. A success with no report item therefore also shows as a warning.
            _Error = ApiMessages.ForDisplay(vResult?.ErrorMessage) ?? L["NoCustomer"];
        }
        else
            _Results = (_Item.CustomerAccountResults ?? [])
                .OrderBy(account => account.CustomerLogin, StringComparer.CurrentCultureIgnoreCase)
                .ToArray();

        _Loading = false;
    }

    /// <summary>
    /// Exports the rows already in memory without reloading. Its columns differ from the table's:
    /// there is no to-invoice column.
    /// </summary>
    private async Task ExportAsync()
    {
        // The header row reuses the localized column names shown in the table.
        var vLines = new List<string>
        {
            PivotEngine.CsvLine(
            [
                L["AccountNumber"],
                L["LoginField"],
                L["LastName"],
                L["FirstName"],
                L["Balance"],
                L["LastOperation"]
            ])
        };
        vLines.AddRange(_Results.Select(account => PivotEngine.CsvLine(
        [
            account.CustomerAccountNumber ?? string.Empty,
            account.CustomerLogin ?? string.Empty,
            account.LastName ?? string.Empty,
            account.FirstName ?? string.Empty,
            PivotEngine.CsvNumber(account.AccountBalance, true),
            account.LastOperationDate > DateTime.MinValue.AddYears(1) ? account.LastOperationDate.ToString("yyyy-MM-dd") : string.Empty
        ])));

        // The byte order mark comes from the preamble of a BOM-emitting encoding, followed by body
        // bytes from GetBytes. Lines are joined with CRLF, and a final CRLF ends the file.
        var vCsv = new UTF8Encoding(encoderShouldEmitUTF8Identifier: true)
            .GetPreamble()
            .Concat(new UTF8Encoding(encoderShouldEmitUTF8Identifier: false).GetBytes(string.Join("\r\n", vLines) + "\r\n"))
            .ToArray();
        // The file name embeds _Day's year, month and day digits.
        var vFileName = $"Compte-client-{_Day:yyyyMMdd}.csv";
        await FileDelivery.DeliverAsync(vFileName, vCsv, "text/csv");
        // The success message carries the number of exported rows.
        Snackbar.Add(L["Exported", _Results.Length], Severity.Success);
    }
}
