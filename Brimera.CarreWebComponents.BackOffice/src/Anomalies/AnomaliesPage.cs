/*
 * Shows a monthly or service-period report of sales order anomalies as a grid of tiles, with a
 * detail dialog per anomaly type. When both begin and end query values are given they fix the
 * period; otherwise a month selector drives it, starting at the current month. Parameter changes
 * and month selection both go through LoadAsync, which runs one request at a time and drops
 * results for a period that is no longer current. Rendering shows a header, the period, and then
 * one of a progress bar, an error, the tiles or an empty notice. Tiles maps the report to tile
 * records, and BuildTileContent lays out each one.
 */
using System.Globalization;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Anomalies.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Anomalies;

// Page d'anomalies avec tuiles de synthèse et drill-down vers le détail
// par type d'anomalie. Certaines tuiles couplent le nombre de lignes à une
// quantité ou à un second compteur.
[Authorize]
[Route("/anomalies")]
public class AnomaliesPage : ComponentBase
{
    /// <summary>
    /// SVG path markup handed as the Icon value to HeaderButton and ListEmpty.
    /// </summary>
    private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string WarningIcon = "<path d=\"M12 5.99L19.53 19H4.47L12 5.99M12 2L1 21h22L12 2zm1 14h-2v2h2v-2zm0-6h-2v4h2v-4z\"/>";

    /// <summary>
    /// Emitted once after AppContent; the grid grows from one to two to four columns at 600px and
    /// 1000px, and each tile is a three-row grid of title, body and footer.
    /// </summary>
    private const string PageStyle = """
<style>
    .ph-bar .hb-label { font-size: 12px !important; text-transform: uppercase; }
    .anomalies-grid { display: grid; grid-template-columns: minmax(0, 1fr); grid-auto-rows: minmax(150px, 1fr); grid-gap: 4px; flex: 1 1 0; min-height: 0; padding: 4px; overflow-y: auto; }
    .anomaly-tile { display: grid; grid-template-rows: auto 1fr auto; min-width: 0; padding: 8px; border: 1px solid var(--mud-palette-lines-default); background: var(--mud-palette-background-gray); color: var(--mud-palette-text-primary); font: inherit; text-align: center; }
    .anomaly-title { font-weight: 700; text-decoration: underline; text-transform: uppercase; }
    .anomaly-count { align-self: center; font-weight: 700; }
    .anomaly-pair { display: grid; grid-template-columns: repeat(2, minmax(0, 1fr)); align-content: center; align-items: center; font-weight: 700; }
    .anomaly-pair .mud-typography { font-weight: 700; }
    .anomaly-footer .mud-typography { font-weight: 700; }

    @media (min-width: 600px) {
        .anomalies-grid { grid-template-columns: repeat(2, minmax(0, 1fr)); }
    }
    @media (min-width: 1000px) {
        .anomalies-grid { grid-template-columns: repeat(4, minmax(0, 1fr)); }
    }
</style>
""";

    [Inject] IDialogService DialogService { get; set; } = default!;
    [Inject] IPosFeatures Features { get; set; } = default!;
    [Inject] NavigationOrchestratorService Navigation { get; set; } = default!;
    [Inject] SalesOrderIssuesApiService SalesOrderIssuesApi { get; set; } = default!;
    [Inject] IStringLocalizer<AnomaliesText> L { get; set; } = default!;
    [Inject] EstablishmentCurrency Currency { get; set; } = default!;
    /// <summary>
    /// Begin and End only count together: if just one is supplied, IsServicePeriod is false and the
    /// month period is used.
    /// </summary>
    [SupplyParameterFromQuery(Name = "begin")] public DateTime? Begin { get; set; }
    [SupplyParameterFromQuery(Name = "end")] public DateTime? End { get; set; }
    [SupplyParameterFromQuery(Name = "back")] public string? BackTo { get; set; }

