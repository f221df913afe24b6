/*
 * Renders a Manager-only board of sales figures gathered from several stores, as one component.
 * The page start resolves optional services, checks the Manager role, decides between the
 * multisite view and the product statistics view from the URL path, starts a minute timer and
 * loads the store list. LoadAsync, the site chooser, the period and mode handlers, the panels and
 * the timer all funnel into RunAsync. RunAsync hands the selected sites, the period and the
 * section flags to the runner, which calls back with one SiteReport per site. Publish stores each
 * report by PosId, rebuilds the consolidated view and asks for a render. The captured
 * CancellationTokenSource compared with _Cancellation decides which run still owns the page, and
 * stale answers are dropped on that test.
 */
using System.Collections.Concurrent;
using System.Globalization;

using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stores;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Reports.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using MudBlazor;

using CoreControls = Brimera.Blazor.Core.Controls;
using CoreLayout = Brimera.Blazor.Core.Layout;
using CorePeriod = Brimera.Blazor.Core.Period;

namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>
/// Le tableau de bord des chiffres du multisite.
///
/// Réservé aux Managers. Chaque site répond de lui-même : les totaux et les règlements partent tout
/// de suite, les secteurs, les utilisateurs, le déclaré et la TVA arrivent quand on ouvre leur volet.
///
/// Un site qui ne répond pas est montré absent, jamais compté comme vide. Les réponses d'un relevé
/// remplacé par un autre sont ignorées.
/// </summary>
[Authorize]
[Route("/reports/multisite")]
[Route("/reports/products")]
public class ReportBoard : ComponentBase, IDisposable
{
    /// <summary>
    /// Upper bound on ranking rows drawn by BuildRanking. With 130 products, 100 rows are drawn and
    /// the note below the table reports the other 30.
    /// </summary>
    const int MaxProductLines = 100;

    /// <summary>
    /// Tick period of the PeriodicTimer in RefreshCurrentAsync. A tick only starts a run when the
    /// current view is shown and no run is active; otherwise it is skipped, not queued.
    /// </summary>
    static readonly TimeSpan CurrentRefresh = TimeSpan.FromSeconds(60);

    /// <summary>
    /// The icon constants hold inner SVG markup. They are passed as the Icon parameter of header
    /// buttons, menu items and MudBlazor buttons.
    /// </summary>
    const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    const string StoreIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 4H4v2h16V4zm1 10v-2l-1-5H4l-1 5v2h1v6h10v-6h4v6h2v-6h1zm-9 4H6v-4h6v4z\"/>";
    const string RefreshIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";
    const string CheckedIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 7c-2.76 0-5 2.24-5 5s2.24 5 5 5 5-2.24 5-5-2.24-5-5-5zm0-5C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8z\"/>";
    const string UncheckedIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm0 18c-4.42 0-8-3.58-8-8s3.58-8 8-8 8 3.58 8 8-3.58 8-8 8z\"/>";
    const string PdfIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 2H8c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V4c0-1.1-.9-2-2-2zm-8.5 7.5c0 .83-.67 1.5-1.5 1.5H9v2H7.5V7H10c.83 0 1.5.67 1.5 1.5v1zm5 2c0 .83-.67 1.5-1.5 1.5h-2.5V7H15c.83 0 1.5.67 1.5 1.5v3zm4-3H19v1h1.5V11H19v2h-1.5V7h3v1.5zM9 9.5h1v-1H9v1zM4 6H2v14c0 1.1.9 2 2 2h14v-2H4V6zm10 5.5h1v-3h-1v3z\"/>";
    const string DownloadIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M5,20h14v-2H5V20z M19,9h-4V3H9v6H5l7,7L19,9z\"/></g>";
    const string PreviousIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.41 7.41L14 6l-6 6 6 6 1.41-1.41L10.83 12z\"/>";
    const string NextIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 6L8.59 7.41 13.17 12l-4.58 4.59L10 18l6-6z\"/>";

    /// <summary>
    /// Raw style block appended at the end of the render tree. rb-busy reshapes the indeterminate
    /// progress bar into a small square pinned near the bottom right, and is applied only by
    /// Busy(true). rb-body is the scrolling area that takes the remaining flex height, capped at
    /// 1280 px. rb-total draws the top border of total rows.
    /// </summary>
    const string Styles = "<style>\r\n"
        + "    .rb-period { display: flex; align-items: center; justify-content: center; flex-shrink: 0; padding: 4px 8px; }\r\n"
        + "    .rb-label { min-width: 150px; text-align: center; font-weight: 700; }\r\n"
        + "    /* Les lectures de ce rapport durent : leur roue reste petite, en bas à droite, au lieu du centre de progress.css (remarque de Marc du 24/11/2026).\r\n"
        + "       À 210 px du bord droit : à gauche du bouton CLAVIER que la caisse pose sur sa WebView (cercle de 165 px, à 30 px du bord). */\r\n"
        + "    .rb-busy.mud-progress-linear.mud-progress-indeterminate.horizontal { top: auto; left: auto; right: 210px; bottom: 16px; width: 24px; height: 24px; margin: 0 !important; border-width: 3px; }\r\n"
        + "    .rb-body { flex: 1 1 0; min-height: 0; overflow-y: auto; width: 100%; max-width: 1280px; margin: 0 auto; }\r\n"
        + "    .rb-note { font-size: 12px; font-weight: 400; }\r\n"
        + "    .rb-total td { border-top: 2px solid var(--mud-palette-lines-default); }\r\n"
        + "    @media (max-width: 599px) {\r\n"
        + "        .rb-period { justify-content: center; }\r\n"
        + "    }\r\n"
        + "</style>";

    /// <summary>
    /// Resolved with GetService, so it is null when not registered. A null host or API makes
    /// BuildBody show the NoHost alert and leaves _Runner null.
    /// </summary>
    IBackOfficeStores? _Host;
    IBackOfficeStoreApi? _Api;
    IBackOfficeReportPreferences? _Preferences;
    /// <summary>
    /// Built only once host and API exist. While it is null, RunAsync and RetryAsync return at
    /// once.
    /// </summary>
    MultiSiteReportRunner? _Runner;
    /// <summary>
    /// Three states: null while the role check is pending or never ran (spinner), false for the
    /// ManagerOnly warning, and true for the board.
    /// </summary>
    bool? _Allowed;
    /// <summary>
    /// Set by each RunAsync and cleared only by the run that still owns _Cancellation. While set,
    /// Refresh is disabled, exports are hidden, section loads and timer ticks are skipped, and site
    /// retry buttons are disabled.
    /// </summary>
    bool _Running;
    /// <summary>
    /// Store-list load failure text. When set, the body shows this alert and a Retry button that
    /// calls LoadAsync, instead of any tables.
    /// </summary>
    string? _Error;
    /// <summary>
    /// Rebuilt by Consolidate after each published report and at the end of every run or retry. Set
    /// to null when a non-keep run starts, which hides the footer and the exports until the first
    /// rebuild.
    /// </summary>
    ConsolidatedReport? _Consolidated;
    /// <summary>
    /// Ownership token of the active run. Callbacks compare their captured source against this
    /// field, so answers from a replaced run never reach _Reports.
    /// </summary>
    CancellationTokenSource? _Cancellation;
    /// <summary>
    /// Kept so Dispose can stop the refresh loop. Disposing it makes WaitForNextTickAsync return
    /// false, which ends the loop.
    /// </summary>
    PeriodicTimer? _Timer;
    /// <summary>
    /// Local time at which the owning run last finished. It is shown in the current-view label and
    /// stays null until the first run completes.
    /// </summary>
    DateTime? _UpdatedAt;
    /// <summary>
    /// Ranking order toggle. False keeps the product order given by consolidation; true sorts by
    /// quantity.
    /// </summary>
    bool _ByQuantity;
    bool _Stats;
    /// <summary>
    /// Visibility flag of the day picker dialog in the day view.
    /// </summary>
    bool _ChoosingDay;

