/*
 * Shows the stock movements recorded between two dates, lets the user narrow them by product name,
 * and downloads the visible rows as a CSV file. LoadAsync is the one path that fills the shared
 * row list: it runs on first render, after each period change and on Refresh. Each time it either
 * refuses an over-long period, stores the newest-first rows, or stores an error. Visible applies
 * the search text to that list on every read, so the table, the export button state and the CSV
 * all see the same filtered rows.
 */
namespace Brimera.CarreWebComponents.BackOffice.Stock;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Brimera.Objects;
using Brimera.Objects.Analysis;
using Brimera.Objects.Services.ApiServices;
using Brimera.ApplicationObjects;
using Brimera.TechnicalServices;
using Brimera.CarreWebComponents.Services;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.Blazor.Core.Period;
using MudBlazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

[Authorize]
[Route("/stock/movements")]
public class MovementsBoard : ComponentBase
{
    /// <summary>
    /// Limit on the gap between the period dates, counted as whole days from _Begin to _End.
    /// LoadAsync refuses a gap of this size or more.
    /// </summary>
    private const int MaxDays = 31;

    /// <summary>
    /// Search text from the product field; null or whitespace means no filter.
    /// </summary>
    private string _Search;
    private string _Error;
    /// <summary>
    /// Localized message set when the period is too long. While it is non-null, no request is made
    /// and a warning replaces the table.
    /// </summary>
    private string _Refusal;
    private List<ProductStockMovementLine> _Movements = new List<ProductStockMovementLine>();
    /// <summary>
    /// The default period runs from the first of the current month to today, a gap of at most 30
    /// days, so the first load is never refused.
    /// </summary>
    private DateTime _Begin = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
    private DateTime _End = DateTime.Today;
    /// <summary>
    /// Starts true so the table and export button stay in the loading state until the first
    /// LoadAsync completes.
    /// </summary>
    private bool _Loading = true;

    [Inject]
    private NavigationOrchestratorService Navigation { get; set; }

    [Inject]
    private IFileDelivery FileDelivery { get; set; }

    [Inject]
    private StockApiService StockApi { get; set; }

    [Inject]
    private IStringLocalizer<StockText> L { get; set; }

    [Inject]
    private EstablishmentCurrency Currency { get; set; }

    /// <summary>
    /// Matching is a current-culture, case-insensitive substring test of the trimmed search text on
    /// ProductName alone, and rows without a product name never match. For example, "  shirt "
    /// keeps a row named "Blue Shirt" but not one whose only "shirt" is in its size or colour name.
    /// </summary>
    private IEnumerable<ProductStockMovementLine> Visible
    {
        get
        {
            if (!string.IsNullOrWhiteSpace(_Search))
            {
                return _Movements.Where(m => m.ProductName?.Contains(_Search.Trim(), StringComparison.CurrentCultureIgnoreCase) ?? false);
            }
            return _Movements;
        }
    }

    protected override Task OnInitializedAsync()
    {
        return LoadAsync();
    }

    /// <summary>
    /// Both ends are cut to their date part, and an end later than today is pulled back to today.
    /// </summary>
    private Task SelectPeriodAsync((DateTime, DateTime) range)
    {
        _Begin = range.Item1.Date;
        _End = range.Item2 > DateTime.Today ? DateTime.Today : range.Item2.Date;
        return LoadAsync();
    }