    /// <summary>
    /// First day of the current month, set when the component is created; it is only used when no
    /// service period is given.
    /// </summary>
    private DateTime _Month = new(DateTime.Today.Year, DateTime.Today.Month, 1);
    private SalesOrderIssuesReportItem? _Report;
    /// <summary>
    /// _Loading is true while a LoadAsync loop runs; _ReloadPending records that another load was
    /// asked for during that run.
    /// </summary>
    private bool _Loading, _ReloadPending;
    private string? _Error;
    private bool IsServicePeriod => Begin.HasValue && End.HasValue;
    /// <summary>
    /// The month period ends on the first day of the next month, e.g. _Month March 1 gives (March
    /// 1, April 1).
    /// </summary>
    private (DateTime Begin, DateTime End) Period => Begin is { } b && End is { } e ? (b, e) : (_Month, _Month.AddMonths(1));

    /// <summary>
    /// Runs after each parameter set, so a change to the begin, end or back query values also
    /// reloads.
    /// </summary>
    protected override Task OnParametersSetAsync() => LoadAsync();

    private Task SelectPeriodAsync((DateTime Begin, DateTime End) range)
    {
        // Only the start of the range is used, truncated to its month, e.g. a range starting
        // February 15 gives _Month February 1 and a period of February 1 to March 1.
        _Month = new(range.Begin.Year, range.Begin.Month, 1);
        return LoadAsync();
    }

    private async Task LoadAsync()
    {
        // A call made while a load is running returns at once; the running loop sees the flag and
        // fetches again with the current Period, so requests never overlap.
        if (_Loading) { _ReloadPending = true; return; }
        _Loading = true;
        try
        {
            do
            {
                _ReloadPending = false;
                // The period is captured before the await so the result can be matched against it
                // afterwards.
                var period = Period;
                var result = await SalesOrderIssuesApi.GetAsync(period.Begin, period.End);
                // If the month changed during the request, the result is dropped; that change also
                // set _ReloadPending, so the loop fetches the new period.
                if (period == Period)
                {
                    // On failure the report is cleared as well, so tiles from an earlier period
                    // are not shown next to the error.
                    _Error = result.IsSuccess ? null : L.ApiErrorText(result.ErrorMessage);
                    _Report = result.IsSuccess ? result.Data : null;
                }
            } while (_ReloadPending);
        }
        finally { _Loading = false; }
    }

    /// <summary>
    /// Does nothing unless the tile was clickable when rendered and has a type; the filter takes
    /// the current Period and no cash drawer code.
    /// </summary>
    private Task OpenDetailAsync(EReportType? type, bool clickable)
        => clickable && type is { } reportType
            ? AnomalyDetailDialog.ShowAsync(DialogService, new SalesOrderIssueDetailFilter
            {
                BeginDate = Period.Begin,
                EndDate = Period.End,
                CashDrawerCode = null,
                ReportType = reportType
            })
            : Task.CompletedTask;

