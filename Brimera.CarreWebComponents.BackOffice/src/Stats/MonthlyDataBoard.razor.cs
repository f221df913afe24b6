/*
 * Back-office page for administrators that lists monthly summaries and lets them rebuild or purge
 * them. On start, the optional role and developer-mode services decide what is shown, and only
 * admins trigger LoadAsync. LoadAsync fills _Inventory, and the Present, Rebuilding and Missing
 * counts are recalculated from it on every render. Rebuild and purge actions go through Send and
 * then reload the list. While any month reports Rebuilding, a timer calls LoadAsync every S_Poll,
 * and it is disposed once nothing is rebuilding or the component is disposed. Render-tree building
 * picks one view: admin-only notice, error with retry, progress bar, or the month table.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System.Globalization;
using System;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Tableau de bord des synthèses mensuelles — administration. Il lit la liste
/// des mois et demande le rebuild du lot sélectionné. Les mois manquants sont
/// affichés et peuvent être préchargés à la demande; la purge reste une
/// opération explicitement confirmée.
/// </summary>
[Authorize]
[Route("/stats/months")]
public class MonthlyDataBoard : ComponentBase, IDisposable
{
    /// <summary>
    /// Upper bound on how many of the most recent missing months one preload click requests; it is
    /// also shown in the button label when more months are missing.
    /// </summary>
    private const int PreloadMonths = 12;
    /// <summary>
    /// Used as both the first delay and the repeat interval of the polling timer.
    /// </summary>
    private static readonly TimeSpan S_Poll = TimeSpan.FromSeconds(3);

    private const string IconBack = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string IconDownload = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M5,20h14v-2H5V20z M19,9h-4V3H9v6H5l7,7L19,9z\"/></g>";
    private const string IconRefresh = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";

    /// <summary>
    /// Localizer keys for the table headers, in the same order as the cells written by BuildTable;
    /// the developer column is added separately.
    /// </summary>
    private static readonly string[] S_Columns =
        { "Month", "MonthState", "ComputedAt", "Through", "Ttc", "ProductsCount", "Size" };

    [Inject] private IServiceProvider Services { get; set; } = default!;
    [Inject] private IDialogService Dialogs { get; set; } = default!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;
    [Inject] private StatApiService StatApi { get; set; } = default!;
    [Inject] private IStringLocalizer<Resources.StatsText> L { get; set; } = default!;

    /// <summary>Format monétaire — jamais de "TTC" écrit en dur.</summary>
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Stays null until the role check finishes, so the view can tell "not checked yet" from "not
    /// an admin"; only false shows the admin-only notice.
    /// </summary>
    private bool? _IsAdmin;
    private bool _IsDeveloper;
    /// <summary>
    /// Last successful result; it is kept when a later load fails, and the view checks _Error
    /// first.
    /// </summary>
    private MonthSummaryLinesResult? _Inventory;
    private string? _Error;
    private bool _Loading;
    /// <summary>
    /// Set around each API call to disable the action buttons while a request is in flight.
    /// </summary>
    private bool _Busy;
    /// <summary>
    /// Raw month key as sent by the API (parsed by First as yyyy-MM); it is the value bound to the
    /// purge selector.
    /// </summary>
    private string? _PurgeBefore;
    private Timer? _Timer;

    /// <summary>
    /// All three aggregates return zero while no inventory is loaded.
    /// </summary>
    private int Present => _Inventory?.Months.Count(m => m.Present) ?? 0;
    private int Rebuilding => _Inventory?.Months.Count(m => m.Rebuilding) ?? 0;
    private long TotalSize => _Inventory?.Months.Sum(m => m.Size) ?? 0;
    /// <summary>
    /// Months neither present nor being rebuilt, as first-of-month dates; rebuilt on every access,
    /// including twice per render of the preload button.
    /// </summary>
    private List<DateTime> Missing
        => _Inventory != null
            ? _Inventory.Months.Where(m => !m.Present && !m.Rebuilding).Select(m => First(m.Month)).ToList()
            : new List<DateTime>();

    /// <summary>
    /// Both services are resolved as optional: when a service is not registered, the user is
    /// treated as non-admin or non-developer rather than failing.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        _IsAdmin = Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role
                   && await role.IsAdminAsync();
        _IsDeveloper = Services.GetService(typeof(IBackOfficeDeveloperMode))
                           is IBackOfficeDeveloperMode devMode
                       && devMode.IsEnabled;

        // Non-admins never call the API, so _Inventory stays null for them.
        if (_IsAdmin == true)
        {
            await LoadAsync();
        }
    }

    /// <summary>
    /// Relit la liste des mois.
    /// </summary>
    private async Task LoadAsync()
    {
        // StateHasChanged is called before the await so the disabled refresh button and any
        // cleared error render at once, including when triggered from the timer.
        _Loading = true;
        _Error = null;
        StateHasChanged();

        try
        {
            var result = await StatApi.GetMonthSummaryLinesAsync();
            // A success without a month list is treated as a failure; an empty message becomes ""
            // so _Error is non-null and the error view still shows.
            if (result.IsSuccess && result.Data?.Months != null)
            {
                _Inventory = result.Data;
            }
            else
            {
                _Error = result.ErrorMessage ?? "";
            }
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            _Error = ex.Message;
        }

        _Loading = false;

        // Le mois choisi pour la purge est, par défaut, le premier mois porté.
        _PurgeBefore ??= _Inventory?.Months.FirstOrDefault(m => m.Present)?.Month;

        // Interrogation tant qu'un calcul tourne, arrêtée sinon.
        if (Rebuilding > 0)
        {
            // ??= keeps a single timer across reloads. The callback runs on a thread-pool thread,
            // so InvokeAsync moves LoadAsync back onto the component's dispatcher, and each poll
            // reload decides again whether to keep polling.
            _Timer ??= new Timer(_ => InvokeAsync(LoadAsync), null, S_Poll, S_Poll);
        }
        else
        {
            StopPolling();
        }
    }

    /// <summary>
    /// Précalcule les mois manquants les plus récents (au plus PreloadMonths). Les
    /// plages sont demandées l'une après l'autre, puis la liste est relue.
    /// </summary>
    private async Task PreloadAsync()
    {
        // Most recent first to apply the cap, then back to ascending so consecutive months can be
        // merged. Example: 15 missing months, the 12 latest are kept in date order.
        var first = Missing.OrderByDescending(m => m).Take(PreloadMonths).OrderBy(m => m).ToList();
        if (first.Count == 0)
        {
            return;
        }

        // Une demande par plage continue : plusieurs mois absents consécutifs
        // forment un seul rebuild, au lieu d'un aller-retour par mois.
        var rangeStart = first[0];
        // Walks the sorted months and extends the range while each month directly follows
        // rangeEnd. Example: Jan, Feb, Apr 2024 gives a Jan–Feb request, then Apr alone.
        var rangeEnd = first[0];
        foreach (var month in first.Skip(1))
        {
            if (month == rangeEnd.AddMonths(1))
            {
                rangeEnd = month;
                continue;
            }
            // Intermediate ranges skip the reload; only the final request below reloads the list
            // once.
            await RebuildAsync(rangeStart, rangeEnd, reload: false);
            rangeStart = month;
            rangeEnd = month;
        }
        await RebuildAsync(rangeStart, rangeEnd);
    }

    /// <summary>
    /// Turns a month range into a day range ending on the last day of toMonth. Example: January to
    /// February 2024 gives 2024-01-01 to 2024-02-29.
    /// </summary>
    private static DateWindow Window(DateTime fromMonth, DateTime toMonth)
        => new() { BeginDate = fromMonth, EndDate = toMonth.AddMonths(1).AddDays(-1) };

    /// <summary>
    /// Demande le rebuild du lot sélectionné, qui remplace chaque mois du lot
    /// (absent ou déjà présent), puis recharge la liste si demandé.
    /// </summary>
    private async Task RebuildAsync(DateTime from, DateTime to, bool reload = true)
    {
        _Busy = true;
        // Each call replaces _Error: null on success, otherwise the failure message.
        _Error = await Send(() => StatApi.RebuildMonthSummariesAsync(Window(from, to)));
        _Busy = false;

        if (reload)
        {
            await LoadAsync();
        }
    }

    /// <summary>
    /// Retire les mois portés de la plage : l'action est irréversible — elle
    /// est donc explicitement confirmée.
    /// </summary>
    private async Task PurgeAsync(DateTime from, DateTime to)
    {
        // Only an explicit true (the Delete button) proceeds; Cancel or closing the dialog returns
        // without any API call. Passing null leaves no second button.
        if (await Dialogs.ShowMessageBoxAsync(
                L["PurgeConfirmTitle"],
                L["PurgeConfirm", Label(from), Label(to)],
                L["Delete"],
                null,
                L["Cancel"])
            != true)
        {
            return;
        }

        _Busy = true;
        _Error = await Send(() => StatApi.PurgeMonthSummariesAsync(Window(from, to)));
        _Busy = false;
        await LoadAsync();
    }

    private Task PurgeBeforeAsync()
    {
        if (_Inventory?.Months is not { Count: > 0 } || _PurgeBefore == null)
        {
            return Task.CompletedTask;
        }
        // Takes the last entry of the list as the oldest month, so this relies on the API
        // returning months newest first.
        var oldest = First(_Inventory.Months[^1].Month);
        // The end is the month before the selected one, so the selected month is kept. Example:
        // oldest 2023-01, selected 2024-03 purges January 2023 through February 2024.
        return PurgeAsync(oldest, First(_PurgeBefore).AddMonths(-1));
    }

    /// <summary>
    /// Converts an API call into the value stored in _Error: null on success, the error message or
    /// "" on failure, and the exception message when the call throws (except cancellation).
    /// </summary>
    private static async Task<string?> Send(Func<Task<Brimera.TechnicalServices.ApiResult<object>>> call)
    {
        try
        {
            var result = await call();
            return result.IsSuccess ? null : result.ErrorMessage ?? "";
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            return ex.Message;
        }
    }

    /// <summary>
    /// Checks are ordered: Rebuilding wins over absence, and Current only applies to present
    /// months.
    /// </summary>
    private string State(MonthSummaryLine month)
        => month is null ? L["StatePresent"]
            : month.Rebuilding ? L["StateRebuilding"]
            : !month.Present ? L["StateAbsent"]
            : month.Current ? L["StateCurrent"]
            : L["StatePresent"];

    /// <summary>
    /// Month keys are "yyyy-MM"; adding "-01" gives the first day. Example: "2024-03" gives
    /// 2024-03-01. Any other shape makes ParseExact throw FormatException.
    /// </summary>
    private static DateTime First(string month)
        => DateTime.ParseExact(month + "-01", "yyyy-MM-dd", CultureInfo.InvariantCulture);

    /// <summary>
    /// Month name and year in the current culture, each word capitalised. Example: March 2024
    /// becomes "Mars 2024" under a French culture.
    /// </summary>
    private static string Label(DateTime month)
        => CultureInfo.CurrentCulture.TextInfo.ToTitleCase(
            month.ToString("MMMM yyyy", CultureInfo.CurrentCulture));

    /// <summary>
    /// Kilobytes rounded to a whole number with group separators. Example: 2048 bytes gives "2 Ko".
    /// </summary>
    private static string FormatSize(long bytes) => (bytes / 1024.0).ToString("N0") + " Ko";
    /// <summary>
    /// Null or empty values show the localized "not available" text instead of a blank cell.
    /// </summary>
    private string Cell(string? value) => string.IsNullOrEmpty(value) ? L["NotAvailable"] : value;

    /// <summary>
    /// Safe to call when no timer exists; clearing the field lets LoadAsync create a new one later.
    /// </summary>
    private void StopPolling()
    {
        _Timer?.Dispose();
        _Timer = null;
    }

    /// <summary>
    /// Stops the polling timer so no reload runs after the component is removed.
    /// </summary>
    public void Dispose() => StopPolling();

    /// <summary>
    /// Sequence numbers are fixed per call site so the renderer can diff consecutive renders; the
    /// style components are rendered on every state.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["MonthsTitle"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildPage);
        builder.CloseComponent();

        builder.OpenComponent<StatsStyles>(5);
        builder.CloseComponent();
        builder.OpenComponent<StackedTableStyles>(6);
        builder.CloseComponent();
    }

    private void BuildPage(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageHeader>(0);
        builder.AddAttribute(1, "Title", L["MonthsTitle"].Value);
        builder.AddAttribute(2, "LeftSection", (RenderFragment)(left =>
        {
            left.OpenComponent<HeaderButton>(0);
            left.AddAttribute(1, "Icon", IconBack);
            left.AddAttribute(2, "Label", L["Back"].Value);
            // The back action is delegated to BackOfficeNavigation with the injected orchestrator.
            left.AddAttribute(3, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
            left.CloseComponent();
        }));
        builder.AddAttribute(3, "RightSection", (RenderFragment)(right =>
        {
            right.OpenComponent<HeaderButton>(0);
            right.AddAttribute(1, "Icon", IconDownload);
            // When more months are missing than one click will request, the label states the cap.
            right.AddAttribute(2, "Label", Missing.Count > PreloadMonths ? L["PreloadN", PreloadMonths].Value : L["Preload"].Value);
            right.AddAttribute(3, "OnClick", EventCallback.Factory.Create(this, PreloadAsync));
            // Also disabled while _IsAdmin is null, so preload cannot start before the role check
            // ends.
            right.AddAttribute(4, "Disabled", _Busy || Missing.Count == 0 || _IsAdmin != true);
            right.CloseComponent();

            right.OpenComponent<HeaderButton>(5);
            right.AddAttribute(6, "Icon", IconRefresh);
            right.AddAttribute(7, "Label", L["Refresh"].Value);
            right.AddAttribute(8, "OnClick", EventCallback.Factory.Create(this, LoadAsync));
            // Only disabled during a load; a refresh can still be clicked while a rebuild or purge
            // is in flight.
            right.AddAttribute(9, "Disabled", _Loading);
            right.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "sr-body");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "sr-content");

        // A null _IsAdmin falls through: with no error and no inventory, the progress bar is shown
        // while the role is checked.
        if (_IsAdmin == false)
        {
            builder.OpenComponent<MudAlert>(8);
            builder.AddAttribute(9, "Severity", Severity.Info);
            builder.AddAttribute(10, "Dense", true);
            builder.AddAttribute(11, "Class", "ma-2");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, L["AdminOnly"].Value)));
            builder.CloseComponent();
        }
        else if (_Error != null)
        {
            builder.OpenComponent<MudStack>(13);
            builder.AddAttribute(14, "AlignItems", AlignItems.Center);
            builder.AddAttribute(15, "Spacing", 1);
            builder.AddAttribute(16, "Class", "py-2");
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudAlert>(0);
                stack.AddAttribute(1, "Severity", Severity.Warning);
                stack.AddAttribute(2, "Dense", true);
                stack.AddAttribute(3, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, L["MonthsUnavailable"].Value)));
                stack.CloseComponent();

                stack.OpenComponent<MudButton>(4);
                stack.AddAttribute(5, "Variant", Variant.Filled);
                stack.AddAttribute(6, "Color", Color.Primary);
                stack.AddAttribute(7, "StartIcon", IconRefresh);
                // Retry calls the same LoadAsync, which clears _Error before fetching.
                stack.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
                stack.AddAttribute(9, "ChildContent", (RenderFragment)(button => button.AddContent(0, L["Retry"].Value)));
                stack.CloseComponent();
            }));
            builder.CloseComponent();
        }
        else if (_Inventory == null)
        {
            builder.OpenComponent<MudProgressLinear>(18);
            builder.AddAttribute(19, "Indeterminate", true);
            builder.AddAttribute(20, "Color", Color.Primary);
            builder.CloseComponent();
        }
        else
        {
            BuildMonths(builder, _Inventory);
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildMonths(RenderTreeBuilder builder, MonthSummaryLinesResult inventory)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddAttribute(1, "Typo", Typo.caption);
        builder.AddAttribute(2, "Class", "mud-text-secondary");
        // MonthsKept comes from the API result and is passed into the intro text as a format
        // argument.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, L["MonthsIntro", inventory.MonthsKept].Value)));
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "sr-subtitle");
        // Shows present months out of all listed months, plus their total size.
        builder.AddContent(6, L["MonthsCount", Present, inventory.Months.Count, FormatSize(TotalSize)].Value);
        // The rebuilding count is appended only while some month is being recomputed, which is
        // also when polling is active.
        if (Rebuilding > 0)
        {
            builder.OpenElement(7, "span");
            builder.AddAttribute(8, "class", "sr-compared");
            builder.AddMarkupContent(9, "· ");
            builder.AddContent(10, L["Rebuilding", Rebuilding].Value);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "sr-scroll");
        builder.OpenComponent<MudSimpleTable>(13);
        builder.AddAttribute(14, "Dense", true);
        builder.AddAttribute(15, "Elevation", 0);
        builder.AddAttribute(16, "Class", "sr-days bo-stack-md");
        builder.AddAttribute(17, "ChildContent", (RenderFragment)(table => BuildTable(table, inventory)));
        builder.CloseComponent();
        builder.CloseElement();

        // The purge-before controls appear only in developer mode and with more than one present
        // month, so at least one older month can be removed while the selected one is kept.
        if (_IsDeveloper && Present > 1)
        {
            builder.OpenComponent<MudStack>(18);
            builder.AddAttribute(19, "Row", true);
            builder.AddAttribute(20, "AlignItems", AlignItems.Center);
            builder.AddAttribute(21, "Wrap", Wrap.Wrap);
            builder.AddAttribute(22, "Class", "mt-3");
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudText>(0);
                stack.AddAttribute(1, "Typo", Typo.body2);
                stack.AddAttribute(2, "Class", "mr-2");
                stack.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, L["PurgeBefore"].Value)));
                stack.CloseComponent();

                stack.OpenComponent<MudSelect<string>>(4);
                stack.AddAttribute(5, "Dense", true);
                stack.AddAttribute(6, "Variant", Variant.Outlined);
                stack.AddAttribute(7, "Margin", Margin.Dense);
                stack.AddAttribute(8, "Style", "max-width: 200px;");
                stack.AddAttribute(9, "Value", _PurgeBefore);
                // The callback stores the raw month key; EventCallback triggers a re-render, so
                // the Purge button's disabled state updates.
                stack.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _PurgeBefore = value));
                stack.AddAttribute(11, "ChildContent", (RenderFragment)(select =>
                {
                    // Only present months are offered; values are raw keys and labels are
                    // formatted names.
                    foreach (var month in inventory.Months.Where(m => m.Present))
                    {
                        select.OpenComponent<MudSelectItem<string>>(0);
                        select.AddAttribute(1, "Value", month.Month);
                        select.AddAttribute(2, "ChildContent", (RenderFragment)(item => item.AddContent(0, Label(First(month.Month)))));
                        select.CloseComponent();
                    }
                }));
                stack.CloseComponent();

                stack.OpenComponent<MudButton>(12);
                stack.AddAttribute(13, "Variant", Variant.Outlined);
                stack.AddAttribute(14, "Color", Color.Error);
                stack.AddAttribute(15, "Class", "ml-2");
                stack.AddAttribute(16, "Disabled", _Busy || _PurgeBefore == null);
                stack.AddAttribute(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PurgeBeforeAsync));
                stack.AddAttribute(18, "ChildContent", (RenderFragment)(button => button.AddContent(0, L["Purge"].Value)));
                stack.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    private void BuildTable(RenderTreeBuilder table, MonthSummaryLinesResult inventory)
    {
        table.OpenElement(0, "thead");
        table.OpenElement(1, "tr");
        foreach (var column in S_Columns)
        {
            table.OpenElement(2, "th");
            table.AddContent(3, L[column].Value);
            table.CloseElement();
        }
        // An empty header cell keeps the column count equal to the developer action cells.
        if (_IsDeveloper)
        {
            table.AddMarkupContent(4, "<th></th>");
        }
        table.CloseElement();
        table.CloseElement();

        table.OpenElement(5, "tbody");
        foreach (var month in inventory.Months)
        {
            // Declared inside the loop, so each row's button lambdas capture their own month.
            var first = First(month.Month);

            table.OpenElement(6, "tr");
            // Rows for absent months are greyed out; a null value leaves the row without a class.
            table.AddAttribute(7, "class", month.Present ? null : "mud-text-disabled");

            table.OpenElement(8, "td");
            table.AddContent(9, Label(first));
            table.CloseElement();

            table.OpenElement(10, "td");
            // Each cell repeats its column header in data-label; the month cell has none.
            table.AddAttribute(11, "data-label", L["MonthState"].Value);
            table.AddContent(12, State(month));
            table.CloseElement();

            table.OpenElement(13, "td");
            table.AddAttribute(14, "data-label", L["ComputedAt"].Value);
            // ComputedAt is converted with ToLocalTime before formatting; a missing value shows
            // the placeholder.
            table.AddContent(15, Cell(month.ComputedAt?.ToLocalTime().ToString("dd/MM/yyyy HH:mm")));
            table.CloseElement();

            table.OpenElement(16, "td");
            table.AddAttribute(17, "data-label", L["Through"].Value);
            table.AddContent(18, Cell(month.Through?.ToString("dd/MM/yyyy")));
            table.CloseElement();

            table.OpenElement(19, "td");
            table.AddAttribute(20, "data-label", L["Ttc"].Value);
            // Amount, product count and size are only shown for present months; absent months show
            // the placeholder even if values are returned.
            table.AddContent(21, Cell(month.Present ? Currency.Format(month.Ttc) : null));
            table.CloseElement();

            table.OpenElement(22, "td");
            table.AddAttribute(23, "data-label", L["ProductsCount"].Value);
            table.AddContent(24, Cell(month.Present ? month.Products.ToString("N0") : null));
            table.CloseElement();

            table.OpenElement(25, "td");
            table.AddAttribute(26, "data-label", L["Size"].Value);
            table.AddContent(27, Cell(month.Present ? FormatSize(month.Size) : null));
            table.CloseElement();

            if (_IsDeveloper)
            {
                table.OpenElement(28, "td");
                table.AddAttribute(29, "class", "bo-stack-last");

                table.OpenComponent<MudButton>(30);
                table.AddAttribute(31, "Size", Size.Small);
                table.AddAttribute(32, "Variant", Variant.Text);
                table.AddAttribute(33, "Color", Color.Primary);
                // Disabled for a month already being rebuilt, so the same month is not requested
                // twice while polling shows it in progress.
                table.AddAttribute(34, "Disabled", _Busy || month.Rebuilding);
                // A single-month range: Window expands it to the whole month, and RebuildAsync
                // reloads afterwards.
                table.AddAttribute(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RebuildAsync(first, first)));
                table.AddAttribute(36, "ChildContent", (RenderFragment)(button => button.AddContent(0, month.Present ? L["Recompute"].Value : L["Compute"].Value)));
                table.CloseComponent();

                if (month.Present)
                {
                    table.OpenComponent<MudButton>(37);
                    table.AddAttribute(38, "Size", Size.Small);
                    table.AddAttribute(39, "Variant", Variant.Text);
                    table.AddAttribute(40, "Color", Color.Error);
                    table.AddAttribute(41, "Disabled", _Busy);
                    // Per-row delete goes through PurgeAsync, so it asks for the same confirmation
                    // as the range purge.
                    table.AddAttribute(42, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PurgeAsync(first, first)));
                    table.AddAttribute(43, "ChildContent", (RenderFragment)(button => button.AddContent(0, L["Delete"].Value)));
                    table.CloseComponent();
                }

                table.CloseElement();
            }

            table.CloseElement();
        }
        table.CloseElement();
    }
}