    /// <summary>
    /// Section flags requested from each site. Panels only ever add flags, so a section opened once
    /// is fetched again on every later run. Stats mode replaces this value with Totals and Products
    /// at start.
    /// </summary>
    ReportSections _Sections = ReportSections.Totals | ReportSections.Payments;
    /// <summary>
    /// Selected stores, in the order ReportSelection.Effective returns them. Tables, consolidation
    /// and exports all follow this list.
    /// </summary>
    List<UserStore> _Sites = new();
    /// <summary>
    /// Every store returned by the host, sorted by display name with a culture-aware,
    /// case-insensitive comparer. Stores whose Info is null sort first, since the comparer puts
    /// null keys before others.
    /// </summary>
    UserStore[] _All = Array.Empty<UserStore>();
    IReadOnlyDictionary<string, string> _Names = new Dictionary<string, string>();
    /// <summary>
    /// Keyed by PosId. Publish writes into it straight from runner callbacks, before any
    /// InvokeAsync, while rendering reads it through ReportOf.
    /// </summary>
    readonly ConcurrentDictionary<string, SiteReport> _Reports = new();
    /// <summary>
    /// Default period kind. _Month keeps the first day of a month and also supplies the year for
    /// the Year kind.
    /// </summary>
    ReportPeriodKind _Kind = ReportPeriodKind.Month;
    DateTime _Day = DateTime.Today;
    DateTime _Month = new(DateTime.Today.Year, DateTime.Today.Month, 1);
    /// <summary>
    /// The default custom range covers seven days, today included: today minus 6 through today.
    /// </summary>
    DateTime? _From = DateTime.Today.AddDays(-6);
    DateTime? _To = DateTime.Today;

    [Inject] ISnackbar Snackbar { get; set; } = default!;
    [Inject] NavigationOrchestratorService Navigation { get; set; } = default!;
    [Inject] NavigationManager NavigationManager { get; set; } = default!;
    [Inject] IDialogService DialogService { get; set; } = default!;
    [Inject] IServiceProvider Services { get; set; } = default!;
    [Inject] IStringLocalizer<ReportsText> L { get; set; } = default!;
    [Inject] EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Le titre : les chiffres du multisite par défaut, les statistiques produits sur leur propre chemin.
    /// </summary>
    string Title => _Stats ? L["StatsTitle"] : L["Title"];

    /// <summary>
    /// Le relevé en cours demandé par l'URL (view=current). Lu une fois au chargement.
    /// </summary>
    [SupplyParameterFromQuery(Name = "view")]
    public string? View { get; set; }

    /// <summary>
    /// La période choisie : le relevé en cours, un jour, un mois, une année ou des dates.
    /// </summary>
    ReportPeriod Period => _Kind switch
    {
        ReportPeriodKind.Current => ReportPeriod.OfCurrent(DateTime.Today),
        ReportPeriodKind.Day => ReportPeriod.OfDay(_Day),
        ReportPeriodKind.Year => ReportPeriod.OfYear(_Month.Year),
        ReportPeriodKind.Dates => ReportPeriod.OfDates(_From ?? DateTime.Today, _To ?? DateTime.Today),
        _ => ReportPeriod.OfMonth(_Month.Year, _Month.Month),
    };

    /// <summary>Le mode du sélecteur de période qui correspond au choix courant.</summary>
    Brimera.Blazor.Core.Period.PeriodSelector.PeriodMode PeriodMode => _Kind switch
    {
        ReportPeriodKind.Year => Brimera.Blazor.Core.Period.PeriodSelector.PeriodMode.Year,
        ReportPeriodKind.Dates => Brimera.Blazor.Core.Period.PeriodSelector.PeriodMode.Custom,
        _ => Brimera.Blazor.Core.Period.PeriodSelector.PeriodMode.Month,
    };

    /// <summary>
    /// Steps run in a fixed order: services, runner, role, mode, timer, load. Each early return
    /// leaves the fields that BuildBody tests in the state that picks the matching message.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // GetService returns null for an unregistered service instead of throwing, so a host
        // without back-office stores still renders the NoHost alert.
        _Host = Services.GetService<IBackOfficeStores>();
        _Api = Services.GetService<IBackOfficeStoreApi>();
        _Preferences = Services.GetService<IBackOfficeReportPreferences>();
        // Returning here leaves _Allowed null. BuildBody tests the host and the API first, so the
        // NoHost alert wins over the spinner.
        if (_Host is null || _Api is null) return;

        // NameOf is passed as a delegate and reads _Names when called. The names that LoadAsync
        // fills in later are therefore used even though the runner is created first.
        _Runner = new MultiSiteReportRunner(new SalesDataSiteSource(_Api), 3, null, NameOf);

        var guard = Services.GetService<IBackOfficeRole>();
        // A missing role service counts as not allowed. Without it no role check runs and no data
        // is requested.
        _Allowed = guard is not null && await guard.ReachesAsync("Manager");
        // A denied user gets neither the timer nor any store load.
        if (_Allowed != true) return;

        // Both routes reach this component, and the base-relative path tells them apart.
        // "reports/products" with or without a query starts stats mode; the test ignores case.
        _Stats = NavigationManager.ToBaseRelativePath(NavigationManager.Uri)
            .StartsWith("reports/products", StringComparison.OrdinalIgnoreCase);

        // Stats mode asks for products instead of payments and ignores view. Only the exact,
        // case-sensitive value "current" opens the current view.
        if (_Stats)
            _Sections = ReportSections.Totals | ReportSections.Products;
        else if (View == "current")
            _Kind = ReportPeriodKind.Current;

