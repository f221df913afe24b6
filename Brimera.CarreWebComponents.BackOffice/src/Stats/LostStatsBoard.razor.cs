/*
 * Loads lost sales-order lines for a date range from the stats API and shows them as a
 * sortable-by-name MudTable with an unsold-only toggle, built by hand with RenderTreeBuilder
 * instead of Razor markup. The period starts as the current month up to today, or as the range
 * from the query string. It is then changed through PeriodSelector, and each change, refresh or
 * retry goes through LoadAsync. LoadAsync stamps every call with a sequence number so that only
 * the newest response updates the shared state fields (_Loading, _Error, _Detail, _Lines). The
 * render methods read those fields to choose between a progress text, an error block, an
 * empty-result alert or the table.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stats.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Dtos;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;
using PeriodMode = Brimera.Blazor.Core.Period.PeriodSelector.PeriodMode;

namespace Brimera.CarreWebComponents.BackOffice.Stats
{
    /// <summary>
    /// BackOffice « Pertes » (<c>/stats/losts</c>) : tableau des lignes de vente perdues
    /// (<c>LostSalesOrderDetailLine</c>, avec leur raison de perte) remontées par
    /// <c>GetStatDataAsync(WithStatsForLost)</c> sur la période choisie. Interrupteur
    /// d'affichage des seules lignes invendues (<c>LostReason == "INVENDU"</c>).
    /// </summary>
    [Authorize]
    [Route("/stats/losts")]
    public class LostStatsBoard : ComponentBase
    {
        /// <summary>
        /// WaitAsync stops waiting after this delay and throws TimeoutException. The underlying
        /// request is not cancelled by it; its eventual result is simply never observed.
        /// </summary>
        private static readonly TimeSpan S_ReadTimeout = TimeSpan.FromMinutes(2);

        /// <summary>
        /// Compared ordinally, so only this exact casing matches; a line whose reason is null or
        /// differently cased is hidden while the unsold-only toggle is on.
        /// </summary>
        private const string UnsoldReason = "INVENDU";

        /// <summary>
        /// Inline SVG path markup handed to HeaderButton as its icon.
        /// </summary>
        private const string BackIcon =
            "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

        /// <summary>
        /// Inline SVG path markup shared by the header refresh button and the Retry button's
        /// StartIcon.
        /// </summary>
        private const string RefreshIcon =
            "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";

        /// <summary>
        /// First day of the current month: on day 15, AddDays(-15 + 1) moves back 14 days to day 1.
        /// </summary>
        private DateTime _From = DateTime.Today.AddDays(-DateTime.Today.Day + 1);
        private DateTime _To = DateTime.Today;
        /// <summary>
        /// Only changes the client-side filter in Filtered; toggling it never triggers a reload.
        /// </summary>
        private bool _UnsoldOnly;

        /// <summary>
        /// Starts true so the very first render, before the initial load finishes, already shows
        /// the progress bar and the reading text.
        /// </summary>
        private bool _Loading = true;
        private string? _Error;
        /// <summary>
        /// Raw failure text shown under the localized error; null when the reason was blank.
        /// </summary>
        private string? _Detail;
        /// <summary>
        /// Null means no successful data is held (before the first success or after Fail). An empty
        /// array means the load succeeded with no rows.
        /// </summary>
        private LostSalesOrderDetailLine[]? _Lines;

        /// <summary>Numéro du dernier chargement lancé ; seule sa réponse est appliquée.</summary>
        private int _LoadSeq;

        /// <summary>Mode courant de la période (hérité du lien direct puis choisi par l'utilisateur).</summary>
        private PeriodMode _Mode;

        /// <summary>
        /// Rebuilt on every access, and read several times per render (count, items, both toolbar
        /// sums). Each read reapplies the toggle and sorts by Name ignoring case under the current
        /// culture.
        /// </summary>
        private List<LostSalesOrderDetailLine> Filtered =>
            (_Lines ?? [])
                .Where(l => !_UnsoldOnly || string.Equals(l.LostReason, UnsoldReason, StringComparison.Ordinal))
                .OrderBy(l => l.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();

        /// <summary>Début de la plage reçue via lien direct (<c>?begin=</c>).</summary>
        [SupplyParameterFromQuery(Name = "begin")]
        public DateTime? Begin { get; set; }

        /// <summary>Fin de la plage reçue via lien direct (<c>?end=</c>).</summary>
        [SupplyParameterFromQuery(Name = "end")]
        public DateTime? End { get; set; }

        /// <summary>Route agenda d'origine (<c>?back=</c>) : retour ciblé.</summary>
        [SupplyParameterFromQuery(Name = "back")]
        public string? BackTo { get; set; }

        [Inject]
        private NavigationOrchestratorService Navigation { get; set; } = default!;

        [Inject]
        private StatApiService StatApi { get; set; } = default!;

        [Inject]
        private IStringLocalizer<StatsText> L { get; set; } = default!;

        [Inject]
        private EstablishmentCurrency Currency { get; set; } = default!;

        /// <summary>
        /// When the link carries no usable period, the field defaults (month to date, default mode)
        /// stay in place. Returning LoadAsync lets the framework render once mid-load and again
        /// when it completes.
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            var initial = StatsLinkPeriod.Of(Begin, End);
            if (initial is { } p)
            {
                _Mode = p.Mode == default ? p.Mode : PeriodMode.CustomRange;
                _From = p.Begin;
                _To = p.End;
            }

            return LoadAsync();
        }

        /// <summary>
        /// Raised by PeriodSelector. An end after today is clamped to today, matching the
        /// selector's MaxDate, before reloading with the new range.
        /// </summary>
        private Task SelectPeriodAsync((DateTime start, DateTime end) range)
        {
            _From = range.start;
            _To = range.end > DateTime.Today ? DateTime.Today : range.end;
            return LoadAsync();
        }

        /// <summary>
        /// Shared by initial load, period changes, the refresh button and Retry. Example: load 1 is
        /// running and Refresh starts load 2, so _LoadSeq becomes 2. When load 1 returns, its seq 1
        /// differs and it is dropped without touching any state.
        /// </summary>
        private async Task LoadAsync()
        {
            var seq = ++_LoadSeq;
            _Loading = true;
            _Error = null;
            _Detail = null;
            // Forces an immediate render so the progress bar appears and the refresh button
            // disables before the await.
            StateHasChanged();

            try
            {
                var dataFilter = new StatDataFilter
                {
                    BeginDate = _From.Date,
                    EndDate = _To.Date.AddDays(1),   // borne haute exclusive
                    WithStatsForLost = true,
                };

                var result = await StatApi.GetStatDataAsync(dataFilter).WaitAsync(S_ReadTimeout);
                if (seq != _LoadSeq)
                {
                    // A newer load owns the state now, including _Loading, so this call leaves
                    // without touching it.
                    return;
                }
                if (result.IsSuccess)
                {
                    // A success with no data becomes an empty array, so the "no lost lines" alert
                    // is shown rather than nothing.
                    _Lines = result.Data?.LostStats ?? [];
                }
                else
                {
                    Fail(result.ErrorMessage);
                }
            }
            catch (Exception ex) when (ex is TimeoutException or HttpRequestException or OperationCanceledException)
            {
                if (seq != _LoadSeq)
                {
                    return;
                }
                // Both the WaitAsync timeout and a cancellation are reported with the detail
                // "timeout"; HTTP errors keep their own message.
                Fail(ex is TimeoutException or OperationCanceledException ? "timeout" : ex.Message);
            }

            _Loading = false;
            StateHasChanged();
        }

        /// <summary>
        /// Clearing _Lines hides any table from a previous load. The headline message is one of two
        /// localized texts, chosen by LoadErrors.IsRouteMissing on the raw reason.
        /// </summary>
        private void Fail(string? reason)
        {
            _Lines = null;
            _Error = LoadErrors.IsRouteMissing(reason) ? L["PosRouteMissing"] : L["LostsUnavailable"];
            _Detail = string.IsNullOrWhiteSpace(reason) ? null : reason;
        }

        /// <summary>
        /// Sets the document title through PageTitle and puts the whole page inside AppContent.
        /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["LostsTitle"].Value)));
            builder.CloseComponent();

            builder.OpenComponent<AppContent>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderPage);
            builder.CloseComponent();
        }

        /// <summary>
        /// Draws, in order: header with back and refresh buttons, then a scrollable area with an
        /// optional progress bar, the period selector, the toggle row, and exactly one of the
        /// reading, error, empty or table blocks.
        /// </summary>
        private void RenderPage(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageHeader>(0);
            builder.AddComponentParameter(1, "Title", L["LostsTitle"].Value);
            builder.AddAttribute(2, "LeftSection", (RenderFragment)(left =>
            {
                left.OpenComponent<HeaderButton>(3);
                left.AddComponentParameter(4, "Icon", BackIcon);
                left.AddComponentParameter(5, "Label", L["Back"].Value);
                left.AddComponentParameter(6, "OnClick",
                    EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation, BackTo)));
                left.CloseComponent();
            }));
            builder.AddAttribute(7, "RightSection", (RenderFragment)(right =>
            {
                right.OpenComponent<HeaderButton>(8);
                right.AddComponentParameter(9, "Icon", RefreshIcon);
                right.AddComponentParameter(10, "Label", L["Refresh"].Value);
                right.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create(this, LoadAsync));
                // Disabling refresh while loading avoids stacking requests from repeated clicks;
                // stale ones would be discarded anyway by the sequence check.
                right.AddComponentParameter(12, "Disabled", _Loading);
                right.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(13, "div");
            // flex with min-height 0 lets this area shrink inside its flex parent and scroll on
            // its own, leaving the header in place.
            builder.AddAttribute(14, "style", "flex: 1 1 0; min-height: 0; overflow-y: auto;");

            if (_Loading)
            {
                builder.OpenComponent<MudProgressLinear>(15);
                builder.AddComponentParameter(16, "Color", Color.Primary);
                builder.AddComponentParameter(17, "Indeterminate", true);
                builder.CloseComponent();
            }

            builder.OpenComponent<PeriodSelector>(18);
            builder.AddComponentParameter(19, "ShowValues", false);
            builder.AddComponentParameter(20, "ShowModeToggle", true);
            builder.AddComponentParameter(21, "MaxDate", (DateTime?)DateTime.Today);
            // Year and Month come from _From, so month mode shows the month in which the range
            // starts.
            builder.AddComponentParameter(22, "Year", _From.Year);
            builder.AddComponentParameter(23, "Month", _From.Month);
            builder.AddComponentParameter(24, "CustomStart", (DateTime?)_From);
            builder.AddComponentParameter(25, "CustomEnd", (DateTime?)_To);
            builder.AddComponentParameter(26, "OnPeriodChanged",
                EventCallback.Factory.Create<(DateTime, DateTime)>(this, SelectPeriodAsync));
            builder.AddComponentParameter(27, "CurrentMode", _Mode);
            builder.AddComponentParameter(28, "CurrentModeChanged",
                EventCallback.Factory.Create<PeriodMode>(this, mode => _Mode = mode));
            builder.CloseComponent();

            builder.OpenComponent<MudStack>(29);
            builder.AddComponentParameter(30, "Row", true);
            builder.AddComponentParameter(31, "Spacing", 2);
            builder.AddComponentParameter(32, "Class", "pa-2");
            builder.AddComponentParameter(33, "AlignItems", (AlignItems?)AlignItems.Center);
            builder.AddComponentParameter(34, "Wrap", (Wrap?)Wrap.Wrap);
            builder.AddAttribute(35, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudSwitch<bool>>(36);
                stack.AddComponentParameter(37, "Value", _UnsoldOnly);
                stack.AddComponentParameter(38, "ValueChanged",
                    EventCallback.Factory.Create<bool>(this, value => _UnsoldOnly = value));
                stack.AddComponentParameter(39, "Label", L["UnsoldOnly"].Value);
                stack.AddComponentParameter(40, "Color", Color.Primary);
                stack.CloseComponent();
            }));
            builder.CloseComponent();

            if (_Loading)
            {
                builder.OpenComponent<MudText>(41);
                builder.AddComponentParameter(42, "Typo", Typo.body2);
                builder.AddComponentParameter(43, "Class", "mud-text-secondary px-3");
                builder.AddAttribute(44, "ChildContent", (RenderFragment)(text => text.AddContent(45, L["LostsReading"].Value)));
                builder.CloseComponent();
            }
            else if (_Error != null)
            {
                builder.OpenComponent<MudStack>(46);
                builder.AddComponentParameter(47, "AlignItems", (AlignItems?)AlignItems.Center);
                builder.AddComponentParameter(48, "Spacing", 1);
                builder.AddComponentParameter(49, "Class", "py-2");
                builder.AddAttribute(50, "ChildContent", (RenderFragment)RenderError);
                builder.CloseComponent();
            }
            else if (_Lines != null && Filtered.Count == 0)
            {
                builder.OpenComponent<MudAlert>(51);
                builder.AddComponentParameter(52, "Severity", Severity.Info);
                builder.AddComponentParameter(53, "Dense", true);
                builder.AddComponentParameter(54, "Class", "ma-2");
                builder.AddAttribute(55, "ChildContent", (RenderFragment)(alert =>
                    alert.AddContent(56, (_UnsoldOnly ? L["LostsNoneUnsold"] : L["LostsNone"]).Value)));
                builder.CloseComponent();
            }
            else if (_Lines != null)
            {
                builder.OpenComponent<MudTable<LostSalesOrderDetailLine>>(57);
                builder.AddComponentParameter(58, "Items", Filtered);
                builder.AddComponentParameter(59, "Dense", true);
                builder.AddComponentParameter(60, "Hover", true);
                builder.AddComponentParameter(61, "RowsPerPage", 0);
                builder.AddComponentParameter(62, "Breakpoint", Breakpoint.Xs);
                builder.AddAttribute(63, "ToolBarContent", (RenderFragment)RenderToolBar);
                builder.AddAttribute(64, "HeaderContent", (RenderFragment)RenderHeaderRow);
                // RowTemplate is a RenderFragment per item; each row is drawn by RenderRow with
                // that line.
                builder.AddAttribute(65, "RowTemplate",
                    (RenderFragment<LostSalesOrderDetailLine>)(line => row => RenderRow(row, line)));
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Alert with the localized message, then the raw detail if any, then a Retry button that
        /// reruns LoadAsync.
        /// </summary>
        private void RenderError(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudAlert>(0);
            builder.AddComponentParameter(1, "Severity", Severity.Warning);
            builder.AddComponentParameter(2, "Dense", true);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(alert => alert.AddContent(4, _Error)));
            builder.CloseComponent();

            if (_Detail != null)
            {
                builder.OpenComponent<MudText>(5);
                builder.AddComponentParameter(6, "Typo", Typo.caption);
                builder.AddComponentParameter(7, "Class", "mud-text-secondary");
                // The detail is passed as a format argument of the FailureDetail resource instead
                // of being appended.
                builder.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(9, L["FailureDetail", _Detail].Value)));
                builder.CloseComponent();
            }

            builder.OpenComponent<MudButton>(10);
            builder.AddComponentParameter(11, "Variant", Variant.Filled);
            builder.AddComponentParameter(12, "Color", Color.Primary);
            builder.AddComponentParameter(13, "StartIcon", RefreshIcon);
            builder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(button => button.AddContent(16, L["Retry"].Value)));
            builder.CloseComponent();
        }

        /// <summary>
        /// The spacer pushes the totals to the right. Totals are summed over Filtered, so they
        /// follow the unsold-only toggle.
        /// </summary>
        private void RenderToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudSpacer>(0);
            builder.CloseComponent();

            builder.OpenComponent<MudText>(1);
            builder.AddComponentParameter(2, "Typo", Typo.caption);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, L["LostsTotal",
                Filtered.Sum(l => l.LostQty).ToString("0.##"),
                Filtered.Sum(l => l.TotalDue).ToString("N2")].Value)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Each key is also the localization key for the column title, and RenderRow reuses the
        /// same keys for the cell labels, so headers and labels stay in step.
        /// </summary>
        private void RenderHeaderRow(RenderTreeBuilder builder)
        {
            AddHeaderCell(builder, 0, "Product");
            AddHeaderCell(builder, 1, "Category");
            AddHeaderCell(builder, 2, "Reason");
            AddHeaderCell(builder, 3, "LostQty");
            AddHeaderCell(builder, 4, "SoldQty");
            AddHeaderCell(builder, 5, "TotalDue");
        }

        private void RenderRow(RenderTreeBuilder builder, LostSalesOrderDetailLine line)
        {
            AddCell(builder, 0, L["Product"].Value, line.Name);
            AddCell(builder, 1, L["Category"].Value, line.ProductCategoryName);
            AddCell(builder, 2, L["Reason"].Value, line.LostReason);
            AddCell(builder, 3, L["LostQty"].Value, line.LostQty.ToString("0.##"));
            AddCell(builder, 4, L["SoldQty"].Value, line.SoldQty.ToString("0.##"));
            AddCell(builder, 5, L["TotalDue"].Value, line.TotalDue.ToString("N2"));
        }

        /// <summary>
        /// OpenRegion gives each call its own sequence space, so the inner 0-2 numbers from
        /// repeated calls do not collide in the diff.
        /// </summary>
        private void AddHeaderCell(RenderTreeBuilder builder, int sequence, string key)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell => cell.AddContent(2, L[key].Value)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// DataLabel carries the column name that MudTable shows next to the value when rows are
        /// stacked below the Xs breakpoint set on the table. A null text renders as an empty cell.
        /// </summary>
        private static void AddCell(RenderTreeBuilder builder, int sequence, string label, string? text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTd>(0);
            builder.AddComponentParameter(1, "DataLabel", label);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cell => cell.AddContent(3, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