    /// <summary>
    /// Each call first clears the previous error, so a successful retry removes the alert.
    /// </summary>
    private async Task LoadAsync()
    {
        _Error = null;
        // The gap is counted in whole days: the 1st to the 31st of a month gives 30 and loads,
        // while the 1st of one month to the 1st of the next 31-day month gives 31 and is refused.
        // A refusal also empties the rows, so no rows from an earlier period survive for export.
        _Refusal = (_End - _Begin).Days >= MaxDays ? L["PeriodTooLong", MaxDays].Value : null;
        if (_Refusal != null)
        {
            _Movements = new List<ProductStockMovementLine>();
            _Loading = false;
            return;
        }

        _Loading = true;
        // _End holds a date at midnight, so the filter is sent the following midnight as its end
        // bound; this lets movements made during the end day fall inside the range.
        ApiResult<ProductStockMovementLine[]> result = await StockApi.GetMovementsAsync(new ProductStockMovementFilter
        {
            BeginDate = _Begin,
            EndDate = _End.AddDays(1),
            WithSales = true
        });
        if (result.IsSuccess)
        {
            // A null payload on success counts as no rows. Sorting newest first here fixes the
            // order used by both the table and the CSV.
            _Movements = (result.Data ?? Array.Empty<ProductStockMovementLine>())
                .OrderByDescending(m => m.CreateDate)
                .ToList();
        }
        else
        {
            // On failure the previous rows are dropped, so the export never offers data that does
            // not match the chosen dates. The error alert takes the place of the table.
            _Movements = new List<ProductStockMovementLine>();
            _Error = ApiMessages.ForDisplay(result.ErrorMessage);
        }
        // Reset on both the success and failure paths, so the table and export button leave the
        // loading state.
        _Loading = false;
    }

    /// <summary>
    /// Writes a header line, then one line per Visible row in on-screen order, so a search narrows
    /// the file just as it narrows the table.
    /// </summary>
    private async Task ExportAsync()
    {
        string[] headers =
        {
            L["Date"], L["Product"], L["Type"], L["Reason"], L["Qty"], L["Machine"], L["User"], L["Comment"]
        };
        var lines = new List<string> { PivotEngine.CsvLine(headers) };
        // Null text fields become empty strings. The product cell joins whichever of name, size
        // and colour are not blank with single spaces, so "Shirt", null, "Blue" gives "Shirt
        // Blue". Dates use a fixed year-month-day hour:minute pattern whatever the UI culture.
        lines.AddRange(Visible.Select(m => PivotEngine.CsvLine(new[]
        {
            m.CreateDate.ToString("yyyy-MM-dd HH:mm"),
            string.Join(" ", new[] { m.ProductName, m.ProductSizeName, m.ProductColorName }.Where(s => !string.IsNullOrWhiteSpace(s))),
            m.Type ?? string.Empty,
            m.Reason ?? string.Empty,
            PivotEngine.CsvNumber((decimal)m.Qty, false),
            m.CreatePosMachineName ?? string.Empty,
            m.CreateUserLogin ?? string.Empty,
            m.Comment ?? string.Empty
        })));

        // The file starts with the UTF-8 byte order mark, taken from the preamble of the
        // BOM-emitting encoding, followed by the text. Lines are CRLF-separated, with a final CRLF
        // after the last row.
        byte[] content = new UTF8Encoding(true).GetPreamble()
            .Concat(new UTF8Encoding(false).GetBytes(string.Join("\r\n", lines) + "\r\n"))
            .ToArray();
        // Both period ends go into the file name as yyyyMMdd, so exports of different periods get
        // different names.
        await FileDelivery.DeliverAsync($"Mouvements-stock-{_Begin:yyyyMMdd}-{_End:yyyyMMdd}.csv", content, "text/csv", CancellationToken.None);
    }

    /// <summary>
    /// The integer sequence numbers passed to each builder call are what Blazor's diffing matches
    /// between renders. They must stay fixed and unique within this method when elements are added
    /// or moved.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<PageTitle>(0);
        __builder.AddAttribute(1, "ChildContent", (RenderFragment)(title =>
        {
            title.AddContent(2, (string)L["MovementsTitle"]);
        }));
        __builder.CloseComponent();
        __builder.AddMarkupContent(3, "\r\n\r\n");

