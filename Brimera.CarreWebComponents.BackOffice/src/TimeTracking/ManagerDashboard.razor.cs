/*
 * Shows a time-tracking dashboard page. It fetches user tasks once through the API service,
 * filters them, groups them into per-user summaries, and renders four indicator cards plus buttons
 * that open the day sheet and the history. A one-second PeriodicTimer loop only triggers
 * re-renders so the clock text stays current. Data is reloaded only at initialization and by the
 * Refresh menu item or the Retry button. LoadAsync sets the loading flag, error text, summaries
 * and task count, and the render methods read them to choose a progress bar, an error panel or the
 * indicators. DisposeAsync cancels the token the tick loop waits on, then disposes the timer.
 */
using System.Linq;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.TimeTracking.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.TimeTracking;

/// <summary>
/// Dashboard de suivi du temps : indicateurs du service en cours et accès
/// à la feuille de temps du jour et à l'historique.
/// </summary>
[Authorize]
[Route("/timetracking")]
public class ManagerDashboard : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// The four icon constants are raw SVG path markup passed to Icon or StartIcon parameters;
    /// RefreshIcon is shared by the header menu item and the Retry button.
    /// </summary>
    private const string BackIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

    private const string RefreshIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";

    private const string DayIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M2 21h19v-3H2v3zM20 8H3c-.55 0-1 .45-1 1v6c0 .55.45 1 1 1h17c.55 0 1-.45 1-1V9c0-.55-.45-1-1-1zM2 3v3h19V3H2z\"/>";

    private const string HistoryIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20.54 5.23l-1.39-1.68C18.88 3.21 18.47 3 18 3H6c-.47 0-.88.21-1.16.55L3.46 5.23C3.17 5.57 3 6.02 3 6.5V19c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V6.5c0-.48-.17-.93-.46-1.27zM12 17.5L6.5 12H10v-2h4v2h3.5L12 17.5zM5.12 5l.81-1h12l.94 1H5.12z\"/>";

    /// <summary>
    /// This service is used only by the Back button through BackOfficeNavigation.BackAsync, while
    /// NavigationManager below handles the direct URL navigation to the day and history pages.
    /// </summary>
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private UserTaskApiService UserTaskApiService { get; set; } = null!;
    [Inject] private IStringLocalizer<TimeTrackingText> L { get; set; } = null!;
    /// <summary>
    /// Formats the summed amount shown in the estimated cost indicator.
    /// </summary>
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Replaced as a whole on each successful load; a failed load leaves the previous list in
    /// place, hidden behind the error panel.
    /// </summary>
    private List<UserTaskSummary> _Summaries = new();
    /// <summary>
    /// Counts filtered tasks, not users, so it exceeds _Summaries.Count whenever one user has
    /// several tasks.
    /// </summary>
    private int _TaskCount;
    /// <summary>
    /// Starts true so the first render, which happens while OnInitializedAsync awaits the first
    /// load, shows the progress bar.
    /// </summary>
    private bool _Loading = true;
    /// <summary>
    /// Null when the last load succeeded or is still running; otherwise it holds the API's error
    /// message, which the error panel displays.
    /// </summary>
    private string? _LoadError;
    /// <summary>
    /// Created only after the first load returns, hence nullable: DisposeAsync may run before it
    /// exists.
    /// </summary>
    private PeriodicTimer? _Timer;
    /// <summary>
    /// Cancelled once, in DisposeAsync, to end the tick loop.
    /// </summary>
    private readonly CancellationTokenSource _Cts = new();

    /// <summary>Indicateurs synthétiques du service en cours.</summary>
    private IEnumerable<(string Label, string Value)> Indicators =>
    [
        (L["EstimatedGrossCost"], Currency.Format(_Summaries.Sum(s => s.TotalCurrentAmount))),
        (L["WorkingEmployees"], _Summaries.Count(s => s.IsWorking).ToString()),
        (L["TaskCount"], _TaskCount.ToString()),
        (L["ClockedEmployees"], _Summaries.Count.ToString())
    ];

    /// <summary>Démarre le chargement initial puis le rafraîchissement périodique.</summary>
    protected override async Task OnInitializedAsync()
    {
        // The first load finishes before the timer is created, so ticking starts only once data or
        // an error is available.
        await LoadAsync();
        // Horloge : re-rendu chaque seconde pour l'heure affichée et les durées en cours.
        _Timer = new PeriodicTimer(TimeSpan.FromSeconds(1));
        // Not awaited on purpose: OnInitializedAsync returns while the loop keeps running until
        // the token is cancelled.
        _ = TickAsync(_Timer);
    }

    /// <summary>Provoque un re-rendu à chaque tick d'horloge.</summary>
    private async Task TickAsync(PeriodicTimer timer)
    {
        // Cancellation surfaces as an OperationCanceledException from WaitForNextTickAsync, which
        // the catch below treats as a normal end.
        try
        {
            // Each tick only re-renders; InvokeAsync runs StateHasChanged on the component's
            // dispatcher, which is required when the call comes from a background continuation.
            while (await timer.WaitForNextTickAsync(_Cts.Token))
                await InvokeAsync(StateHasChanged);
        }
        catch (OperationCanceledException)
        {
            // Composant démonté : fin normale.
        }
    }

    /// <summary>Charge les tâches du jour (et des jours antérieurs encore ouverts) et les agrège.</summary>
    private async Task LoadAsync()
    {
        // Resetting both fields makes a Refresh or Retry show the progress bar instead of a stale
        // error while the request runs.
        _Loading = true;
        _LoadError = null;
        // Captured once so the request range and the filter below use the same day even if
        // midnight passes during the call.
        var today = DateTime.Today;
        // The range has no lower bound and ends at today + 1 day, in local server time from
        // DateTime.Today, so open tasks from earlier days are fetched too. For example, on the
        // 14th it ends at 15th 00:00.
        ApiResult<UserTask[]> tasksResult = await UserTaskApiService.GetUserTasksApiAsync(
            new UserTaskFilter { BeginDateMax = today.AddDays(1) });

        // On failure, _TaskCount and _Summaries keep their earlier values.
        if (tasksResult.IsSuccess)
        {
            // Toutes les tâches du jour sont gardées ; celles des jours précédents
            // seulement si elles ne sont ni validées ni rejetées.
            var tasks = (tasksResult.Data ?? Array.Empty<UserTask>())
                .Where(task => task.CreateDate.Date == today
                               || (task.TaskStatus != EUserTaskStatus.Validated
                                   && task.TaskStatus != EUserTaskStatus.Rejected))
                .ToList();
            // For example, if today has three tasks and one task from an earlier day is still open
            // while two validated ones are dropped, the count is 4.
            _TaskCount = tasks.Count;
            // Indicators treats each resulting summary as one clocked employee and sums their
            // TotalCurrentAmount for the cost.
            _Summaries = UserTaskSummary.GroupByUser(tasks, Array.Empty<User>());
        }
        else
        {
            // Shown as-is in the error panel.
            _LoadError = tasksResult.ErrorMessage;
        }

        // Set only after a result is handled, so the render that follows sees either an error or
        // fresh data, never both cleared.
        _Loading = false;
    }

    /// <summary>Ouvre la feuille de temps du jour.</summary>
    private void OpenDay() => NavigationManager.NavigateTo("timetracking/day");

    /// <summary>Ouvre l'historique des feuilles de temps.</summary>
    private void OpenHistory() => NavigationManager.NavigateTo("timetracking/history");

    /// <inheritdoc />
    public async ValueTask DisposeAsync()
    {
        // Cancelling before disposing lets the tick loop leave through OperationCanceledException
        // rather than waiting on a disposed source.
        await _Cts.CancelAsync();
        _Cts.Dispose();
        // Null-conditional because disposal can happen before the first load finished and the
        // timer was created.
        _Timer?.Dispose();
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals that rise in source order across all render methods;
        // Blazor's diff matches frames by them, so added frames need new unique literals.
        builder.OpenComponent<PageTitle>(0);
        // The title text is wrapped in a RenderFragment because PageTitle takes its content as
        // ChildContent.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["DashboardTitle"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<AppContent>(4);
        // The method group becomes the RenderFragment AppContent renders as its body.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildPageContent);
        builder.CloseComponent();
    }

    /// <summary>En-tête de page puis zone défilante du dashboard.</summary>
    private void BuildPageContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageHeader>(6);
        builder.AddComponentParameter(7, "Title", L["DashboardTitle"].Value);
        builder.AddComponentParameter(8, "LeftSection", (RenderFragment)(left =>
        {
            left.OpenComponent<HeaderButton>(9);
            left.AddComponentParameter(10, "Icon", BackIcon);
            left.AddComponentParameter(11, "Label", L["Back"].Value);
            left.AddComponentParameter(12, "OnClick",
                EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
            left.CloseComponent();
        }));
        builder.AddComponentParameter(13, "RightSection", (RenderFragment)(right =>
        {
            right.OpenComponent<HeaderMenu>(14);
            right.AddComponentParameter(15, "Label", L["Options"].Value);
            right.AddComponentParameter(16, "ChildContent", (RenderFragment)(menu =>
            {
                menu.OpenComponent<HeaderMenuItem>(17);
                menu.AddComponentParameter(18, "Icon", RefreshIcon);
                menu.AddComponentParameter(19, "Label", L["Refresh"].Value);
                // Wrapping LoadAsync in Func<Task> picks the async overload, so the component
                // re-renders once loading completes, not only when the click starts.
                menu.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create(this, new Func<Task>(LoadAsync)));
                menu.CloseComponent();
            }));
            right.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenElement(22, "div");
        // A zero flex basis with min-height 0 lets this block shrink inside its flex parent and
        // scroll on its own under the header.
        builder.AddAttribute(23, "style", "flex: 1 1 0; min-height: 0; overflow-y: auto;");
        builder.AddAttribute(24, "class", "pa-3");

        // The date and clock appear in every state: loading, error or loaded.
        BuildDateAndClock(builder);

        // Exactly one of progress bar, error panel or content is rendered, checked in that order.
        if (_Loading)
        {
            builder.OpenComponent<MudProgressLinear>(55);
            builder.AddComponentParameter(56, "Color", Color.Primary);
            builder.AddComponentParameter(57, "Indeterminate", true);
            builder.AddComponentParameter(58, "Class", "mb-2");
            builder.CloseComponent();
        }
        else if (_LoadError != null)
        {
            BuildLoadError(builder);
        }
        else
        {
            BuildIndicators(builder);
            BuildShortcuts(builder);
        }

        builder.CloseElement();
    }

    /// <summary>Date du jour avec sous-titre, et heure courante à droite.</summary>
    private void BuildDateAndClock(RenderTreeBuilder builder)
    {
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "d-flex align-center flex-wrap mb-3");

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "flex-grow-1 mr-4");
        builder.OpenComponent<MudText>(29);
        builder.AddComponentParameter(30, "Typo", Typo.h6);
        builder.AddComponentParameter(31, "Class", "text-capitalize");
        builder.AddComponentParameter(32, "ChildContent",
            (RenderFragment)(date => date.AddContent(33, DateTime.Now.ToString("dddd dd MMMM yyyy"))));
        builder.CloseComponent();
        builder.OpenComponent<MudText>(35);
        builder.AddComponentParameter(36, "Typo", Typo.caption);
        builder.AddComponentParameter(37, "Color", Color.Secondary);
        builder.AddComponentParameter(38, "ChildContent",
            (RenderFragment)(subtitle => subtitle.AddContent(39, L["DashboardSubtitle"].Value)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "text-right");
        builder.OpenComponent<MudText>(43);
        builder.AddComponentParameter(44, "Typo", Typo.h5);
        builder.AddComponentParameter(45, "Class", "font-weight-bold");
        // Tabular digits keep every digit the same width, so the clock does not shift sideways
        // each second.
        builder.AddComponentParameter(46, "Style", "font-variant-numeric: tabular-nums;");
        builder.AddComponentParameter(47, "ChildContent",
            (RenderFragment)(clock => clock.AddContent(48, DateTime.Now.ToString("HH:mm:ss"))));
        builder.CloseComponent();
        builder.OpenComponent<MudText>(50);
        builder.AddComponentParameter(51, "Typo", Typo.caption);
        builder.AddComponentParameter(52, "Color", Color.Secondary);
        builder.AddComponentParameter(53, "ChildContent",
            (RenderFragment)(caption => caption.AddContent(54, L["CurrentTime"].Value)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>Message d'erreur de chargement avec bouton pour réessayer.</summary>
    private void BuildLoadError(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(59);
        // The cast matches the nullable parameter type, since component parameters are assigned by
        // exact type.
        builder.AddComponentParameter(60, "AlignItems", (AlignItems?)AlignItems.Center);
        builder.AddComponentParameter(61, "Spacing", 4);
        builder.AddComponentParameter(62, "Class", "pa-8");
        builder.AddComponentParameter(63, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudText>(64);
            stack.AddComponentParameter(65, "Typo", Typo.h6);
            stack.AddComponentParameter(66, "Color", Color.Error);
            stack.AddComponentParameter(67, "ChildContent",
                (RenderFragment)(text => text.AddContent(68, L["PosUnreachable"].Value)));
            stack.CloseComponent();

            stack.OpenComponent<MudText>(70);
            stack.AddComponentParameter(71, "Typo", Typo.body1);
            // The raw API message sits under the localized heading to give detail.
            stack.AddComponentParameter(72, "ChildContent", (RenderFragment)(text => text.AddContent(73, _LoadError)));
            stack.CloseComponent();

            stack.OpenComponent<MudButton>(75);
            stack.AddComponentParameter(76, "Variant", Variant.Filled);
            stack.AddComponentParameter(77, "Color", Color.Primary);
            stack.AddComponentParameter(78, "StartIcon", RefreshIcon);
            stack.AddComponentParameter(79, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(LoadAsync)));
            stack.AddComponentParameter(80, "ChildContent",
                (RenderFragment)(text => text.AddContent(81, L["Retry"].Value)));
            stack.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>Une carte cliquable par indicateur, qui ouvre la feuille du jour.</summary>
    private void BuildIndicators(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(82);
        builder.AddComponentParameter(83, "Spacing", 2);
        builder.AddComponentParameter(84, "Class", "mb-3");
        builder.AddComponentParameter(85, "ChildContent", (RenderFragment)(grid =>
        {
            // Indicators is rebuilt on each render, so the four cards always show current values;
            // the tuple is deconstructed into fresh variables each iteration, so every card's
            // lambdas capture their own label and value.
            foreach (var (label, value) in Indicators)
            {
                grid.OpenComponent<MudItem>(86);
                // On a 12-column grid this gives two cards per row on small screens and all four
                // in one row from md up.
                grid.AddComponentParameter(87, "xs", 6);
                grid.AddComponentParameter(88, "md", 3);
                grid.AddComponentParameter(89, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudPaper>(90);
                    item.AddComponentParameter(91, "Outlined", true);
                    item.AddComponentParameter(92, "Class", "pa-3 cursor-pointer");
                    // Every card opens the day sheet, whatever indicator it shows.
                    item.AddComponentParameter(93, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDay));
                    item.AddComponentParameter(94, "ChildContent", (RenderFragment)(paper =>
                    {
                        paper.OpenComponent<MudText>(95);
                        paper.AddComponentParameter(96, "Typo", Typo.caption);
                        paper.AddComponentParameter(97, "Color", Color.Secondary);
                        paper.AddComponentParameter(98, "ChildContent", (RenderFragment)(text => text.AddContent(99, label)));
                        paper.CloseComponent();

                        paper.OpenComponent<MudText>(101);
                        paper.AddComponentParameter(102, "Typo", Typo.h5);
                        paper.AddComponentParameter(103, "Class", "font-weight-bold");
                        paper.AddComponentParameter(104, "Style", "font-variant-numeric: tabular-nums;");
                        paper.AddComponentParameter(105, "ChildContent", (RenderFragment)(text => text.AddContent(106, value)));
                        paper.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>Boutons d'accès à la feuille du jour et à l'historique.</summary>
    private void BuildShortcuts(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(107);
        builder.AddComponentParameter(108, "Spacing", 2);
        builder.AddComponentParameter(109, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(110);
            // Full width on the smallest screens, two buttons side by side from sm up.
            grid.AddComponentParameter(111, "xs", 12);
            grid.AddComponentParameter(112, "sm", 6);
            grid.AddComponentParameter(113, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudButton>(114);
                item.AddComponentParameter(115, "Variant", Variant.Outlined);
                item.AddComponentParameter(116, "Color", Color.Primary);
                item.AddComponentParameter(117, "FullWidth", true);
                item.AddComponentParameter(118, "StartIcon", DayIcon);
                item.AddComponentParameter(119, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDay));
                item.AddComponentParameter(120, "ChildContent", (RenderFragment)(text => text.AddContent(121, L["OpenDay"].Value)));
                item.CloseComponent();
            }));
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(123);
            grid.AddComponentParameter(124, "xs", 12);
            grid.AddComponentParameter(125, "sm", 6);
            grid.AddComponentParameter(126, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudButton>(127);
                item.AddComponentParameter(128, "Variant", Variant.Outlined);
                // No Color is set here, so this button keeps the component default, unlike the
                // primary day button.
                item.AddComponentParameter(129, "FullWidth", true);
                item.AddComponentParameter(130, "StartIcon", HistoryIcon);
                item.AddComponentParameter(131, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenHistory));
                item.AddComponentParameter(132, "ChildContent", (RenderFragment)(text => text.AddContent(133, L["OpenHistory"].Value)));
                item.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