        // Not awaited. The method runs synchronously up to its first wait, so _Timer is assigned
        // before LoadAsync and Dispose can always find it.
        _ = RefreshCurrentAsync();
        await LoadAsync();
    }

    /// <summary>
    /// Rafraîchit le relevé en cours toutes les minutes, tant qu'il est affiché.
    /// </summary>
    async Task RefreshCurrentAsync()
    {
        // The local copy lets the finally block dispose this very timer, whatever the field holds
        // by then.
        var timer = _Timer = new PeriodicTimer(CurrentRefresh);
        try
        {
            // Returns false once the timer is disposed, which ends the loop without an exception.
            while (await timer.WaitForNextTickAsync())
            {
                // A tick during a run is skipped rather than cancelling that run. keep: true keeps
                // the figures already shown while sites answer again.
                if (_Kind == ReportPeriodKind.Current && !_Running)
                    await InvokeAsync(() => RunAsync(keep: true));
            }
        }
        finally { timer.Dispose(); }
    }

    /// <summary>
    /// Charge les magasins, puis le choix mémorisé. Ce qui n'est plus exploité au moment du
    /// chargement est écarté sans réclamation.
    /// </summary>
    async Task LoadAsync()
    {
        // Cleared first so that a successful retry from the error button shows tables again.
        _Error = null;
        // BoundedLoad reports a timeout, an error or a value. A timeout gets its own message; an
        // error or a failed response both give LoadFailed.
        var result = await BoundedLoad.RunAsync(() => _Host!.GetStoresAsync());
        if (result.TimedOut) { _Error = L["LoadTimeout"]; return; }
        var current = result.Error is null ? result.Value : null;
        if (current is null || !current.IsSuccess) { _Error = L["LoadFailed"]; return; }

        // A successful response with null Data yields an empty list. _Sites then ends up empty and
        // RunAsync does nothing.
        _All = (current.Data ?? Array.Empty<UserStore>()).OrderBy(s => s.Info?.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToArray();

        _Names = StoreNames.Distinctive(_All);
        // With no preference service the saved selection is empty, and ReportSelection.Effective
        // decides what an empty selection means.
        var saved = _Preferences == null ? Array.Empty<string>() : await _Preferences.GetSelectionAsync();
        _Sites = ReportSelection.Effective(_All, saved).ToList();

        // The first run for the loaded stores. It returns at once when the effective selection is
        // empty.
        await RunAsync();
    }

    /// <summary>
    /// Le choix des magasins du périmètre, mémorisé pour la prochaine fois.
    /// </summary>
    async Task ChooseSitesAsync()
    {
        // The saved selection is read again and pruned against the current stores, so the dialog
        // opens on choices that still exist.
        var saved = _Preferences == null ? Array.Empty<string>() : await _Preferences.GetSelectionAsync();
        var selected = await FactorySitesDialog.AskAsync(DialogService, L["ChangeSites"], _All, ReportSelection.Prune(_All, saved));
        // Null means the dialog was dismissed: the selection, the preferences and the figures stay
        // as they were.
        if (selected is null) return;

        // The raw dialog result is stored, and the effective selection is then derived from it for
        // this session.
        if (_Preferences != null) await _Preferences.SetSelectionAsync(selected);
        _Sites = ReportSelection.Effective(_All, selected).ToList();
        // A full run: every figure is cleared and requested again for the new perimeter.
        await RunAsync();
    }

    /// <summary>
    /// Charge une section à l'ouverture de son volet, sauf si elle est déjà là, si un relevé tourne
    /// ou si la période est trop longue pour le détail.
    /// </summary>
    async Task LoadSectionAsync(bool open, ReportSections section)
    {
        // && binds tighter than ||, so the last test reads UseMonthlyLines && section != Products.
        // On a long period only Products may load; the other sections show the long-period note
        // instead.
        if (!open || Loaded(section) || _Running || Period.UseMonthlyLines && section != ReportSections.Products) return;
        // The flag stays set for every later run and period change.
        _Sections |= section;
        // A non-keep run, so all sites and all requested sections are fetched again, not only the
        // new section.
        await RunAsync();
    }

    /// <summary>La section est déjà chargée ; le relevé en cours porte toujours les secteurs et les utilisateurs.</summary>
    bool Loaded(ReportSections section) => _Sections.HasFlag(section) || (_Kind == ReportPeriodKind.Current && section is ReportSections.Areas or ReportSections.Users);


    /// <summary>
    /// La colonne des invités n'apparaît que si au moins un site retourne des invités.
    /// </summary>
    bool ShowGuests => SiteReport.ShowGuestsColumn(_Sites.Select(ReportOf));

    /// <summary>
    /// A site with no answer yet gets a Waiting placeholder priced in EUR. Tables, exports and
    /// consolidation therefore always see exactly one entry per selected site.
    /// </summary>
    SiteReport ReportOf(UserStore store) => _Reports.TryGetValue(store.PosId, out var report)
        ? report
        : new SiteReport(store.PosId, NameOf(store), "EUR", SiteState.Waiting);

    /// <summary>
    /// Le nom distinctif quand il est connu, sinon le nom complet.
    /// </summary>
    string NameOf(UserStore store) => _Names.GetValueOrDefault(store.PosId) ?? StoreNames.Of(store);

    /// <summary>
    /// Lance un relevé sur les sites en cours. Un relevé déjà en cours est annulé : on ne veut
    /// jamais deux états pour une même période. L'actualisation du relevé en cours garde les chiffres
    /// des sites qui ont déjà répondu.
    /// </summary>
    async Task RunAsync(bool keep = false)
    {
        // No runner or no selected site: nothing starts and _Running is left untouched.
        if (_Runner is null || _Sites.Count == 0) return;

        // Cancels the previous run's token. Its callbacks would be dropped anyway by the identity
        // test below.
        _Cancellation?.Cancel();
        // The new source becomes the owner that every callback and the finally block test against.
        var cancellation = _Cancellation = new CancellationTokenSource();

        // A user-started run wipes the old figures so that two periods never mix. The timer's keep
        // run leaves them on screen until fresh answers replace them.
        if (!keep)
        {
            _Reports.Clear();
            _Consolidated = null;
        }
        _Running = true;

        try
        {
            // The runner calls back once or more per site as each site's state changes; each call
            // carries a full SiteReport.
            await _Runner.RunAsync(_Sites, Period, _Sections, report =>
            {
                // Only the run that still owns _Cancellation may publish.
                if (ReferenceEquals(_Cancellation, cancellation))
                {
                    // En actualisation, l'attente d'un site n'efface pas son dernier chiffre.
                    if (keep && report.State is SiteState.Waiting or SiteState.Running
                        && _Reports.ContainsKey(report.PosId)) return;

                    // Stores the report, rebuilds the consolidation and queues a render.
                    Publish(report);
                }
            }, cancellation.Token);
        }
        finally
        {
            // A run replaced by a newer one leaves _Running and _UpdatedAt to its successor. If
            // the period changes during run A, A's finally sees run B's source and leaves _Running
            // true for B.
            if (ReferenceEquals(_Cancellation, cancellation))
            {
                _Running = false;
                _UpdatedAt = DateTime.Now;
            }

            // Runs even for a replaced run. It only recomputes from what _Reports holds now, which
            // belongs to the current owner.
            Consolidate();
            // The final render goes through InvokeAsync, as Publish does.
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Relance un site sans recharger la page ni les autres sites.
    /// </summary>
    async Task RetryAsync(UserStore site)
    {
        // No runner exists when the host or the API is missing, and then there is nothing to
        // retry.
        if (_Runner is null) return;
        // Reuses the active run's source, creating one only if no run ever started. A later
        // RunAsync therefore cancels this retry and drops its answers.
        var cancellation = _Cancellation ??= new CancellationTokenSource();

        // Publish is called only while the retry's token source still owns _Cancellation, as in
        // RunAsync. A retry answering after the period changed does not write into _Reports.
        await _Runner.RetryAsync(site, Period, _Sections, report =>
        {
            if (ReferenceEquals(_Cancellation, cancellation)) Publish(report);
        }, cancellation.Token);
        // Recomputes and renders whether or not the retry published anything.
        Consolidate();
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Called from runner callbacks. The render is queued without being awaited, so the callback
    /// returns without waiting for the UI.
    /// </summary>
    void Publish(SiteReport report)
    {
        // A later report for the same site replaces the earlier one, for example Waiting then
        // Running then Ok.
        _Reports[report.PosId] = report;
        Consolidate();
        _ = InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Built from every selected site, placeholders included, so sites that have not answered are
    /// still part of the input.
    /// </summary>
    void Consolidate() => _Consolidated = ReportConsolidation.Consolidate([.. _Sites.Select(ReportOf)]);

    async Task SelectModeAsync(Brimera.Blazor.Core.Period.PeriodSelector.PeriodMode mode)
    {
        // Leaving the current or day view needs an explicit run. Other mode switches run only once
        // the selector reports a new range through SelectPeriodAsync.
        var current = _Kind is ReportPeriodKind.Current or ReportPeriodKind.Day;
        // Custom maps to Dates, Year to Year, and any other mode to Month. Month and Year share
        // _Month, so a switch between them keeps the chosen year.
        _Kind = mode switch
        {
            Brimera.Blazor.Core.Period.PeriodSelector.PeriodMode.Custom => ReportPeriodKind.Dates,
            Brimera.Blazor.Core.Period.PeriodSelector.PeriodMode.Year => ReportPeriodKind.Year,
            _ => ReportPeriodKind.Month,
        };
        // Only a switch away from Current or Day runs here. From Month to Year, the new figures
        // wait for the selector to report its range.
        if (current) await RunAsync();
    }

    /// <summary>
    /// Shared by the menu item (which passes the current _Day), the arrows and the dialog submit.
    /// Each call closes the dialog and starts a full run.
    /// </summary>
    async Task SelectDayAsync(DateTime day)
    {
        // Un jour à venir est ramené à aujourd'hui.
        var chosen = day.Date > DateTime.Today ? DateTime.Today : day.Date;
        _Kind = ReportPeriodKind.Day;
        // With _Day on today, a call with today plus one day is brought back to today, so the day
        // never passes the current date.
        _Day = chosen;
        _ChoosingDay = false;
        await RunAsync();
    }

    /// <summary>
    /// Passe au relevé en cours.
    /// </summary>
    async Task SelectCurrentAsync()
    {
        // The current view has no date of its own: Period builds it from today's date each time it
        // is read.
        _Kind = ReportPeriodKind.Current;
        await RunAsync();
    }

    /// <summary>
    /// The selector's range is read according to the active kind before the full run.
    /// </summary>
    async Task SelectPeriodAsync((DateTime Start, DateTime End) range)
    {
        if (_Kind == ReportPeriodKind.Dates)
        {
            // Custom dates keep both ends as given.
            _From = range.Start;
            _To = range.End;
        }
        else
        {
            // Month and Year keep only the first day of the start's month. A range starting on the
            // 17th becomes the 1st of that month, and Year later reads only its year.
            _Month = new DateTime(range.Start.Year, range.Start.Month, 1);
        }

        await RunAsync();
    }

    /// <summary>
    /// Two decimals with current-culture separators, then the currency code. Under en-US, 1234.5
    /// with "EUR" gives "1,234.50 EUR".
    /// </summary>
    static string Money(decimal value, string currency)
        => value.ToString("N2", CultureInfo.CurrentCulture) + " " + currency;

    /// <summary>
    /// Ok is green, Partial orange, Error red, Offline and Refused neutral. Waiting, Running and
    /// any other state fall to Info.
    /// </summary>
    static Color StateColor(SiteState state) => state switch
    {
        SiteState.Ok => Color.Success,
        SiteState.Partial => Color.Warning,
        SiteState.Error => Color.Error,
        SiteState.Offline or SiteState.Refused => Color.Default,
        _ => Color.Info,
    };

    /// <summary>
    /// ReportLabels builds the text and receives the localizer as a key lookup.
    /// </summary>
    string StateLabel(SiteReport report) => ReportLabels.State(report, key => L[key]);

    /// <summary>
    /// Exporte la vue en cours au format PDF.
    /// </summary>
    async Task ExportPdfAsync()
    {
        // All three must exist: consolidated figures, a file delivery service and a PDF generator.
        // Otherwise the user only gets a warning.
        if (_Consolidated is not { } current || Services.GetService<IFileDelivery>() is not { } delivery
            || Services.GetService<IPdfGenerator>() is not { } generator)
        {
            Snackbar.Add(L["ExportUnavailable"], Severity.Warning);
            return;
        }

        try
        {
            // Period is read once, so the data, including its export time stamp, describes one
            // snapshot.
            var period = Period;
            var data = new ReportExportData(period, [.. _Sites.Select(ReportOf)], current, _Sections, DateTimeOffset.Now);
            // The generator's stream is copied into memory because delivery takes a byte array.
            // Both streams are disposed when the method leaves.
            using var pdf = generator.GeneratePdf(ReportPdf.Build(data, key => L[key]));
            using var buffer = new MemoryStream();
            await pdf.CopyToAsync(buffer);
            // The PDF name is the CSV archive name with ".zip" replaced by ".pdf", so both exports
            // of one period share a base name.
            await delivery.DeliverAsync(ReportCsv.ZipName(Period).Replace(".zip", ".pdf"), buffer.ToArray(), "application/pdf");
        }
        catch (Exception ex)
        {
            Snackbar.Add($"{L["ExportUnavailable"]} {ex.Message}", Severity.Error);
        }
    }

    /// <summary>
    /// Exporte la vue en cours au format CSV : les fichiers de chaque section réunis dans une archive zip.
    /// </summary>
    async Task ExportCsvAsync()
    {
        // Unlike the PDF export, no generator is needed; a file delivery service and consolidated
        // figures are enough.
        if (_Consolidated is not { } current || Services.GetService<IFileDelivery>() is not { } delivery)
        {
            Snackbar.Add(L["ExportUnavailable"], Severity.Warning);
            return;
        }

        var period = Period;
        var reports = _Sites.Select(ReportOf).ToList();
        // One CSV per section, built from the same export snapshot type as the PDF, then zipped
        // into one archive.
        var files = ReportCsv.Files(new ReportExportData(period, reports, current, _Sections, DateTimeOffset.Now), key => L[key]);
        var archive = ReportCsv.Zip(files);
        await delivery.DeliverAsync(ReportCsv.ZipName(period), archive, "application/zip");
    }

    /// <summary>
    /// Disposing the timer ends the refresh loop. Cancelling the active source makes the runner
    /// stop and its callbacks drop.
    /// </summary>
    public void Dispose()
    {
        _Timer?.Dispose();
        _Cancellation?.Cancel();
        _Cancellation?.Dispose();
    }

    /// <summary>
    /// The tree is built by hand. Sequence numbers restart at 0 inside each RenderFragment, and
    /// numbers inside loops stay fixed per iteration so the diff lines rows up by position.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, Title)));
        builder.CloseComponent();

        // The page header takes its side sections as fragments, and the body is written straight
        // after it inside AppContent.
        builder.OpenComponent<CoreLayout.AppContent>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<CoreLayout.PageHeader>(0);
            content.AddComponentParameter(1, "Title", Title);
            content.AddAttribute(2, "LeftSection", (RenderFragment)BuildLeftSection);
            content.AddAttribute(3, "RightSection", (RenderFragment)BuildRightSection);
            content.CloseComponent();
            BuildBody(content);
        }));
        builder.CloseComponent();

        // The stacked table styles and the local style block are emitted after the content, on
        // every render.
        builder.OpenComponent<StackedTableStyles>(4);
        builder.CloseComponent();
        builder.AddMarkupContent(5, Styles);
    }

    /// <summary>
    /// Back goes through the shared back-office navigation helper rather than the
    /// NavigationManager.
    /// </summary>
    void BuildLeftSection(RenderTreeBuilder b)
    {
        b.OpenComponent<CoreControls.HeaderButton>(0);
        b.AddComponentParameter(1, "Icon", BackIcon);
        b.AddComponentParameter(2, "Label", L["Back"].Value);
        b.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
        b.CloseComponent();

        b.OpenComponent<CoreControls.HeaderButton>(4);
        b.AddComponentParameter(5, "Icon", StoreIcon);
        // More than one site uses the plural key; zero and one use the singular key. Both keys
        // receive the count.
        b.AddComponentParameter(6, "Label", (_Sites.Count > 1 ? L["SitesCount", _Sites.Count] : L["SiteCount", _Sites.Count]).Value);
        b.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create(this, ChooseSitesAsync));
        // Disabled until stores have loaded, so the chooser never opens on an empty list.
        b.AddComponentParameter(8, "Disabled", _All.Length == 0);
        b.CloseComponent();
    }

    void BuildRightSection(RenderTreeBuilder b)
    {
        b.OpenComponent<CoreControls.HeaderButton>(0);
        b.AddComponentParameter(1, "Icon", RefreshIcon);
        b.AddComponentParameter(2, "Label", L["Refresh"].Value);
        // A manual refresh is a full, non-keep run that clears the figures shown.
        b.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, () => RunAsync()));
        // Disabled during a run and when no site is selected, the same cases in which RunAsync
        // would return at once.
        b.AddComponentParameter(4, "Disabled", _Running || _Sites.Count == 0);
        b.CloseComponent();

        b.OpenComponent<CoreControls.HeaderMenu>(5);
        b.AddComponentParameter(6, "Label", L["Options"].Value);
        b.AddAttribute(7, "ChildContent", (RenderFragment)BuildOptions);
        b.CloseComponent();
    }

    void BuildOptions(RenderTreeBuilder b)
    {
        b.OpenComponent<CoreControls.HeaderMenuItem>(0);
        // Selecting Day again reruns the current _Day; SelectDayAsync clamps it to today.
        b.AddComponentParameter(1, "Icon", _Kind == ReportPeriodKind.Day ? CheckedIcon : UncheckedIcon);
        b.AddComponentParameter(2, "Label", L["Day"].Value);
        b.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, () => SelectDayAsync(_Day)));
        b.CloseComponent();

        // A null Mode in the current and day views leaves every period mode item unchecked.
        CorePeriod.PeriodSelector.PeriodMode? mode = _Kind is ReportPeriodKind.Current or ReportPeriodKind.Day ? null : PeriodMode;
        b.OpenComponent<CorePeriod.PeriodModeMenuItems>(4);
        b.AddComponentParameter(5, "Mode", mode);
        b.AddComponentParameter(6, "ModeChanged", EventCallback.Factory.Create<CorePeriod.PeriodSelector.PeriodMode>(this, SelectModeAsync));
        b.AddComponentParameter(7, "AllowYear", true);
        b.CloseComponent();

        // The current view exists only on the multisite board, not in product statistics.
        if (!_Stats)
        {
            b.OpenComponent<CoreControls.HeaderMenuItem>(8);
            b.AddComponentParameter(9, "Icon", _Kind == ReportPeriodKind.Current ? CheckedIcon : UncheckedIcon);
            b.AddComponentParameter(10, "Label", L["Current"].Value);
            b.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create(this, SelectCurrentAsync));
            b.CloseComponent();
        }

        // Exports appear only on the multisite board, after a finished run, outside the current
        // view, and when consolidation counted at least one included site.
        if (!_Stats && !_Running && _Kind != ReportPeriodKind.Current && _Consolidated is { SitesIncluded: > 0 })
        {
            b.OpenComponent<CoreControls.HeaderMenuItem>(12);
            b.AddComponentParameter(13, "Icon", PdfIcon);
            b.AddComponentParameter(14, "Label", L["ExportPdf"].Value);
            b.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create(this, ExportPdfAsync));
            b.CloseComponent();

            b.OpenComponent<CoreControls.HeaderMenuItem>(16);
            b.AddComponentParameter(17, "Icon", DownloadIcon);
            b.AddComponentParameter(18, "Label", L["ExportCsv"].Value);
            b.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create(this, ExportCsvAsync));
            b.CloseComponent();
        }
    }

    /// <summary>
    /// Checks run in order: services first, then the pending role check, then a denied role. Each
    /// shows one message and stops.
    /// </summary>
    void BuildBody(RenderTreeBuilder b)
    {
        if (_Host is null || _Api is null)
        {
            b.AddContent(10, Alert(Severity.Info, "ma-4", L["NoHost"], dense: false));
            return;
        }
        if (_Allowed is null)
        {
            b.AddContent(11, Busy(true));
            return;
        }
        if (_Allowed == false)
        {
            b.AddContent(12, Alert(Severity.Warning, "ma-4", L["ManagerOnly"], dense: false));
            return;
        }

        // The corner spinner is drawn above the period bar while any owning run is active.
        if (_Running) b.AddContent(13, Busy(true));

        if (_Kind == ReportPeriodKind.Current)
        {
            b.OpenElement(14, "div");
            b.AddAttribute(15, "class", "rb-period");
            b.OpenElement(16, "span");
            b.AddAttribute(17, "class", "rb-label");
            // Shows the time of the last finished run, or an ellipsis before the first one ends.
            b.AddContent(18, L["CurrentLabel", _UpdatedAt?.ToString("t", CultureInfo.CurrentCulture) ?? "…"].Value);
            b.CloseElement();
            b.CloseElement();
        }
        else if (_Kind == ReportPeriodKind.Day)
        {
            b.OpenComponent<MudStack>(19);
            b.AddComponentParameter(20, "Row", true);
            b.AddComponentParameter(21, "AlignItems", (AlignItems?)AlignItems.Center);
            b.AddComponentParameter(22, "Justify", (Justify?)Justify.Center);
            b.AddComponentParameter(23, "Spacing", 1);
            b.AddComponentParameter(24, "Class", "px-2");
            b.AddAttribute(25, "ChildContent", (RenderFragment)(bar =>
            {
                bar.OpenComponent<MudIconButton>(0);
                bar.AddComponentParameter(1, "Icon", PreviousIcon);
                // The previous day is never clamped; the next button below is disabled on today.
                bar.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectDayAsync(_Day.AddDays(-1))));
                bar.AddComponentParameter(3, "aria-label", L["PreviousDay"].Value);
                bar.CloseComponent();

                bar.OpenComponent<MudButton>(4);
                bar.AddComponentParameter(5, "Variant", Variant.Text);
                // Opening only sets the flag; the dialog reads it on this render.
                bar.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _ChoosingDay = true; }));
                bar.AddAttribute(7, "ChildContent", (RenderFragment)(day => day.AddContent(0, _Day.ToString("dddd d MMMM yyyy", CultureInfo.CurrentCulture))));
                bar.CloseComponent();

                bar.OpenComponent<MudIconButton>(8);
                bar.AddComponentParameter(9, "Icon", NextIcon);
                bar.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectDayAsync(_Day.AddDays(1))));
                // At today or later the next button is disabled, on top of the clamp in
                // SelectDayAsync.
                bar.AddComponentParameter(11, "Disabled", _Day >= DateTime.Today);
                bar.AddComponentParameter(12, "aria-label", L["NextDay"].Value);
                bar.CloseComponent();
            }));
            b.CloseComponent();

            // The dialog caps choices at today, submits through SelectDayAsync and resets the flag
            // when closed.
            b.OpenComponent<CoreControls.TouchDateTimeDialog>(26);
            b.AddComponentParameter(27, "Visible", _ChoosingDay);
            b.AddComponentParameter(28, "Title", L["ChooseDay"].Value);
            b.AddComponentParameter(29, "Value", _Day);
            b.AddComponentParameter(30, "Max", (DateTime?)DateTime.Today);
            b.AddComponentParameter(31, "OnSubmit", EventCallback.Factory.Create<DateTime>(this, SelectDayAsync));
            b.AddComponentParameter(32, "OnClose", EventCallback.Factory.Create(this, () => { _ChoosingDay = false; }));
            b.CloseComponent();
        }
        else
        {
            // Month and Year read _Month; the custom range reads _From and _To. The selector
            // reports every change to SelectPeriodAsync.
            b.OpenComponent<CorePeriod.PeriodSelector>(33);
            b.AddComponentParameter(34, "Year", _Month.Year);
            b.AddComponentParameter(35, "Month", _Month.Month);
            b.AddComponentParameter(36, "ShowValues", false);
            b.AddComponentParameter(37, "AllowYear", true);
            b.AddComponentParameter(38, "CurrentMode", PeriodMode);
            b.AddComponentParameter(39, "MaxDate", (DateTime?)DateTime.Today);
            b.AddComponentParameter(40, "CustomStart", _From);
            b.AddComponentParameter(41, "CustomEnd", _To);
            b.AddComponentParameter(42, "OnPeriodChanged", EventCallback.Factory.Create<(DateTime, DateTime)>(this, SelectPeriodAsync));
            b.CloseComponent();
        }

        // On a long period the board warns that detail is cut; the stats view does not show this
        // note.
        if (!_Stats && Period.UseMonthlyLines)
            b.AddContent(43, Alert(Severity.Info, "ma-2", L["LongPeriodNote", 31]));

        b.OpenElement(44, "div");
        b.AddAttribute(45, "class", "rb-body");
        // A store-list failure replaces all tables with the message and a reload button.
        if (_Error != null)
        {
            b.OpenComponent<MudStack>(46);
            b.AddComponentParameter(47, "AlignItems", (AlignItems?)AlignItems.Center);
            b.AddComponentParameter(48, "Spacing", 1);
            b.AddComponentParameter(49, "Class", "py-2");
            b.AddAttribute(50, "ChildContent", (RenderFragment)(error =>
            {
                error.AddContent(0, Alert(Severity.Warning, null, _Error));
                error.OpenComponent<MudButton>(1);
                error.AddComponentParameter(2, "Variant", Variant.Filled);
                error.AddComponentParameter(3, "Color", Color.Primary);
                error.AddComponentParameter(4, "StartIcon", RefreshIcon);
                // Retry reloads the store list and the saved selection, then runs, instead of only
                // rerunning.
                error.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadAsync()));
                error.AddAttribute(6, "ChildContent", (RenderFragment)(retry => retry.AddContent(0, L["Retry"].Value)));
                error.CloseComponent();
            }));
            b.CloseComponent();
        }
        else
        {
            // The site table is always drawn once stores have loaded, with placeholders for sites
            // still waiting.
            b.AddContent(51, Table(BuildSitesTable));

            // Each missing site is listed as its name followed by its state label in brackets.
            if (_Consolidated is { MissingSites: { Count: > 0 } } missing)
                b.AddContent(52, Alert(Severity.Warning, "ma-2",
                    L["MissingSites", string.Join(", ", missing.MissingSites.Select(site => site.Name + " (" + StateLabel(site) + ")"))]));

            // The product ranking appears only in stats mode, and only when consolidation is
            // consolidable.
            if (_Stats && _Consolidated is { IsConsolidable: true } ranking)
                BuildRanking(b, ranking);

            // Sales types are shown on the board only when at least one exists.
            if (!_Stats && _Consolidated is { IsConsolidable: true, SalesTypes: { Count: > 0 } } byType)
            {
                b.AddContent(53, Note(L["SalesTypes"], Typo.subtitle2, "px-3 pt-3"));
                b.AddContent(54, Table(table =>
                {
                    table.AddContent(0, Header(L["SalesType"], L["Revenue"], L["Tickets"]));
                    table.OpenElement(1, "tbody");
                    foreach (var type in byType.SalesTypes)
                    {
                        table.OpenElement(2, "tr");
                        // A blank label falls back to the type's key.
                        table.AddContent(3, NameCell(string.IsNullOrWhiteSpace(type.Label) ? type.Key : type.Label));
                        // Amounts use the first consolidated currency, or EUR when there is none.
                        table.AddContent(4, Cell(L["Revenue"], Money(type.Ttc, byType.Currencies.FirstOrDefault() ?? "EUR")));
                        table.AddContent(5, Cell(L["Tickets"], type.Tickets.ToString("N0", CultureInfo.CurrentCulture)));
                        table.CloseElement();
                    }
                    table.CloseElement();
                }));
            }

            // The panels are drawn only when consolidation is consolidable; the figures inside use
            // one currency, found as below.
            if (!_Stats && _Consolidated is { IsConsolidable: true } summary)
            {
                var currency = summary.Currencies.FirstOrDefault() ?? "EUR";
                b.OpenComponent<MudExpansionPanels>(55);
                b.AddComponentParameter(56, "MultiExpansion", true);
                b.AddComponentParameter(57, "Class", "mt-3 rb-panels");
                b.AddAttribute(58, "ChildContent", (RenderFragment)(panels => BuildPanels(panels, summary, currency)));
                b.CloseComponent();
                b.AddContent(59, Note(L["DetailNote"], Typo.caption, "mud-text-secondary px-3 pb-3"));
            }
        }
        b.CloseElement();
    }

    /// <summary>
    /// ShowGuests is recomputed on every use, so the header, the rows and the footer agree within
    /// one render.
    /// </summary>
    void BuildSitesTable(RenderTreeBuilder table)
    {
        table.AddContent(0, ShowGuests
            ? Header(L["Site"], L["Revenue"], L["Tickets"], L["Guests"], L["AverageTicket"])
            : Header(L["Site"], L["Revenue"], L["Tickets"], L["AverageTicket"]));

        table.OpenElement(1, "tbody");
        foreach (var site in _Sites)
        {
            var report = ReportOf(site);
            table.OpenElement(2, "tr");
            table.OpenElement(3, "td");
            table.OpenElement(4, "span");
            table.AddAttribute(5, "class", "font-weight-bold");
            table.AddContent(6, report.Name);
            table.CloseElement();
            table.OpenComponent<MudChip<string>>(7);
            table.AddComponentParameter(8, "Size", (Size?)Size.Small);
            table.AddComponentParameter(9, "Color", (Color?)StateColor(report.State));
            table.AddComponentParameter(10, "Class", "text-uppercase ml-2");
            table.AddAttribute(11, "ChildContent", (RenderFragment)(chip => chip.AddContent(0, StateLabel(report))));
            table.CloseComponent();
            // Pattern or binds inside the is test, so the message line needs one of the three
            // states and a non-empty message.
            if (report.State is SiteState.Offline or SiteState.Partial or SiteState.Error && !string.IsNullOrEmpty(report.Message))
            {
                table.OpenElement(12, "div");
                table.AddAttribute(13, "class", "mud-text-secondary rb-note");
                table.AddContent(14, report.Message);
                table.CloseElement();
            }
            table.CloseElement();

            // With totals, a site fills the number columns. Without them, one cell spans those
            // columns.
            if (report.Totals is { } totals)
            {
                table.AddContent(15, Cell(L["Revenue"], Money(totals.Ttc, report.Currency)));
                table.AddContent(16, Cell(L["Tickets"], totals.Tickets.ToString("N0", CultureInfo.CurrentCulture)));
                if (ShowGuests)
                    table.AddContent(17, report.GuestsVisible
                        ? Cell(L["Guests"], totals.Guests.ToString("N0", CultureInfo.CurrentCulture))
                        : Cell(L["Guests"], "N/A", "mud-text-disabled"));
                table.AddContent(18, Cell(L["AverageTicket"], Money(totals.AverageTicket, report.Currency)));
            }
            else
            {
                table.OpenElement(19, "td");
                // Four columns with guests (revenue, tickets, guests, average), three without.
                table.AddAttribute(20, "colspan", ShowGuests ? 4 : 3);
                table.AddAttribute(21, "style", "text-align: right;");
                // Only a site in Error gets a retry button; a site with no totals in any other
                // state shows the plain N/A text component.
                if (report.State == SiteState.Error)
                {
                    table.OpenComponent<MudButton>(22);
                    table.AddComponentParameter(23, "Variant", Variant.Text);
                    table.AddComponentParameter(24, "Size", Size.Small);
                    table.AddComponentParameter(25, "StartIcon", RefreshIcon);
                    table.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RetryAsync(site)));
                    // Disabled during a full run, whose own answers will replace this site anyway.
                    table.AddComponentParameter(27, "Disabled", _Running);
                    table.AddAttribute(28, "ChildContent", (RenderFragment)(retry => retry.AddContent(0, L["Retry"].Value)));
                    table.CloseComponent();
                }
                else
                {
                    table.OpenComponent<NaText>(29);
                    table.CloseComponent();
                }
                table.CloseElement();
            }
            table.CloseElement();
        }
        table.CloseElement();

        // The footer counts included sites against expected ones, as computed by consolidation.
        if (_Consolidated is { } total)
        {
            table.OpenElement(30, "tfoot");
            table.OpenElement(31, "tr");
            table.AddAttribute(32, "class", "rb-total");
            table.OpenElement(33, "td");
            table.OpenElement(34, "b");
            table.AddContent(35, L["Total"].Value);
            table.CloseElement();
            table.OpenElement(36, "span");
            table.AddAttribute(37, "class", "mud-text-secondary ml-2");
            table.AddContent(38, L["SitesOf", total.SitesIncluded, total.SitesExpected].Value);
            table.CloseElement();
            table.CloseElement();

            // Totals appear only when consolidation is consolidable and has totals; otherwise the
            // spanning cell lists the consolidated currencies.
            if (total.IsConsolidable && total.Totals is { } sum)
            {
                var currency = total.Currencies.FirstOrDefault() ?? "EUR";
                table.AddContent(39, Cell(L["Revenue"], Money(sum.Ttc, currency), bold: true));
                table.AddContent(40, Cell(L["Tickets"], sum.Tickets.ToString("N0", CultureInfo.CurrentCulture), bold: true));
                if (ShowGuests)
                    table.AddContent(41, Cell(L["Guests"], sum.Guests.ToString("N0", CultureInfo.CurrentCulture), bold: true));
                table.AddContent(42, Cell(L["AverageTicket"], Money(sum.AverageTicket, currency), bold: true));
            }
            else
            {
                table.OpenElement(43, "td");
                table.AddAttribute(44, "colspan", ShowGuests ? 4 : 3);
                table.AddAttribute(45, "class", "mud-error-text");
                table.AddContent(46, L["CurrencyConflict", string.Join(", ", total.Currencies)].Value);
                table.CloseElement();
            }
            table.CloseElement();
            table.CloseElement();
        }
    }

    void BuildRanking(RenderTreeBuilder b, ConsolidatedReport ranking)
    {
        // The ranking uses the first consolidated currency, or EUR when there is none.
        var currency = ranking.Currencies.FirstOrDefault() ?? "EUR";
        b.OpenElement(60, "div");
        b.AddAttribute(61, "class", "pa-3");
        // NoData only when there are neither identified nor unidentified products.
        if (ranking.Products.Count == 0 && ranking.UnidentifiedProducts.Count == 0)
        {
            b.AddContent(62, Note(L["NoData"]));
        }
        else
        {
            b.OpenComponent<MudToggleGroup<bool>>(63);
            b.AddComponentParameter(64, "Size", Size.Small);
            b.AddComponentParameter(65, "Color", Color.Primary);
            b.AddComponentParameter(66, "CheckMark", false);
            b.AddComponentParameter(67, "SelectionMode", SelectionMode.SingleSelection);
            b.AddComponentParameter(68, "Class", "mb-2");
            b.AddComponentParameter(69, "Value", _ByQuantity);
            // The toggle updates the flag; the event callback's own re-render redraws the table in
            // the new order.
            b.AddComponentParameter(70, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { _ByQuantity = value; }));
            b.AddAttribute(71, "ChildContent", (RenderFragment)(toggle =>
            {
                toggle.OpenComponent<MudToggleItem<bool>>(0);
                toggle.AddComponentParameter(1, "Value", false);
                toggle.AddComponentParameter(2, "Text", L["ByRevenue"].Value);
                toggle.CloseComponent();
                toggle.OpenComponent<MudToggleItem<bool>>(3);
                toggle.AddComponentParameter(4, "Value", true);
                toggle.AddComponentParameter(5, "Text", L["ByQuantity"].Value);
                toggle.CloseComponent();
            }));
            b.CloseComponent();

            b.AddContent(72, Table(table =>
            {
                table.AddContent(0, Header(L["Product"], L["Quantity"], L["Revenue"]));
                table.OpenElement(1, "tbody");
                // OrderByDescending is stable, so products with equal quantities keep their
                // consolidation order.
                var products = _ByQuantity
                    ? ranking.Products.OrderByDescending(product => product.Quantity)
                    : ranking.Products.AsEnumerable();
                // The cap applies after ordering, so quantity mode shows the top 100 by quantity.
                foreach (var product in products.Take(MaxProductLines))
                {
                    table.OpenElement(2, "tr");
                    table.AddContent(3, NameCell(product.Label));
                    table.AddContent(4, Cell(L["Quantity"], product.Quantity.ToString("N0", CultureInfo.CurrentCulture)));
                    table.AddContent(5, Cell(L["Revenue"], Money(product.Ttc, currency)));
                    table.CloseElement();
                }
                table.CloseElement();
            }));

            if (ranking.Products.Count > MaxProductLines)
                b.AddContent(73, Note(L["MoreProducts", ranking.Products.Count - MaxProductLines], Typo.caption, "mud-text-secondary mt-1"));

            // Unidentified lines are not ranked; only their count and total amount are shown.
            if (ranking.UnidentifiedProducts.Count > 0)
                b.AddContent(74, Note(L["Unidentified", ranking.UnidentifiedProducts.Count, Money(ranking.UnidentifiedProducts.Sum(line => line.Ttc), currency)],
                    Typo.caption, "mud-text-secondary mt-1"));
        }
        b.CloseElement();
    }

    /// <summary>
    /// Six panels. Payments opens expanded and comes with the first run. Hours has no load handler.
    /// Areas, Users, Declared and VAT load on first opening through LoadSectionAsync.
    /// </summary>
    void BuildPanels(RenderTreeBuilder panels, ConsolidatedReport summary, string currency)
    {
        panels.OpenComponent<MudExpansionPanel>(0);
        panels.AddComponentParameter(1, "Text", L["Payments"].Value);
        panels.AddComponentParameter(2, "Expanded", true);
        panels.AddAttribute(3, "ChildContent", (RenderFragment)(panel =>
        {
            // Returning from the fragment leaves the panel with only the NoData note.
            if (summary.Payments.Count == 0)
            {
                panel.AddContent(0, Note(L["NoData"]));
                return;
            }
            panel.AddContent(1, Table(table =>
            {
                table.AddContent(0, Header(L["PaymentType"], L["Collected"], L["Count"]));
                table.OpenElement(1, "tbody");
                foreach (var payment in summary.Payments)
                {
                    table.OpenElement(2, "tr");
                    table.AddContent(3, NameCell(payment.Label));
                    table.AddContent(4, Cell(L["Collected"], Money(payment.Collected, currency)));
                    table.AddContent(5, Cell(L["Count"], payment.Count.ToString("N0", CultureInfo.CurrentCulture)));
                    table.CloseElement();
                }
                table.CloseElement();
            }));
            // Each site with payments gets one line in its own currency; sites without payments
            // are left out.
            foreach (var site in _Sites.Select(ReportOf).Where(report => report.Payments.Count > 0))
            {
                panel.OpenComponent<MudText>(2);
                panel.AddComponentParameter(3, "Typo", Typo.caption);
                panel.AddComponentParameter(4, "HtmlTag", "div");
                panel.AddComponentParameter(5, "Class", "mt-2");
                panel.AddAttribute(6, "ChildContent", (RenderFragment)(line =>
                {
                    line.OpenElement(0, "b");
                    line.AddContent(1, site.Name);
                    line.CloseElement();
                    line.AddContent(2, " : ");
                    line.AddContent(3, string.Join(" · ", site.Payments.Select(payment => payment.Label + " " + Money(payment.Collected, site.Currency))));
                }));
                panel.CloseComponent();
            }
        }));
        panels.CloseComponent();

        panels.OpenComponent<MudExpansionPanel>(4);
        panels.AddComponentParameter(5, "Text", L["Hours"].Value);
        panels.AddAttribute(6, "ChildContent", (RenderFragment)(panel =>
        {
            if (summary.Hours.Count == 0)
            {
                panel.AddContent(0, Note(L["NoData"]));
                return;
            }
            panel.AddContent(1, Table(table =>
            {
                table.AddContent(0, Header(L["Hour"], L["Revenue"], L["Tickets"]));
                table.OpenElement(1, "tbody");
                foreach (var hour in summary.Hours)
                {
                    table.OpenElement(2, "tr");
                    // The hour is padded to two digits, so 9 becomes "09 h".
                    table.AddContent(3, NameCell($"{hour.Hour:00} h"));
                    table.AddContent(4, Cell(L["Revenue"], Money(hour.Ttc, currency)));
                    table.AddContent(5, Cell(L["Tickets"], hour.Tickets.ToString("N0", CultureInfo.CurrentCulture)));
                    table.CloseElement();
                }
                table.CloseElement();
            }));
        }));
        panels.CloseComponent();

        panels.OpenComponent<MudExpansionPanel>(7);
        panels.AddComponentParameter(8, "Text", L["Areas"].Value);
        // Expanding and collapsing both raise the callback; LoadSectionAsync ignores the collapse.
        panels.AddComponentParameter(9, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, open => LoadSectionAsync(open, ReportSections.Areas)));
        panels.AddAttribute(10, "ChildContent", (RenderFragment)(panel =>
        {
            // The long-period note is checked before loading, since LoadSectionAsync never adds
            // this flag on such periods.
            if (Period.UseMonthlyLines)
            {
                panel.AddContent(0, Note(L["LongPeriodDetail", 31]));
                return;
            }
            // Busy(false) adds no rb-busy class, so this spinner stays inside the panel and is not
            // pinned to the corner.
            if (!Loaded(ReportSections.Areas))
            {
                panel.AddContent(1, Busy(false));
                return;
            }
            if (summary.Areas.Count == 0)
            {
                panel.AddContent(2, Note(L["NoData"]));
                return;
            }
            panel.AddContent(3, Table(table =>
            {
                table.AddContent(0, ShowGuests
                    ? Header(L["Area"], L["Revenue"], L["Tickets"], L["Guests"])
                    : Header(L["Area"], L["Revenue"], L["Tickets"]));
                table.OpenElement(1, "tbody");
                foreach (var area in summary.Areas)
                {
                    table.OpenElement(2, "tr");
                    // A blank area name is shown under the NoArea label.
                    table.AddContent(3, NameCell(string.IsNullOrWhiteSpace(area.Area) ? L["NoArea"] : area.Area));
                    table.AddContent(4, Cell(L["Revenue"], Money(area.Ttc, currency)));
                    table.AddContent(5, Cell(L["Tickets"], area.Tickets.ToString("N0", CultureInfo.CurrentCulture)));
                    if (ShowGuests)
                        table.AddContent(6, Cell(L["Guests"], area.Guests.ToString("N0", CultureInfo.CurrentCulture)));
                    table.CloseElement();
                }
                table.CloseElement();
            }));
        }));
        panels.CloseComponent();

        panels.OpenComponent<MudExpansionPanel>(11);
        panels.AddComponentParameter(12, "Text", L["Users"].Value);
        // The users section follows the same load rules as the areas section.
        panels.AddComponentParameter(13, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, open => LoadSectionAsync(open, ReportSections.Users)));
        panels.AddAttribute(14, "ChildContent", (RenderFragment)(panel =>
        {
            if (Period.UseMonthlyLines)
            {
                panel.AddContent(0, Note(L["LongPeriodDetail", 31]));
                return;
            }
            if (!Loaded(ReportSections.Users))
            {
                panel.AddContent(1, Busy(false));
                return;
            }
            if (summary.Users.Count == 0)
            {
                panel.AddContent(2, Note(L["NoData"]));
                return;
            }
            panel.AddContent(3, Table(table =>
            {
                table.AddContent(0, Header(L["User"], L["Collected"], L["Tips"]));
                table.OpenElement(1, "tbody");
                foreach (var user in summary.Users)
                {
                    table.OpenElement(2, "tr");
                    table.AddContent(3, NameCell(user.Login));
                    table.AddContent(4, Cell(L["Collected"], Money(user.Collected, currency)));
                    table.AddContent(5, Cell(L["Tips"], Money(user.Tips, currency)));
                    table.CloseElement();
                }
                table.CloseElement();
            }));
        }));
        panels.CloseComponent();

        panels.OpenComponent<MudExpansionPanel>(15);
        panels.AddComponentParameter(16, "Text", L["Declared"].Value);
        panels.AddComponentParameter(17, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, open => LoadSectionAsync(open, ReportSections.Declared)));
        panels.AddAttribute(18, "ChildContent", (RenderFragment)(panel =>
        {
            if (Period.UseMonthlyLines)
            {
                panel.AddContent(0, Note(L["LongPeriodDetail", 31]));
            }
            else if (!_Sections.HasFlag(ReportSections.Declared))
            {
                // Declared and VAT test the flag directly, not Loaded, so the current view does
                // not treat them as already present.
                panel.AddContent(1, Busy(true));
            }
            else if (summary.Declared.Count == 0)
            {
                panel.AddContent(2, Note(L["NoDeclared"]));
            }
            else
            {
                panel.AddContent(3, Table(table =>
                {
                    table.AddContent(0, Header(L["PaymentType"], L["DeclaredAmount"], L["Expected"], L["Gap"]));
                    table.OpenElement(1, "tbody");
                    foreach (var declared in summary.Declared)
                    {
                        table.OpenElement(2, "tr");
                        table.AddContent(3, NameCell(declared.Label));
                        table.AddContent(4, Cell(L["DeclaredAmount"], Money(declared.Declared, currency)));
                        table.AddContent(5, Cell(L["Expected"], Money(declared.Reported, currency)));
                        table.AddContent(6, Cell(L["Gap"], Money(declared.Gap, currency),
                            declared.Gap == 0 ? null : declared.Gap < 0 ? "mud-error-text" : "mud-warning-text"));
                        table.CloseElement();
                    }
                    table.CloseElement();
                }));
            }
            // Shown whenever the declared flag is set, whatever branch above was drawn.
            if (_Sections.HasFlag(ReportSections.Declared))
                panel.AddContent(4, Note(L["DeclaredClosedOnly"], Typo.caption, "mud-text-secondary mt-2"));
        }));
        panels.CloseComponent();

        panels.OpenComponent<MudExpansionPanel>(19);
        panels.AddComponentParameter(20, "Text", L["Vat"].Value);
        panels.AddComponentParameter(21, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, open => LoadSectionAsync(open, ReportSections.Vat)));
        panels.AddAttribute(22, "ChildContent", (RenderFragment)(panel =>
        {
            if (Period.UseMonthlyLines)
            {
                panel.AddContent(0, Note(L["LongPeriodDetail", 31]));
                return;
            }
            if (!_Sections.HasFlag(ReportSections.Vat))
            {
                panel.AddContent(1, Busy(true));
                return;
            }
            panel.OpenComponent<MudText>(2);
            panel.AddComponentParameter(3, "Typo", Typo.subtitle2);
            panel.AddAttribute(4, "ChildContent", (RenderFragment)(title => title.AddContent(0, L["Consolidated"].Value)));
            panel.CloseComponent();
            // The consolidated table comes first, in the consolidated currency, followed by one
            // table per site.
            panel.AddContent(5, VatTable(summary.Vat, currency));
            // Only contributing sites with VAT lines get their own table.
            foreach (var site in _Sites.Select(ReportOf).Where(report => report.Contributes && report.Vat.Count > 0))
            {
                panel.AddContent(6, Note(site.Name, Typo.subtitle2, "mt-3"));
                panel.AddContent(7, VatTable(site.Vat, site.Currency));
                if (site.Totals is { } totals)
                {
                    // VAT lines summed against the site's revenue total. 100.00 against 99.98
                    // gives 0.02 and a warning; a gap of exactly 0.01 shows nothing.
                    var gap = site.Vat.Sum(line => line.Ttc) - totals.Ttc;
                    if (Math.Abs(gap) > 0.01m)
                        panel.AddContent(8, Alert(Severity.Warning, "mt-1", L["VatGap", Money(gap, site.Currency)]));
                }
            }
        }));
        panels.CloseComponent();
    }

    /// <summary>
    /// Builds one VAT table with a footer of column sums. An empty list gives only a header and a
    /// footer of zeros.
    /// </summary>
    RenderFragment VatTable(IReadOnlyList<VatLine> lines, string currency) => Table(table =>
    {
        table.AddContent(0, Header(L["VatRate"], L["BaseHt"], L["VatAmount"], L["Revenue"]));
        table.OpenElement(1, "tbody");
        foreach (var line in lines)
        {
            table.OpenElement(2, "tr");
            table.OpenElement(3, "td");
            table.AddAttribute(4, "class", "font-weight-bold");
            // The rate is stored as a fraction: 0.055 prints as "5.5" and 0.2 as "20".
            table.AddContent(5, (line.Rate * 100).ToString("0.##", CultureInfo.CurrentCulture));
            table.AddContent(6, " % ");
            table.OpenElement(7, "span");
            table.AddAttribute(8, "class", "mud-text-secondary rb-note");
            table.AddContent(9, line.Code);
            table.CloseElement();
            table.CloseElement();
            table.AddContent(10, Cell(L["BaseHt"], Money(line.BaseHt, currency)));
            table.AddContent(11, Cell(L["VatAmount"], Money(line.Vat, currency)));
            table.AddContent(12, Cell(L["Revenue"], Money(line.Ttc, currency)));
            table.CloseElement();
        }
        table.CloseElement();

        table.OpenElement(13, "tfoot");
        table.OpenElement(14, "tr");
        table.AddAttribute(15, "class", "rb-total");
        table.OpenElement(16, "td");
        table.OpenElement(17, "b");
        table.AddContent(18, L["Total"].Value);
        table.CloseElement();
        table.CloseElement();
        table.AddContent(19, Cell(L["BaseHt"], Money(lines.Sum(line => line.BaseHt), currency), bold: true));
        table.AddContent(20, Cell(L["VatAmount"], Money(lines.Sum(line => line.Vat), currency), bold: true));
        table.AddContent(21, Cell(L["Revenue"], Money(lines.Sum(line => line.Ttc), currency), bold: true));
        table.CloseElement();
        table.CloseElement();
    });

    /// <summary>
    /// Every table shares this dense, flat MudSimpleTable with the rb-table and bo-stack classes.
    /// </summary>
    static RenderFragment Table(RenderFragment content) => b =>
    {
        b.OpenComponent<MudSimpleTable>(0);
        b.AddComponentParameter(1, "Dense", true);
        b.AddComponentParameter(2, "Elevation", 0);
        b.AddComponentParameter(3, "Class", "rb-table bo-stack");
        b.AddAttribute(4, "ChildContent", content);
        b.CloseComponent();
    };

    /// <summary>
    /// The first title is left-aligned; all the following ones are right-aligned, matching Cell.
    /// </summary>
    static RenderFragment Header(string first, params string[] numbers) => b =>
    {
        b.OpenElement(0, "thead");
        b.OpenElement(1, "tr");
        b.OpenElement(2, "th");
        b.AddContent(3, first);
        b.CloseElement();
        foreach (var number in numbers)
        {
            b.OpenElement(4, "th");
            b.AddAttribute(5, "style", "text-align: right;");
            b.AddContent(6, number);
            b.CloseElement();
        }
        b.CloseElement();
        b.CloseElement();
    };

    /// <summary>
    /// The left label cell of a row, in bold, with no data-label.
    /// </summary>
    static RenderFragment NameCell(string text) => b =>
    {
        b.OpenElement(0, "td");
        b.AddAttribute(1, "class", "font-weight-bold");
        b.AddContent(2, text);
        b.CloseElement();
    };

    /// <summary>
    /// data-label repeats the column title on each cell. A null cssClass gives a null class value,
    /// which Blazor leaves out of the markup.
    /// </summary>
    static RenderFragment Cell(string label, string text, string? cssClass = null, bool bold = false) => b =>
    {
        b.OpenElement(0, "td");
        b.AddAttribute(1, "data-label", label);
        b.AddAttribute(2, "style", "text-align: right;");
        b.AddAttribute(3, "class", cssClass);
        if (bold)
        {
            b.OpenElement(4, "b");
            b.AddContent(5, text);
            b.CloseElement();
        }
        else
        {
            b.AddContent(6, text);
        }
        b.CloseElement();
    };

    /// <summary>
    /// A MudText with body2 and the secondary colour unless overridden.
    /// </summary>
    static RenderFragment Note(string text, Typo typo = Typo.body2, string cssClass = "mud-text-secondary") => b =>
    {
        b.OpenComponent<MudText>(0);
        b.AddComponentParameter(1, "Typo", typo);
        b.AddComponentParameter(2, "Class", cssClass);
        b.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        b.CloseComponent();
    };

    /// <summary>
    /// Corner mode adds rb-busy, which the style block turns into the small bottom-right indicator;
    /// otherwise the bar keeps MudBlazor's own layout.
    /// </summary>
    static RenderFragment Busy(bool corner) => b =>
    {
        b.OpenComponent<MudProgressLinear>(0);
        b.AddComponentParameter(1, "Color", Color.Primary);
        b.AddComponentParameter(2, "Indeterminate", true);
        if (corner) b.AddComponentParameter(3, "Class", "rb-busy");
        b.CloseComponent();
    };

    /// <summary>
    /// Dense unless asked otherwise, and a class only when one is given.
    /// </summary>
    static RenderFragment Alert(Severity severity, string? cssClass, string text, bool dense = true) => b =>
    {
        b.OpenComponent<MudAlert>(0);
        b.AddComponentParameter(1, "Severity", severity);
        if (dense) b.AddComponentParameter(2, "Dense", true);
        if (cssClass != null) b.AddComponentParameter(3, "Class", cssClass);
        b.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        b.CloseComponent();
    };
}