    /// <summary>
    /// Sequence numbers are fixed literals so the diff stays stable between renders; the style
    /// markup comes after the page content.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, (string)L["Title"])));
        builder.CloseComponent();
        builder.OpenComponent<AppContent>(3);
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)BuildPageContent);
        builder.CloseComponent();
        builder.AddMarkupContent(5, PageStyle);
    }

    /// <summary>
    /// The checks run in priority order: loading hides everything below it, an error hides the
    /// report, and the empty notice shows only when there is no report.
    /// </summary>
    private void BuildPageContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageHeader>(10);
        builder.AddComponentParameter(11, "Title", (string)L["Title"]);
        builder.AddComponentParameter(12, "LeftSection", (RenderFragment)(header =>
        {
            header.OpenComponent<HeaderButton>(13);
            header.AddComponentParameter(14, "Icon", BackIcon);
            header.AddComponentParameter(15, "Label", (string)L["Back"]);
            header.AddComponentParameter(16, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation, BackTo)));
            header.CloseComponent();
        }));
        builder.CloseComponent();

        // A service period is shown as fixed text with both bounds in the current culture's
        // general date/time format; there is no selector, since Period ignores _Month in that
        // mode.
        if (IsServicePeriod)
        {
            AddText(builder, 20, Typo.body2, (string)L["ServicePeriod", Period.Begin.ToString("g"), Period.End.ToString("g")], "ma-2");
        }
        else
        {
            builder.OpenComponent<PeriodSelector>(30);
            builder.AddComponentParameter(31, "Year", _Month.Year);
            builder.AddComponentParameter(32, "Month", _Month.Month);
            builder.AddComponentParameter(33, "ShowValues", false);
            // Stops the selector from moving past the current date.
            builder.AddComponentParameter(34, "MaxDate", (DateTime?)DateTime.Today);
            builder.AddComponentParameter(35, "OnPeriodChanged", EventCallback.Factory.Create<(DateTime Begin, DateTime End)>(this, SelectPeriodAsync));
            builder.CloseComponent();
        }

        // Returning here hides any previous report while a reload is running.
        if (_Loading)
        {
            builder.OpenComponent<MudProgressLinear>(40);
            builder.AddComponentParameter(41, "Color", Color.Primary);
            builder.AddComponentParameter(42, "Indeterminate", true);
            builder.CloseComponent();
            return;
        }

        if (_Error is not null)
        {
            builder.OpenComponent<MudAlert>(50);
            builder.AddComponentParameter(51, "Severity", Severity.Warning);
            builder.AddComponentParameter(52, "Dense", true);
            builder.AddComponentParameter(53, "Class", "ma-2");
            builder.AddComponentParameter(54, "ChildContent", (RenderFragment)(alert => alert.AddContent(55, _Error)));
            builder.CloseComponent();
            return;
        }

        if (_Report is { } report)
        {
            AddText(builder, 60, Typo.body2, $"{L["Tickets"]} : {report.SalesOrderCount}", "ma-2");
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "anomalies-grid");
            // The order of the Tiles array is the display order in the grid.
            foreach (var tile in Tiles(report))
                BuildTileContent(builder, tile);
            builder.CloseElement();
            return;
        }

        builder.OpenComponent<ListEmpty>(80);
        builder.AddComponentParameter(81, "Icon", WarningIcon);
        builder.AddComponentParameter(82, "Text", (string)L["Empty"]);
        builder.CloseComponent();
    }

    private void BuildTileContent(RenderTreeBuilder builder, Tile tile)
    {
        // A tile opens the detail only with a positive count, a report type and the
        // "anomalies-detail" feature; otherwise the button is rendered disabled.
        var clickable = tile.Count > 0 && tile.Type is not null && Features.Supports("anomalies-detail");
        builder.OpenElement(100, "button");
        builder.AddAttribute(101, "type", "button");
        builder.AddAttribute(102, "class", "anomaly-tile " + (clickable ? "cursor-pointer" : null));
        builder.AddAttribute(103, "disabled", !clickable);
        builder.AddAttribute(104, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenDetailAsync(tile.Type, clickable)));
        AddText(builder, 105, Typo.subtitle1, (string)L[tile.Key], "anomaly-title");

        // Quantity takes precedence over SecondaryCount; no tile built by Tiles sets both.
        if (tile.Quantity is { } quantity)
        {
            builder.OpenElement(110, "div");
            builder.AddAttribute(111, "class", "anomaly-pair");
            // Each AddText call takes five sequence numbers, hence the steps of five between
            // calls.
            AddText(builder, 112, Typo.body1, (string)L["Lines"]);
            AddText(builder, 117, Typo.body1, (string)L["Quantities"]);
            AddText(builder, 122, Typo.h5, tile.Count);
            // Always two decimals in the current culture, e.g. 4.5 shows as "4.50" or "4,50".
            AddText(builder, 127, Typo.h5, quantity.ToString("0.00", CultureInfo.CurrentCulture));
            builder.CloseElement();
        }
        else if (tile.SecondaryCount is { } secondaryCount)
        {
            builder.OpenElement(140, "div");
            builder.AddAttribute(141, "class", "anomaly-pair");
            AddText(builder, 142, Typo.body1, (string)L["ReprintedNotes"]);
            AddText(builder, 147, Typo.body1, (string)L["TicketsCount"]);
            AddText(builder, 152, Typo.h5, tile.Count);
            AddText(builder, 157, Typo.h5, secondaryCount);
            builder.CloseElement();
        }
        else
        {
            // Tiles with neither a quantity nor a second count show the count alone in a large
            // style.
            AddText(builder, 170, Typo.h3, tile.Count, "anomaly-count");
        }

        // The footer div is always emitted, even when empty, so each tile keeps its three grid
        // rows.
        builder.OpenElement(180, "div");
        builder.AddAttribute(181, "class", "anomaly-footer");
        if (tile.DescriptionKey is { } descriptionKey)
            AddText(builder, 182, Typo.body2, (string)L[descriptionKey]);
        if (tile.Value is { } value)
            AddText(builder, 187, Typo.body2, (string)L["ForgoneRevenue", Currency.Format(value)]);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Uses sequence through sequence + 4; sequence + 2 stays reserved when cssClass is null, so
    /// numbers keep the same meaning between renders.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, Typo typo, object? content, string? cssClass = null)
    {
        builder.OpenComponent<MudText>(sequence);
        builder.AddComponentParameter(sequence + 1, "Typo", typo);
        if (cssClass is not null)
            builder.AddComponentParameter(sequence + 2, "Class", cssClass);
        builder.AddComponentParameter(sequence + 3, "ChildContent", (RenderFragment)(text => text.AddContent(sequence + 4, content)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Key is the localization key for the title; the optional members choose the body layout and
    /// the footer lines.
    /// </summary>
    public sealed record Tile(string Key, EReportType? Type, int Count, double? Quantity = null, int? SecondaryCount = null, decimal? Value = null, string? DescriptionKey = null);

    /// <summary>
    /// Builds twelve tiles in display order; the fourth positional argument, where given, is the
    /// quantity shown beside the line count.
    /// </summary>
    public static Tile[] Tiles(SalesOrderIssuesReportItem report) => new[]
    {
        new Tile("TileAbort", EReportType.SalesOrderAbort, report.SalesOrderAbortCount, Value: report.SalesOrderAbortValue),
        new Tile("TileMinus", EReportType.SalesOrderDetailMinus, report.SalesOrderDetailMinusCount, DescriptionKey: nameof(AnomaliesText.MinusDescription)),
        new Tile("TileFree", EReportType.SalesOrderDetailFree, report.SalesOrderDetailFreeCount, report.SalesOrderDetailFreeQty, Value: report.SalesOrderDetailFreeValue),
        new Tile("TilePaymentMinus", EReportType.SalesOrderPaymentMinus, report.SalesOrderPaymentMinusCount, DescriptionKey: nameof(AnomaliesText.PaymentMinusDescription)),
        new Tile("TileCancel", EReportType.SalesOrderCancel, report.SalesOrderCancelCount, Value: report.SalesOrderCancelValue, DescriptionKey: nameof(AnomaliesText.CancelDescription)),
        new Tile("TileDetailCancel", EReportType.SalesOrderDetailCancel, report.SalesOrderDetailCancelCount, Value: report.SalesOrderDetailCancelValue, DescriptionKey: nameof(AnomaliesText.DetailCancelDescription)),
        new Tile("TileDrawer", EReportType.ManualCashDrawerOpend, report.ManualCashDrawerOpendCount, DescriptionKey: nameof(AnomaliesText.DrawerDescription)),
        new Tile("TileDiscount", EReportType.SalesOrderDetailDiscount, report.SalesOrderDetailDiscountCount, report.SalesOrderDetailDiscountQty, Value: report.SalesOrderDetailDiscountValue),
        new Tile("TileNegative", EReportType.SalesOrderNegative, report.SalesOrderNegativeCount, DescriptionKey: nameof(AnomaliesText.NegativeDescription)),
        new Tile("TileDuplicata", EReportType.SalesOrderDuplicata, report.SalesOrderDuplicataCount, DescriptionKey: nameof(AnomaliesText.DuplicataDescription)),
        new Tile("TileMultiNote", EReportType.SalesOrderMultiNotePrint, report.SalesOrderMultiNotePrintCount, SecondaryCount: report.SalesOrderReceiptPrintCount, DescriptionKey: nameof(AnomaliesText.MultiNoteDescription)),
        new Tile("TileLost", EReportType.SalesOrderDetailLost, report.SalesOrderDetailLostCount, report.SalesOrderDetailLostQty, Value: report.SalesOrderDetailLostValue)
    };
}
