/*
 * Renders a manager-only board of the orders placed for one workshop store across a set of store
 * sites, shown as a product table. The table has either one column per site for a single day or
 * one column per day for a period. OnInitializedAsync resolves optional services, applies query
 * parameters when a workshop is given in the address, checks the Manager role and starts
 * LoadAsync. Every selector (view, day, period, workshop, sites) updates component state and calls
 * LoadAsync again. LoadAsync fetches the store list once, then runs a multi-site reader whose
 * callbacks publish _Sites and _Rows only after all targets have answered. The same Groups, Labels
 * and Range feed the table, the footer and the xlsx/pdf sheet built by SheetAsync.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Reports;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stores;

/// <summary>Commandes industrie : toutes les caisses consolidées en tableaux.</summary>
[Authorize]
[Route("/stores/factory-orders")]
public class FactoryOrdersBoard : ComponentBase, IDisposable
{
    /// <summary>
    /// Injected services used for toasts, file download, dialogs and back navigation; the
    /// host-specific services are resolved separately through Services because they may be absent.
    /// </summary>
    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private IFileDelivery FileDelivery { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;
    [Inject] private IServiceProvider Services { get; set; } = default!;
    /// <summary>
    /// Localizer for every caption; keys ending in "s" are the plural forms chosen by Plural.
    /// </summary>
    [Inject] private IStringLocalizer<Resources.StoresText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Presence of this query value switches the page into workshop mode (FromWorkshop), which
    /// locks the workshop, hides the workshop and site pickers and makes the other query values
    /// take effect.
    /// </summary>
    [SupplyParameterFromQuery(Name = "factory")] public string? FactoryQuery { get; set; }
    /// <summary>
    /// Only read in workshop mode, as the initial site selection before pruning against the loaded
    /// stores; otherwise the saved preference is used.
    /// </summary>
    [SupplyParameterFromQuery(Name = "sites")] public string[]? SitesQuery { get; set; }
    /// <summary>
    /// Used only in workshop mode and only when begin and end are not both given; its time part is
    /// dropped.
    /// </summary>
    [SupplyParameterFromQuery(Name = "day")] public DateTime? DayQuery { get; set; }
    /// <summary>
    /// Begin and end must both be present to open the page in the by-day view; one without the
    /// other is ignored.
    /// </summary>
    [SupplyParameterFromQuery(Name = "begin")] public DateTime? BeginQuery { get; set; }
    [SupplyParameterFromQuery(Name = "end")] public DateTime? EndQuery { get; set; }

    /// <summary>Atelier porté par l'adresse : verrouillé.</summary>
    private bool FromWorkshop => FactoryQuery is not null;

    /// <summary>
    /// Day shown in the by-site view; it is always kept at midnight because every setter goes
    /// through .Date.
    /// </summary>
    private DateTime _Day = DateTime.Today;
    /// <summary>
    /// Inclusive period of the by-day view, defaulting to today plus six days, i.e. seven day
    /// columns.
    /// </summary>
    private DateTime _Begin = DateTime.Today;
    private DateTime _End = DateTime.Today.AddDays(6);
    /// <summary>
    /// Store list fetched from the host; LoadAsync fetches it again only while it is empty, so a
    /// successful empty answer is fetched again on every load.
    /// </summary>
    private List<UserStore> _Stores = new();
    /// <summary>
    /// Site PosIds chosen by the user, pruned against _Stores before use.
    /// </summary>
    private IReadOnlyList<string> _Selected = [];
    /// <summary>
    /// Published results of the last complete read, one entry per target in target order; empty
    /// while a load is in progress.
    /// </summary>
    private IReadOnlyList<FactorySiteRead> _Sites = [];
    private IReadOnlyList<FactoryOrderRow> _Rows = [];
    /// <summary>
    /// Category filter; the sub-category list offered in the UI depends on it, so changing it
    /// clears _SubCategories.
    /// </summary>
    private IReadOnlyCollection<string> _Categories = [];
    private IReadOnlyCollection<string> _SubCategories = [];

    /// <summary>
    /// Null until the role check completes, then true or false; loading, refresh and the sites
    /// button depend on it being true.
    /// </summary>
    private bool? _Allowed;
    private bool _Loading;
    /// <summary>
    /// Controls visibility of the date dialog in the by-site view.
    /// </summary>
    private bool _ChoosingDate;
    /// <summary>
    /// Set from the third value returned by FactoryOrders.Period and shown as a status message in
    /// the by-day view.
    /// </summary>
    private bool _Clamped;
    private string? _Error;
    private FactoryView _View = FactoryView.BySite;
    /// <summary>
    /// PosId of the workshop store; from the query in workshop mode, otherwise from the selector or
    /// the saved preference.
    /// </summary>
    private string? _FactoryPosId;
    private IBackOfficeStores? _Host;
    private IBackOfficeStoreApi? _StoreApi;
    private IBackOfficeReportPreferences? _Preferences;
    /// <summary>
    /// Keys of product rows whose configuration lines are expanded; it is never cleared, so
    /// expansion survives reloads and view changes.
    /// </summary>
    private readonly HashSet<string> _Expanded = new();
    /// <summary>
    /// Source of the running load; replacing it cancels the previous load so its late callbacks are
    /// dropped.
    /// </summary>
    private CancellationTokenSource? _Cancel;

    /// <summary>
    /// Null when no workshop is chosen or its PosId is not among the loaded stores; the list is
    /// searched on every access.
    /// </summary>
    private UserStore? Factory => _Stores.FirstOrDefault(store => store.PosId == _FactoryPosId);

    /// <summary>Bornes à lire : un jour précis par caisse, ou une période jour par jour.</summary>
    private (DateTime FromInclusive, DateTime ToExclusive) Range => _View == FactoryView.BySite ? (_Day, _Day.AddDays(1)) : (_Begin, _End.AddDays(1));
    /// <summary>
    /// Day columns of the by-day view, computed by FactoryOrders.Days from the inclusive period.
    /// </summary>
    private IReadOnlyList<DateTime> Days => FactoryOrders.Days(_Begin, _End);
    /// <summary>
    /// Column captions in view order: site names from the published reads, or each day formatted
    /// with the current culture; they feed the data-label of each cell and the colspan of category
    /// rows.
    /// </summary>
    private IReadOnlyList<string> Labels => _View == FactoryView.BySite ? _Sites.Select(site => site.Name).ToList() : [.. Days.Select(day => day.ToString("ddd dd MMM", System.Globalization.CultureInfo.CurrentCulture))];
    /// <summary>
    /// Rows grouped for display after applying the category and sub-category filters; recomputed on
    /// each access, so the table, footer, buttons and exports always agree with the current
    /// filters.
    /// </summary>
    private IReadOnlyList<FactoryOrderGroup> Groups => FactoryOrders.Display(_Rows, _Categories, _SubCategories);
    /// <summary>
    /// Counts the documents of every published site that fall inside Range, shown in the page
    /// subtitle.
    /// </summary>
    private int OrderCount => _Sites.Sum(site => FactoryOrders.DocumentsOf(site, Range.FromInclusive, Range.ToExclusive).Count());
    /// <summary>
    /// Sites count as answered once they are Done, Offline or Failed; the last two are also the
    /// unread sites listed in the footer.
    /// </summary>
    private int Answered => _Sites.Count(site => site.State is FactorySiteState.Done or FactorySiteState.Offline or FactorySiteState.Failed);
    private IReadOnlyList<string> Unread => [.. _Sites.Where(site => site.State is FactorySiteState.Offline or FactorySiteState.Failed).Select(site => site.Name)];

    /// <summary>
    /// Footer line: the number of displayed product lines, plus the names of unread sites when any
    /// exist.
    /// </summary>
    private string FooterText
    {
        get
        {
            // For example three rows over two groups uses key "FactoryLines" with 3; with unread
            // sites "A" and "B" the text gets " · " and the FactoryUnread message formatted with
            // "A, B".
            var text = Plural(Groups.Sum(group => group.Rows.Count), "FactoryLine");
            return Unread.Count == 0 ? text : $"{text} · {L["FactoryUnread", string.Join(", ", Unread)]}";
        }
    }

    /// <summary>
    /// Picks the plural key only when count exceeds one, so 0 and 1 both use the singular key; for
    /// example (2, "FactorySite") looks up "FactorySites" formatted with 2.
    /// </summary>
    private string Plural(int count, string key) => L[count > 1 ? key + "s" : key, count];
    /// <summary>
    /// Header tooltip and status text for a site: a localized message for Offline or Failed reads,
    /// otherwise the site name.
    /// </summary>
    private string SiteHint(FactorySiteRead site) => site.State switch
    {
        FactorySiteState.Offline => L["Offline"],
        FactorySiteState.Failed => L["StockSiteSilent"],
        _ => site.Name
    };

    /// <summary>
    /// Runs once per component instance; query parameters are read only here, so later address
    /// changes on the same instance are not applied.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // These services are optional; when the host or store API is missing the method stops
        // before the role check, _Allowed stays null and Page shows only the NoHost alert.
        _Host = Services.GetService(typeof(IBackOfficeStores)) as IBackOfficeStores;
        _StoreApi = Services.GetService(typeof(IBackOfficeStoreApi)) as IBackOfficeStoreApi;
        _Preferences = Services.GetService(typeof(IBackOfficeReportPreferences)) as IBackOfficeReportPreferences;
        // Preferences may be null; every use of _Preferences below checks it and falls back to an
        // empty selection or no workshop.
        if (_Host is null || _StoreApi is null) return;

        // In workshop mode the workshop comes from the address; a begin/end pair selects the
        // by-day view with the period normalized by FactoryOrders.Period, otherwise a day
        // parameter sets the by-site day.
        if (FromWorkshop)
        {
            _FactoryPosId = FactoryQuery;
            if (BeginQuery is { } begin && EndQuery is { } finish)
            {
                _View = FactoryView.ByDay;
                (_Begin, _End, _Clamped) = FactoryOrders.Period(begin, finish);
            }
            else if (DayQuery is { } day) _Day = day.Date;
        }

        // A missing role service counts as not allowed, so the manager-only warning is shown
        // instead of the board.
        var role = Services.GetService(typeof(IBackOfficeRole)) as IBackOfficeRole;
        _Allowed = role is not null && await role.ReachesAsync("Manager");
        if (_Allowed == true) await LoadAsync();
    }

    /// <summary>
    /// Toggles expansion: Remove returns false when the key was absent, which triggers the Add;
    /// rows without configurations are ignored.
    /// </summary>
    private void Toggle(FactoryOrderRow row)
    {
        if (row.HasConfigurations && !_Expanded.Remove(row.Key)) _Expanded.Add(row.Key);
    }

    /// <summary>
    /// Copies the chosen categories and clears the sub-category choice, because the sub-category
    /// options are computed from the selected categories and old choices may no longer exist.
    /// </summary>
    private void SelectCategories(IEnumerable<string> categories)
    {
        _Categories = [.. categories];
        _SubCategories = [];
    }

    /// <summary>
    /// Changing the view changes Range and the column layout, so the data is read again.
    /// </summary>
    private Task SelectViewAsync(FactoryView view)
    {
        _View = view;
        return LoadAsync();
    }

    /// <summary>
    /// Closes the date dialog before reloading; used by the previous/next arrows and the dialog
    /// submit.
    /// </summary>
    private Task SelectDayAsync(DateTime day)
    {
        _ChoosingDate = false;
        _Day = day.Date;
        return LoadAsync();
    }

    /// <summary>
    /// The user's period passes through FactoryOrders.Period, which also sets _Clamped for the
    /// status message.
    /// </summary>
    private Task SelectPeriodAsync((DateTime Begin, DateTime End) range)
    {
        (_Begin, _End, _Clamped) = FactoryOrders.Period(range.Begin, range.End);
        return LoadAsync();
    }

    /// <summary>
    /// The chosen workshop is saved as a preference before reloading so it is restored on a later
    /// visit outside workshop mode.
    /// </summary>
    private async Task SelectFactoryAsync(string posId)
    {
        _FactoryPosId = posId;
        if (_Preferences is not null) await _Preferences.SetFactoryAsync(posId);
        await LoadAsync();
    }

    /// <summary>
    /// A null result means the dialog was dismissed, leaving selection and data untouched;
    /// otherwise the new selection is saved and reloaded.
    /// </summary>
    private async Task ChooseSitesAsync()
    {
        var chosen = await FactorySitesDialog.AskAsync(DialogService, L["FactoryChooseSites"], _Stores, _Selected);
        if (chosen is null) return;
        _Selected = chosen;
        if (_Preferences is not null) await _Preferences.SetSelectionAsync(_Selected);
        await LoadAsync();
    }

    /// <summary>
    /// Every call starts a new load and cancels the previous one; the local cancel is captured by
    /// the reader callback so only the newest load can publish results.
    /// </summary>
    private async Task LoadAsync()
    {
        _Cancel?.Cancel();
        _Cancel?.Dispose();
        var cancel = _Cancel = new CancellationTokenSource();
        // The flag is set and the frame re-rendered before any await, so the progress bar and
        // disabled buttons appear immediately.
        _Loading = true;
        _Error = null;
        StateHasChanged();
        try
        {
            // Stores are fetched only on the first successful load; errors set _Error and skip the
            // read, and the Retry button calls LoadAsync to try again.
            if (_Stores.Count == 0)
            {
                var hosted = await BoundedLoad.RunAsync(() => _Host!.GetStoresAsync());
                // A timeout and a failed or unsuccessful host answer produce different messages; a
                // null Data list counts as an empty store list.
                if (hosted.TimedOut) _Error = L["LoadTimeout"];
                else if (hosted.Error is not null || hosted.Value is not { IsSuccess: true }) _Error = L["StockLoadFailed"];
                else
                {
                    _Stores = [.. hosted.Value.Data ?? []];
                    // Site selection source: in workshop mode the query sites or none, otherwise
                    // the saved preference or none; it is then pruned against the loaded stores.
                    _Selected = ReportSelection.Prune(_Stores, FromWorkshop ? SitesQuery ?? [] : _Preferences is null ? [] : await _Preferences.GetSelectionAsync());
                    // The ??= keeps a workshop already chosen in this session and reads the
                    // preference only when none is set.
                    if (!FromWorkshop) _FactoryPosId ??= _Preferences is null ? null : await _Preferences.GetFactoryAsync();
                }
            }

            // Results are cleared before reading so the old table never mixes with a new range,
            // view or site set.
            _Sites = [];
            _Rows = [];
            if (_Error is null && Factory is { } factory)
            {
                // Targets are sorted by display name then name with the current culture; this
                // order fixes each site's slot in current and thus the column order.
                var targets = ReportSelection.Effective(_Stores, _Selected)
                    .OrderBy(store => store.Info?.DisplayName, StringComparer.CurrentCulture).ThenBy(store => store.Info?.Name, StringComparer.CurrentCulture).ToList();
                // View and range are copied into locals so results are built for the settings this
                // load started with, even if the user changes them while reads are in flight.
                var view = _View;
                var (begin, endExcluded) = Range;
                // One slot per target, filled as each site answers; a slot stays null until that
                // site reports.
                var current = new FactorySiteRead?[targets.Count];
                // Captions that tell stores apart, looked up by PosId through nameOf; the same
                // helper with null is used for the workshop selector.
                var names = StoreNames.Distinctive(_Stores, FactorySiteRead.CaisseName);

                // Three is passed to the reader together with the targets; nameOf supplies the
                // distinctive caption for each store by PosId.
                await new MultiSiteFactoryOrderReader(_StoreApi!, 3, nameOf: store => names[store.PosId]).RunAsync(targets, begin, endExcluded, factory.Info?.Name, read =>
                {
                    // Callbacks of a superseded or disposed load are dropped so they cannot
                    // overwrite newer results.
                    if (cancel.IsCancellationRequested) return;
                    // The lock guards the slot writes and the all-answered check against callbacks
                    // arriving concurrently.
                    lock (current)
                    {
                        // Each read is placed at its target's index by PosId, so answers can
                        // arrive in any order and still end up in target order.
                        current[targets.FindIndex(store => store.PosId == read.PosId)] = read;
                        // Affiché seulement quand toutes les caisses ont répondu.
                        if (current.All(item => item is not null)) Show(view, current.ToArray()!, begin, endExcluded);
                    }
                    // Re-rendering is marshalled through InvokeAsync because the callback may run
                    // outside the renderer's context.
                    InvokeAsync(StateHasChanged);
                }, cancel.Token);
            }
        }
        catch (OperationCanceledException) { return; }
        finally { if (_Cancel == cancel) _Loading = false; }
    }

    /// <summary>
    /// Publishes a complete read: _Sites becomes the per-target reads and _Rows is built either per
    /// site for the half-open range or per day, where ByDay receives the inclusive last day
    /// (endExcluded minus one day).
    /// </summary>
    private void Show(FactoryView view, IReadOnlyList<FactorySiteRead> sites, DateTime begin, DateTime endExcluded)
    {
        _Sites = sites;
        _Rows = view == FactoryView.BySite ? FactoryOrders.BySite(sites, begin, endExcluded) : FactoryOrders.ByDay(sites, begin, endExcluded.AddDays(-1));
    }

    /// <summary>
    /// Asks whether configuration lines should be included; cancel returns null and the caller
    /// stops, yes means with configurations and no means without.
    /// </summary>
    private async Task<FactoryOrderSheet?> SheetAsync()
    {
        var choice = await DialogService.ShowMessageBoxAsync(L["FactoryModel"], L["FactoryModelQuestion"], yesText: L["FactoryWithConfigurations"], noText: L["FactoryWithoutConfigurations"], cancelText: L["Cancel"]);
        if (choice is not { } withConfigurations) return null;
        // Sheet columns mirror the table: each site with a second line of postal code and city, or
        // each day with a long and a short date format.
        var columns = _View == FactoryView.BySite
            ? _Sites.Select(site => { var name = site.Name; return new FactoryOrderColumn(name, $"{site.Name}\n{site.Store.Info?.PostalCode} {site.Store.Info?.City}"); }).ToList()
            : Days.Select(day => new FactoryOrderColumn(day.ToString("ddd dd MMM yyyy", System.Globalization.CultureInfo.CurrentCulture), day.ToString("ddd dd/MM", System.Globalization.CultureInfo.CurrentCulture))).ToList();
        // The sheet gets the inclusive last day, so a single-day range has the same begin and end.
        var (begin, endExcluded) = Range;
        return new FactoryOrderSheet(begin, endExcluded.AddDays(-1), columns, Groups, Unread, withConfigurations, DateTime.Now);
    }

    /// <summary>
    /// Builds the sheet and delivers it as an xlsx file; localized captions are passed in as a key
    /// lookup.
    /// </summary>
    private async Task ExportAsync()
    {
        var sheet = await SheetAsync();
        if (sheet is null) return;
        await FileDelivery.DeliverAsync(FactoryOrdersExport.FileName(sheet, "xlsx"), FactoryOrdersExport.Xlsx(sheet, key => L[key]),
            "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
    }

    /// <summary>
    /// The PDF generator is optional; without it a warning toast is shown and no dialog opens.
    /// </summary>
    private async Task PrintAsync()
    {
        if (Services.GetService(typeof(IPdfGenerator)) is not IPdfGenerator generator)
        {
            Snackbar.Add(L["FactoryExportUnavailable"], Severity.Warning);
            return;
        }
        var sheet = await SheetAsync();
        if (sheet is null) return;
        // Errors during PDF generation or delivery are shown as an error toast with the exception
        // message instead of propagating.
        try
        {
            // The generated stream is copied into memory because delivery takes a byte array.
            using var pdf = generator.GeneratePdf(FactoryOrdersExport.Pdf(sheet, key => L[key]));
            using var buffer = new MemoryStream();
            await pdf.CopyToAsync(buffer);
            await FileDelivery.DeliverAsync(FactoryOrdersExport.FileName(sheet, "pdf"), buffer.ToArray(), "application/pdf");
        }
        catch (Exception ex) { Snackbar.Add($"{L["FactoryExportUnavailable"]} {ex.Message}", Severity.Error); }
    }

    /// <summary>
    /// Cancelling on dispose makes pending reader callbacks return early instead of touching a
    /// disposed component.
    /// </summary>
    public void Dispose()
    {
        _Cancel?.Cancel();
        _Cancel?.Dispose();
    }

    /// <summary>
    /// Sequence numbers are fixed literals as the renderer's diffing expects; loops reuse the same
    /// numbers per iteration.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", new RenderFragment(title => title.AddContent(0, L["FactoryTitle"].Value)));
        builder.CloseComponent();
        builder.OpenComponent<AppContent>(2);
        builder.AddAttribute(3, "ChildContent", new RenderFragment(Page));
        builder.CloseComponent();
        builder.OpenComponent<ListStyles>(4);
        builder.CloseComponent();
        builder.OpenComponent<StackedTableStyles>(5);
        builder.CloseComponent();
        // Page-scoped CSS: on wide screens the product column is sticky and padding is tighter;
        // below 960px the sticky column is turned off and empty or N/A cells are hidden in the
        // stacked layout.
        builder.AddMarkupContent(6, """
            <style>
                .fo-counts { white-space: nowrap; }
                .fo-factory { flex: none; padding: 4px 8px 0; }
                .fo-filters { display: grid; grid-template-columns: repeat(2, minmax(0, 1fr)); grid-column-gap: 8px; flex: none; padding: 0 8px; }
                .fo-body { padding: 0; overflow-x: auto; }
                .fo-table td, .fo-table th { font-variant-numeric: tabular-nums; }
                .fo-table td:not(:first-child), .fo-table th.fo-site { text-align: center; white-space: nowrap; }
                .fo-table tr:not(.fo-configuration) td:last-child { font-weight: 700; }
                .fo-table td:first-child, .fo-table th:first-child { position: sticky; left: 0; background: var(--mud-palette-surface, #ffffff); }
                @media (min-width: 960px) {
                    .fo-table td:first-child { white-space: nowrap; }
                    .fo-table.mud-simple-table table * tr > td, .fo-table.mud-simple-table table * tr > th { padding: 4px 8px; }
                }
                .fo-address { font-size: 10px; white-space: nowrap; }
                .fo-star { margin-left: 4px; font-weight: 700; }
                .fo-category td { font-weight: 700; text-transform: uppercase; background: var(--mud-palette-background-gray, #f4f5f7); }
                .fo-configuration td:not(.fo-empty) { color: var(--mud-palette-text-secondary); }
                @media (max-width: 959px) {
                    .fo-table td:first-child, .fo-table th:first-child { position: static; }
                    .fo-table td.fo-empty { display: none !important; }
                }
            </style>
            """);
    }

    /// <summary>
    /// Renders the header, then stops at the first blocking state (no host, not allowed, no
    /// workshop); otherwise shows view controls, filters, an optional error with retry, the table
    /// and the footer.
    /// </summary>
    private void Page(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageHeader>(0);
        builder.AddComponentParameter(1, "Title", L["FactoryTitle"].Value);
        builder.AddAttribute(2, "SubTitle", new RenderFragment(subTitle =>
        {
            subTitle.OpenComponent<MudText>(0);
            subTitle.AddComponentParameter(1, "Typo", Typo.button);
            subTitle.AddComponentParameter(2, "Class", "fo-counts");
            subTitle.AddAttribute(3, "ChildContent", new RenderFragment(counts =>
            {
                // Subtitle counts use the published sites and documents, so both read zero while a
                // load is in progress.
                counts.AddContent(0, Plural(_Sites.Count, "FactorySite"));
                counts.AddMarkupContent(1, " · ");
                counts.AddContent(2, Plural(OrderCount, "FactoryOrderShort"));
            }));
            subTitle.CloseComponent();
        }));
        builder.AddAttribute(3, "LeftSection", new RenderFragment(left =>
        {
            left.OpenComponent<HeaderButton>(0);
            left.AddComponentParameter(1, "Icon", Icons.Material.Filled.ArrowBack);
            left.AddComponentParameter(2, "Label", L["Back"].Value);
            left.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
            left.CloseComponent();
        }));
        builder.AddAttribute(4, "RightSection", new RenderFragment(Actions));
        builder.CloseComponent();

        // Checked after the header so the back button stays available when host services are
        // missing.
        if (_Host is null || _StoreApi is null)
        {
            builder.OpenComponent<MudAlert>(5);
            builder.AddComponentParameter(6, "Severity", Severity.Info);
            builder.AddComponentParameter(7, "Class", "ma-4");
            builder.AddAttribute(8, "ChildContent", new RenderFragment(alert => alert.AddContent(0, L["NoHost"].Value)));
            builder.CloseComponent();
            return;
        }

        // Only false blocks; while the role check is pending (null) the rest of the page renders.
        if (_Allowed == false)
        {
            builder.OpenComponent<MudAlert>(9);
            builder.AddComponentParameter(10, "Severity", Severity.Warning);
            builder.AddComponentParameter(11, "Class", "ma-4");
            builder.AddAttribute(12, "ChildContent", new RenderFragment(alert => alert.AddContent(0, L["StockManagerOnly"].Value)));
            builder.CloseComponent();
            return;
        }

        // Indeterminate until _Sites is published, then the value is the share of answered sites;
        // for example 3 answered of 4 gives 75.
        if (_Loading)
        {
            builder.OpenComponent<MudProgressLinear>(13);
            builder.AddComponentParameter(14, "Color", Color.Primary);
            builder.AddComponentParameter(15, "Indeterminate", _Sites.Count == 0);
            builder.AddComponentParameter(16, "Value", _Sites.Count == 0 ? 0d : 100d * Answered / _Sites.Count);
            builder.CloseComponent();
        }

        // Workshop picker, hidden in workshop mode where the workshop is locked by the address.
        if (!FromWorkshop)
        {
            var names = StoreNames.Distinctive(_Stores, null);
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "fo-factory");
            builder.OpenComponent<MudSelect<string>>(19);
            builder.AddComponentParameter(20, "Value", _FactoryPosId);
            builder.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<string>(this, SelectFactoryAsync));
            builder.AddComponentParameter(22, "Label", L["FactoryWorkshop"].Value);
            builder.AddComponentParameter(23, "Variant", Variant.Outlined);
            builder.AddComponentParameter(24, "Margin", Margin.Dense);
            builder.AddAttribute(25, "ChildContent", new RenderFragment(items =>
            {
                foreach (var store in _Stores.OrderBy(store => store.Info?.DisplayName, StringComparer.CurrentCulture))
                {
                    items.OpenComponent<MudSelectItem<string>>(0);
                    items.AddComponentParameter(1, "Value", store.PosId);
                    items.AddAttribute(2, "ChildContent", new RenderFragment(item => item.AddContent(0, names[store.PosId])));
                    items.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        // Without a resolvable workshop there is nothing to read, so the page asks for one and
        // renders nothing further.
        if (Factory is null)
        {
            builder.OpenComponent<MudAlert>(26);
            builder.AddComponentParameter(27, "Severity", Severity.Info);
            builder.AddComponentParameter(28, "Dense", true);
            builder.AddComponentParameter(29, "Class", "ma-2");
            builder.AddAttribute(30, "ChildContent", new RenderFragment(alert => alert.AddContent(0, L["FactoryChooseWorkshop"].Value)));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudToggleGroup<FactoryView>>(31);
        builder.AddComponentParameter(32, "Value", _View);
        builder.AddComponentParameter(33, "ValueChanged", EventCallback.Factory.Create<FactoryView>(this, SelectViewAsync));
        builder.AddComponentParameter(34, "Size", Size.Small);
        builder.AddComponentParameter(35, "Outlined", true);
        builder.AddComponentParameter(36, "Class", "ma-2 align-self-center");
        builder.AddAttribute(37, "ChildContent", new RenderFragment(toggles =>
        {
            toggles.OpenComponent<MudToggleItem<FactoryView>>(0);
            toggles.AddComponentParameter(1, "Value", FactoryView.BySite);
            toggles.AddComponentParameter(2, "Text", L["FactoryBySite"].Value);
            toggles.CloseComponent();
            toggles.OpenComponent<MudToggleItem<FactoryView>>(3);
            toggles.AddComponentParameter(4, "Value", FactoryView.ByDay);
            toggles.AddComponentParameter(5, "Text", L["FactoryByDay"].Value);
            toggles.CloseComponent();
        }));
        builder.CloseComponent();

        // The by-site view picks a single day with arrows or a date dialog; the by-day view uses a
        // custom period selector instead.
        if (_View == FactoryView.BySite)
        {
            builder.OpenComponent<MudStack>(38);
            builder.AddComponentParameter(39, "Row", true);
            builder.AddComponentParameter(40, "AlignItems", AlignItems.Center);
            builder.AddComponentParameter(41, "Justify", Justify.Center);
            builder.AddComponentParameter(42, "Spacing", 1);
            builder.AddComponentParameter(43, "Class", "px-2");
            builder.AddAttribute(44, "ChildContent", new RenderFragment(stack =>
            {
                stack.OpenComponent<MudIconButton>(0);
                stack.AddComponentParameter(1, "Icon", Icons.Material.Filled.ChevronLeft);
                stack.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectDayAsync(_Day.AddDays(-1))));
                stack.AddComponentParameter(3, "aria-label", L["FactoryPreviousDay"].Value);
                stack.CloseComponent();
                stack.OpenComponent<MudButton>(4);
                stack.AddComponentParameter(5, "Variant", Variant.Text);
                // The button only opens the dialog; the day changes through OnSubmit, and OnClose
                // just hides the dialog.
                stack.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _ChoosingDate = true; }));
                stack.AddAttribute(7, "ChildContent", new RenderFragment(label => label.AddContent(0, _Day.ToString("dddd d MMMM yyyy", System.Globalization.CultureInfo.CurrentCulture))));
                stack.CloseComponent();
                stack.OpenComponent<MudIconButton>(8);
                stack.AddComponentParameter(9, "Icon", Icons.Material.Filled.ChevronRight);
                stack.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectDayAsync(_Day.AddDays(1))));
                stack.AddComponentParameter(11, "aria-label", L["FactoryNextDay"].Value);
                stack.CloseComponent();
            }));
            builder.CloseComponent();
            builder.OpenComponent<TouchDateTimeDialog>(45);
            builder.AddComponentParameter(46, "Visible", _ChoosingDate);
            builder.AddComponentParameter(47, "Title", L["FactoryChooseDate"].Value);
            builder.AddComponentParameter(48, "Value", _Day);
            builder.AddComponentParameter(49, "OnSubmit", EventCallback.Factory.Create<DateTime>(this, day => SelectDayAsync(day.Date)));
            builder.AddComponentParameter(50, "OnClose", EventCallback.Factory.Create(this, () => { _ChoosingDate = false; }));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<PeriodSelector>(51);
            builder.AddComponentParameter(52, "CurrentMode", PeriodSelector.PeriodMode.Custom);
            builder.AddComponentParameter(53, "CustomStart", (DateTime?)_Begin);
            builder.AddComponentParameter(54, "CustomEnd", (DateTime?)_End);
            builder.AddComponentParameter(55, "OnPeriodChanged", EventCallback.Factory.Create<(DateTime, DateTime)>(this, SelectPeriodAsync));
            builder.CloseComponent();
            // Shown when FactoryOrders.Period reported clamping; the message is formatted with 14.
            if (_Clamped)
            {
                builder.OpenComponent<MudText>(56);
                builder.AddComponentParameter(57, "Typo", Typo.button);
                builder.AddComponentParameter(58, "Class", "px-2 mud-text-secondary");
                builder.AddComponentParameter(59, "role", "status");
                builder.AddAttribute(60, "ChildContent", new RenderFragment(text => text.AddContent(0, L["FactoryClamped", 14].Value)));
                builder.CloseComponent();
            }
        }

        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "fo-filters");
        // Category options come from the loaded rows; changing the selection only filters locally
        // and does not reload.
        builder.OpenComponent<MudSelect<string>>(63);
        builder.AddComponentParameter(64, "MultiSelection", true);
        builder.AddComponentParameter(65, "SelectedValues", _Categories);
        builder.AddComponentParameter(66, "SelectedValuesChanged", EventCallback.Factory.Create<IReadOnlyCollection<string>>(this, categories => SelectCategories(categories)));
        builder.AddComponentParameter(67, "Label", L["FactoryCategory"].Value);
        builder.AddComponentParameter(68, "Variant", Variant.Outlined);
        builder.AddComponentParameter(69, "Margin", Margin.Dense);
        builder.AddComponentParameter(70, "Clearable", true);
        builder.AddAttribute(71, "ChildContent", new RenderFragment(items =>
        {
            foreach (var name in FactoryOrders.Categories(_Rows))
            {
                items.OpenComponent<MudSelectItem<string>>(0);
                items.AddComponentParameter(1, "Value", name);
                items.AddAttribute(2, "ChildContent", new RenderFragment(item => item.AddContent(0, name)));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();
        // Sub-category options depend on both the rows and the selected categories; the selection
        // is kept in _SubCategories and applied through Groups.
        builder.OpenComponent<MudSelect<string>>(72);
        builder.AddComponentParameter(73, "MultiSelection", true);
        builder.AddComponentParameter(74, "Label", L["FactorySubCategory"].Value);
        builder.AddComponentParameter(75, "Variant", Variant.Outlined);
        builder.AddComponentParameter(76, "Margin", Margin.Dense);
        builder.AddComponentParameter(77, "Clearable", true);
        builder.AddComponentParameter(78, "SelectedValues", _SubCategories);
        builder.AddComponentParameter(79, "SelectedValuesChanged", EventCallback.Factory.Create<IReadOnlyCollection<string>>(this, value => { _SubCategories = value; }));
        builder.AddAttribute(80, "ChildContent", new RenderFragment(items =>
        {
            foreach (var name in FactoryOrders.SubCategories(_Rows, _Categories))
            {
                items.OpenComponent<MudSelectItem<string>>(0);
                items.AddComponentParameter(1, "Value", name);
                items.AddAttribute(2, "ChildContent", new RenderFragment(item => item.AddContent(0, name)));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();

        // Error block with a retry that runs LoadAsync again, which refetches stores when they
        // were never loaded.
        if (_Error is not null)
        {
            builder.OpenComponent<MudStack>(81);
            builder.AddComponentParameter(82, "AlignItems", AlignItems.Center);
            builder.AddComponentParameter(83, "Spacing", 1);
            builder.AddComponentParameter(84, "Class", "py-2");
            builder.AddAttribute(85, "ChildContent", new RenderFragment(stack =>
            {
                stack.OpenComponent<MudAlert>(0);
                stack.AddComponentParameter(1, "Severity", Severity.Warning);
                stack.AddComponentParameter(2, "Dense", true);
                stack.AddAttribute(3, "ChildContent", new RenderFragment(alert => alert.AddContent(0, _Error)));
                stack.CloseComponent();
                stack.OpenComponent<MudButton>(4);
                stack.AddComponentParameter(5, "Variant", Variant.Filled);
                stack.AddComponentParameter(6, "Color", Color.Primary);
                stack.AddComponentParameter(7, "StartIcon", Icons.Material.Filled.Refresh);
                stack.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadAsync()));
                stack.AddAttribute(9, "ChildContent", new RenderFragment(label => label.AddContent(0, L["Retry"].Value)));
                stack.CloseComponent();
            }));
            builder.CloseComponent();
        }

        builder.OpenElement(86, "div");
        builder.AddAttribute(87, "class", "bo-list fo-body");
        // With no displayed group a reading message is shown while loading, otherwise an
        // empty-list placeholder.
        if (Groups.Count == 0)
        {
            if (_Loading)
            {
                builder.OpenComponent<MudText>(88);
                builder.AddComponentParameter(89, "Typo", Typo.body2);
                builder.AddComponentParameter(90, "Class", "mud-text-secondary pa-2");
                builder.AddAttribute(91, "ChildContent", new RenderFragment(text => text.AddContent(0, L["StockReading", Answered, _Sites.Count].Value)));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<ListEmpty>(92);
                builder.AddComponentParameter(93, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M20,2H4C3,2,2,2.9,2,4v3.01C2,7.73,2.43,8.35,3,8.7V20c0,1.1,1.1,2,2,2h14c0.9,0,2-0.9,2-2V8.7c0.57-0.35,1-0.97,1-1.69V4 C22,2.9,21,2,20,2z M19,20H5V9h14V20z M20,7H4V4h16V7z\"/><rect height=\"2\" width=\"6\" x=\"9\" y=\"12\"/></g></g>");
                builder.AddComponentParameter(94, "Text", L["FactoryEmpty"].Value);
                builder.CloseComponent();
            }
        }
        else
        {
            builder.OpenComponent<MudSimpleTable>(95);
            builder.AddComponentParameter(96, "Dense", true);
            builder.AddComponentParameter(97, "Hover", true);
            builder.AddComponentParameter(98, "Elevation", 0);
            builder.AddComponentParameter(99, "Class", "fo-table bo-stack-md");
            builder.AddAttribute(100, "ChildContent", new RenderFragment(Table));
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.OpenElement(101, "div");
        builder.AddAttribute(102, "class", "bo-footer");
        builder.AddContent(103, FooterText);
        builder.CloseElement();
    }

    /// <summary>
    /// Header actions: the site picker outside workshop mode, export, print and refresh, each
    /// disabled while its data or permission is not ready.
    /// </summary>
    private void Actions(RenderTreeBuilder builder)
    {
        if (!FromWorkshop)
        {
            builder.OpenComponent<HeaderButton>(0);
            builder.AddComponentParameter(1, "Icon", Icons.Material.Filled.Store);
            builder.AddComponentParameter(2, "Label", L["FactorySitesButton"].Value);
            builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, ChooseSitesAsync));
            // Disabled until the role check passes and stores are loaded, since the dialog lists
            // _Stores.
            builder.AddComponentParameter(4, "Disabled", _Allowed != true || _Stores.Count == 0);
            builder.CloseComponent();
        }
        builder.OpenComponent<HeaderButton>(5);
        builder.AddComponentParameter(6, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 9h-4V3H9v6H5l7 7 7-7zM5 18v2h14v-2H5z\"/>");
        builder.AddComponentParameter(7, "Label", L["FactoryExport"].Value);
        builder.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create(this, ExportAsync));
        builder.AddComponentParameter(9, "Disabled", _Loading || Groups.Count == 0);
        builder.CloseComponent();
        builder.OpenComponent<HeaderButton>(10);
        builder.AddComponentParameter(11, "Icon", Icons.Material.Filled.Print);
        builder.AddComponentParameter(12, "Label", L["FactoryPrint"].Value);
        builder.AddComponentParameter(13, "OnClick", EventCallback.Factory.Create(this, PrintAsync));
        builder.AddComponentParameter(14, "Disabled", _Loading || Groups.Count == 0);
        builder.CloseComponent();
        builder.OpenComponent<HeaderButton>(15);
        builder.AddComponentParameter(16, "Icon", Icons.Material.Filled.Refresh);
        builder.AddComponentParameter(17, "Label", L["Refresh"].Value);
        builder.AddComponentParameter(18, "OnClick", EventCallback.Factory.Create(this, LoadAsync));
        builder.AddComponentParameter(19, "Disabled", _Loading || _Allowed != true);
        builder.CloseComponent();
    }

    /// <summary>
    /// Header has the product column, one column per label source (sites or days) and a total; body
    /// has a category row per group, product rows and, when expanded, their configuration rows.
    /// </summary>
    private void Table(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "thead");
        builder.OpenElement(1, "tr");
        builder.OpenElement(2, "th");
        builder.AddContent(3, L["FactoryProduct"].Value);
        builder.CloseElement();
        if (_View == FactoryView.BySite)
        {
            foreach (var site in _Sites)
            {
                builder.OpenElement(4, "th");
                // Sites that did not finish reading are shown greyed with the SiteHint text
                // instead of an order count.
                builder.AddAttribute(5, "class", site.State == FactorySiteState.Done ? "fo-site" : "fo-site mud-text-disabled");
                builder.AddAttribute(6, "title", SiteHint(site));
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "font-weight-bold");
                builder.AddContent(9, site.Name);
                builder.CloseElement();
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "fo-address");
                builder.AddContent(12, site.Store.Info?.AddressLine1);
                builder.CloseElement();
                builder.OpenElement(13, "div");
                // Per-site count uses the by-site day range, which matches Range because this
                // branch only renders in the by-site view.
                builder.AddContent(14, site.State == FactorySiteState.Done ? Plural(FactoryOrders.DocumentsOf(site, _Day, _Day.AddDays(1)).Count(), "FactoryOrderShort") : SiteHint(site));
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        else
        {
            foreach (var day in Days)
            {
                builder.OpenElement(15, "th");
                builder.AddAttribute(16, "class", "fo-site");
                builder.AddContent(17, day.ToString("ddd", System.Globalization.CultureInfo.CurrentCulture));
                builder.AddMarkupContent(18, "<br>");
                builder.AddContent(19, day.ToString("dd/MM", System.Globalization.CultureInfo.CurrentCulture));
                builder.CloseElement();
            }
        }
        builder.OpenElement(20, "th");
        builder.AddAttribute(21, "class", "fo-site");
        builder.AddContent(22, L["FactoryTotal"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(23, "tbody");
        foreach (var group in Groups)
        {
            builder.OpenElement(24, "tr");
            builder.AddAttribute(25, "class", "fo-category");
            builder.OpenElement(26, "td");
            // Colspan spans the product column, one column per label and the total column, so two
            // more than Labels.Count.
            builder.AddAttribute(27, "colspan", Labels.Count + 2);
            builder.AddContent(28, group.Name);
            builder.CloseElement();
            builder.CloseElement();
            foreach (var row in group.Rows)
            {
                builder.OpenElement(29, "tr");
                builder.AddAttribute(30, "class", row.HasConfigurations ? "cursor-pointer" : null);
                // Every row gets the click handler, but Toggle ignores rows without
                // configurations; only those rows get the pointer cursor and the star.
                builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Toggle(row)));
                builder.OpenElement(32, "td");
                builder.AddAttribute(33, "class", "font-weight-bold");
                builder.AddContent(34, row.FullProductName);
                if (row.HasConfigurations) builder.AddMarkupContent(35, "<span class=\"mud-error-text fo-star\">*</span>");
                builder.CloseElement();
                builder.AddContent(36, Cells(row));
                builder.CloseElement();
                if (row.HasConfigurations && _Expanded.Contains(row.Key))
                {
                    foreach (var configuration in row.Configurations)
                    {
                        builder.OpenElement(37, "tr");
                        builder.AddAttribute(38, "class", "fo-configuration");
                        builder.OpenElement(39, "td");
                        builder.AddAttribute(40, "class", "pl-6");
                        // A configuration without a name falls back to the product name so the row
                        // is never blank.
                        builder.AddContent(41, string.IsNullOrEmpty(configuration.ConfigurationName) ? row.ProductName : configuration.ConfigurationName);
                        builder.CloseElement();
                        builder.AddContent(42, Cells(configuration));
                        builder.CloseElement();
                    }
                }
            }
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Builds the quantity cells of a row or configuration line followed by its total; the index of
    /// each quantity is treated as the position of the matching site in _Sites or day in Labels.
    /// </summary>
    private RenderFragment Cells(FactoryOrderRow row) => builder =>
    {
        var labels = Labels;
        for (var index = 0; index < row.Quantities.Count; index++)
        {
            // Quantities beyond the label list get an empty data-label rather than failing the
            // lookup.
            var label = index < labels.Count ? labels[index] : string.Empty;
            // In the by-site view a column of a site that is not Done shows N/A even if a quantity
            // exists, so partial reads are not mistaken for zero.
            if (_View == FactoryView.BySite && index < _Sites.Count && _Sites[index].State != FactorySiteState.Done)
            {
                builder.OpenElement(0, "td");
                builder.AddAttribute(1, "data-label", label);
                builder.AddAttribute(2, "class", "mud-text-disabled fo-empty");
                builder.AddContent(3, "N/A");
                builder.CloseElement();
            }
            else if (row.Quantities[index] is { } quantity)
            {
                builder.OpenElement(4, "td");
                builder.AddAttribute(5, "data-label", label);
                builder.AddContent(6, FactoryOrders.Quantity(quantity));
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(7, "td");
                builder.AddAttribute(8, "data-label", label);
                builder.AddAttribute(9, "class", "mud-text-disabled fo-empty");
                builder.AddMarkupContent(10, "–");
                builder.CloseElement();
            }
        }
        // The total cell is always added, formatted the same way as the quantities.
        builder.OpenElement(11, "td");
        builder.AddAttribute(12, "data-label", L["FactoryTotal"].Value);
        builder.AddContent(13, FactoryOrders.Quantity(row.Total));
        builder.CloseElement();
    };

    /// <summary>
    /// Selects both the column layout and the date range: BySite reads one day across sites, ByDay
    /// reads the period with one column per day.
    /// </summary>
    private enum FactoryView
    {
        BySite,
        ByDay
    }
}