        __builder.OpenComponent<AppContent>(4);
        __builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<PageHeader>(6);
            content.AddComponentParameter(7, "Title", (string)L["MovementsTitle"]);
            content.AddAttribute(8, "LeftSection", (RenderFragment)(left =>
            {
                left.OpenComponent<HeaderButton>(9);
                left.AddComponentParameter(10, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
                left.AddComponentParameter(11, "Label", (string)L["Back"]);
                left.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
                left.CloseComponent();
            }));
            content.AddAttribute(13, "RightSection", (RenderFragment)(right =>
            {
                right.OpenComponent<HeaderButton>(14);
                right.AddComponentParameter(15, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M5,20h14v-2H5V20z M19,9h-4V3H9v6H5l7,7L19,9z\"/></g>");
                right.AddComponentParameter(16, "Label", (string)L["ExportCsv"]);
                right.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, ExportAsync));
                // Export is off while loading and whenever no rows are visible, which includes
                // after a refusal or an error, since both empty the list.
                right.AddComponentParameter(18, "Disabled", _Loading || !Visible.Any());
                right.CloseComponent();
                right.AddMarkupContent(19, "\r\n            ");
                right.OpenComponent<HeaderButton>(20);
                right.AddComponentParameter(21, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>");
                right.AddComponentParameter(22, "Label", (string)L["Refresh"]);
                // Refresh reloads the current period and leaves the search text as it is.
                right.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create(this, LoadAsync));
                right.CloseComponent();
            }));
            content.CloseComponent();
            content.AddMarkupContent(24, "\r\n\r\n    ");

            content.OpenComponent<PeriodSelector>(25);
            content.AddComponentParameter(26, "ShowValues", false);
            content.AddComponentParameter(27, "ShowModeToggle", true);
            content.AddComponentParameter(28, "MaxDate", (DateTime?)DateTime.Today);
            // A chosen period goes through SelectPeriodAsync, which clamps it and reloads.
            content.AddComponentParameter(29, "OnPeriodChanged", EventCallback.Factory.Create<(DateTime, DateTime)>(this, SelectPeriodAsync));
            content.CloseComponent();
            content.AddMarkupContent(30, "\r\n    ");

            content.OpenElement(31, "div");
            content.AddAttribute(32, "class", "d-flex flex-wrap align-center pa-2");
            content.OpenComponent<MudTextField<string>>(33);
            content.AddComponentParameter(34, "Clearable", true);
            content.AddComponentParameter(35, "DebounceInterval", 300d);
            content.AddComponentParameter(36, "Label", (string)L["SearchProduct"]);
            content.AddComponentParameter(37, "Variant", Variant.Outlined);
            content.AddComponentParameter(38, "Margin", Margin.Dense);
            content.AddComponentParameter(39, "Immediate", true);
            content.AddComponentParameter(40, "Adornment", Adornment.Start);
            content.AddComponentParameter(41, "AdornmentIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>");
            content.AddComponentParameter(42, "Style", "max-width: 360px;");
            content.AddComponentParameter(43, "Value", _Search);
            // Only stores the text. Filtering happens through Visible on the re-render that the
            // component-bound callback triggers, after the 300 ms debounce set above.
            content.AddComponentParameter(44, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Search = value));
            content.CloseComponent();
            content.CloseElement();

            // The refusal is checked before the error, and the table appears only when neither is
            // set. LoadAsync never sets both, because a refusal returns before any request and the
            // error was already cleared.
            if (_Refusal != null)
            {
                content.OpenComponent<MudAlert>(45);
                content.AddComponentParameter(46, "Severity", Severity.Warning);
                content.AddComponentParameter(47, "Dense", true);
                content.AddComponentParameter(48, "Class", "ma-2");
                content.AddAttribute(49, "ChildContent", (RenderFragment)(alert =>
                {
                    alert.AddContent(50, _Refusal);
                }));
                content.CloseComponent();
            }
            else if (_Error != null)
            {
                content.OpenComponent<MudAlert>(51);
                content.AddComponentParameter(52, "Severity", Severity.Warning);
                content.AddComponentParameter(53, "Dense", true);
                content.AddComponentParameter(54, "Class", "ma-2");
                content.AddAttribute(55, "ChildContent", (RenderFragment)(alert =>
                {
                    alert.AddContent(56, StockLoadError.Describe(L, _Error));
                }));
                content.CloseComponent();
            }
            else
            {
                // The table receives the same filtered sequence that the export writes, together
                // with the loading flag.
                content.OpenComponent<MovementTable>(57);
                content.AddComponentParameter(58, "Movements", Visible);
                content.AddComponentParameter(59, "Loading", _Loading);
                content.CloseComponent();
            }
        }));
        __builder.CloseComponent();
    }
}
