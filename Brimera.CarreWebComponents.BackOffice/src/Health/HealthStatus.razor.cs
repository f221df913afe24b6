/*
 * Shows the back office health page: on first render it loads a health report through the API
 * service, and a button asks the server to rebuild it through HealthRebuild.RunAsync. The loading,
 * rebuilding, message, severity and report fields are the only state, and each render reads them
 * to choose between a progress bar, an alert, the report table or a "no report" notice. The render
 * tree is built by hand; its sequence numbers follow one shared ascending order across all the
 * helper methods. Dispose cancels the shared token, so any load or rebuild still pending stops
 * without touching the fields.
 */
using Brimera.Blazor.Core;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Health.Resources;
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

namespace Brimera.CarreWebComponents.BackOffice.Health;

[Authorize]
[Route("/health")]
public class HealthStatus : ComponentBase, IDisposable
{
    private const string BackIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

    private const string PointIcon =
        "<path d=\"M24 24H0V0h24v24z\" fill=\"none\"/><circle cx=\"12\" cy=\"12\" r=\"8\"/>";

    /// <summary>
    /// Lives as long as the component and is cancelled only in Dispose, which lets pending awaits
    /// tell that the page has gone away.
    /// </summary>
    private readonly CancellationTokenSource _Cancellation = new();

    private HealthReport? _Report;
    /// <summary>
    /// Starts true so the first render shows the progress bar and a disabled button before
    /// OnInitializedAsync finishes.
    /// </summary>
    private bool _Loading = true;
    private bool _Rebuilding;
    private string? _Message;
    private Severity _Severity;

    [Inject]
    private NavigationOrchestratorService Navigation { get; set; } = default!;

    [Inject]
    private HealthApiService Api { get; set; } = default!;

    [Inject]
    private IStringLocalizer<HealthText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;

    protected override async Task OnInitializedAsync()
    {
        // The token is read before the await because reading Token after Dispose throws
        // ObjectDisposedException.
        CancellationToken cancellation = _Cancellation.Token;
        TechnicalServices.ApiResult<HealthReport> result = await Api.GetReportAsync();
        // If the page was disposed during the call, this throws and leaves every field untouched.
        cancellation.ThrowIfCancellationRequested();

        if (result.IsSuccess)
            _Report = result.Data;
        else
        {
            _Message = L["Unreachable"];
            _Severity = Severity.Error;
        }

        _Loading = false;
    }

    private async Task RebuildAsync()
    {
        // Blocks a second rebuild while one is running or before the first load ends, even if a
        // click arrives before the button re-renders as disabled.
        if (_Loading || _Rebuilding)
            return;

        _Rebuilding = true;
        // Clears the previous alert so an old warning does not stay on screen during the new run.
        _Message = null;

        try
        {
            // Passes the current report date, or null when there is none, with a five-second span,
            // the count 12 and the page's token.
            HealthRebuildResult result = await HealthRebuild.RunAsync(
                Api, _Report?.Date,
                TimeSpan.FromSeconds(5), 12, _Cancellation.Token);

            // Any state not listed here leaves the report and message unchanged, so the old report
            // stays visible.
            switch (result.State)
            {
                case HealthRebuildState.Done:
                    _Report = result.Report;
                    break;

                case HealthRebuildState.Refused:
                    _Message = result.Reason;
                    _Severity = Severity.Warning;
                    break;

                case HealthRebuildState.Running:
                    _Message = L["Slow"];
                    _Severity = Severity.Info;
                    break;
            }
        }
        catch (OperationCanceledException) when (_Cancellation.IsCancellationRequested)
        {
        }
        finally
        {
            // Runs on every path so the button is enabled again even after an exception.
            _Rebuilding = false;
        }
    }

    /// <summary>
    /// Unknown falls through to Default, and the table also greys out its icon.
    /// </summary>
    private static Color StateColor(EHealthState state) => state switch
    {
        EHealthState.Ok => Color.Success,
        EHealthState.Warning => Color.Warning,
        EHealthState.Error => Color.Error,
        _ => Color.Default,
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers must stay constant and in source order so the diff can match frames
        // between renders; new elements need fresh numbers.
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["Title"].Value)));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n\r\n");
        builder.OpenComponent<AppContent>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildContent);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageHeader>(6);
        builder.AddComponentParameter(7, "Title", L["Title"].Value);
        builder.AddAttribute(8, "LeftSection", (RenderFragment)BuildBackButton);
        builder.CloseComponent();
        builder.AddMarkupContent(13, "\r\n\r\n    ");

        builder.OpenComponent<MudButton>(14);
        builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RebuildAsync));
        // Mirrors the guard in RebuildAsync.
        builder.AddComponentParameter(16, "Disabled", _Loading || _Rebuilding);
        builder.AddComponentParameter(17, "Color", Color.Primary);
        builder.AddComponentParameter(18, "Variant", Variant.Filled);
        builder.AddComponentParameter(19, "Class", "ma-3 flex-shrink-0");
        builder.AddAttribute(20, "ChildContent", (RenderFragment)(text => text.AddContent(21, L["Rebuild"].Value)));
        builder.CloseComponent();

        if (_Loading || _Rebuilding)
        {
            builder.OpenComponent<MudProgressLinear>(22);
            builder.AddComponentParameter(23, "Color", Color.Primary);
            builder.AddComponentParameter(24, "Indeterminate", true);
            builder.CloseComponent();

            // The "running" text appears only during a rebuild, not during the first load.
            if (_Rebuilding)
            {
                builder.OpenComponent<MudText>(25);
                builder.AddComponentParameter(26, "Class", "mx-3");
                builder.AddAttribute(27, "ChildContent", (RenderFragment)(text => text.AddContent(28, L["Running"].Value)));
                builder.CloseComponent();
            }
        }

        if (_Message != null)
        {
            // The lambda runs later, when MudAlert renders, so it captures this copy instead of
            // reading the field, which a rebuild may have cleared by then.
            string message = _Message;
            builder.OpenComponent<MudAlert>(29);
            builder.AddComponentParameter(30, "Severity", _Severity);
            builder.AddComponentParameter(31, "Class", "ma-3");
            builder.AddAttribute(32, "ChildContent", (RenderFragment)(alert => alert.AddContent(33, message)));
            builder.CloseComponent();
        }

        // Local copy for the same reason: the table and title lambdas run after this method
        // returns.
        HealthReport? report = _Report;
        if (report != null)
        {
            builder.OpenComponent<MudText>(34);
            builder.AddComponentParameter(35, "Typo", Typo.h6);
            builder.AddComponentParameter(36, "Class", "ma-3");
            // "g" is the general short date and time pattern of the current culture, inserted as
            // the localized string's argument.
            builder.AddAttribute(37, "ChildContent", (RenderFragment)(text => text.AddContent(38, L["ReportOf", report.Date.ToString("g")].Value)));
            builder.CloseComponent();
            builder.AddMarkupContent(39, "\r\n        ");

            builder.OpenComponent<MudSimpleTable>(40);
            builder.AddComponentParameter(41, "Dense", true);
            builder.AddComponentParameter(42, "Class", "mx-3 overflow-auto");
            builder.AddAttribute(43, "ChildContent", (RenderFragment)(table => BuildTable(table, report)));
            builder.CloseComponent();
        }
        else if (!_Loading && _Message == null)
        {
            builder.OpenComponent<MudAlert>(65);
            builder.AddComponentParameter(66, "Severity", Severity.Info);
            builder.AddComponentParameter(67, "Class", "ma-3");
            builder.AddAttribute(68, "ChildContent", (RenderFragment)(alert => alert.AddContent(69, L["NoReport"].Value)));
            builder.CloseComponent();
        }
    }

    private void BuildBackButton(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HeaderButton>(9);
        builder.AddComponentParameter(10, "Icon", BackIcon);
        builder.AddComponentParameter(11, "Label", L["Back"].Value);
        // The callback is bound to this component, so the page re-renders after the navigation
        // task completes.
        builder.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
        builder.CloseComponent();
    }

    private void BuildTable(RenderTreeBuilder builder, HealthReport report)
    {
        builder.OpenElement(44, "thead");
        builder.OpenElement(45, "tr");
        builder.OpenElement(46, "th");
        builder.AddContent(47, L["Label"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(48, "\r\n                    ");
        builder.OpenElement(49, "th");
        builder.AddContent(50, L["Message"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(51, "\r\n            ");

        builder.OpenElement(52, "tbody");
        // A null Points list renders an empty body, and null entries are skipped, leaving no blank
        // rows.
        foreach (HealthPoint? point in report.Points ?? Array.Empty<HealthPoint>())
        {
            if (point == null)
                continue;

            builder.OpenElement(53, "tr");
            builder.OpenElement(54, "td");
            builder.OpenComponent<MudIcon>(55);
            builder.AddComponentParameter(56, "Icon", PointIcon);
            builder.AddComponentParameter(57, "Size", Size.Small);
            builder.AddComponentParameter(58, "Color", StateColor(point.State));
            // A null class leaves the attribute unset, so only Unknown points get the disabled
            // look.
            builder.AddComponentParameter(59, "Class", point.State == EHealthState.Unknown ? "mud-text-disabled" : null);
            builder.CloseComponent();
            builder.AddMarkupContent(60, "\r\n                                ");
            builder.AddContent(61, point.Label);
            builder.CloseElement();
            builder.AddMarkupContent(62, "\r\n                            ");
            builder.OpenElement(63, "td");
            builder.AddContent(64, point.Message);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    public void Dispose()
    {
        // Cancel comes before Dispose so awaits still in progress see the cancellation and stop.
        _Cancellation.Cancel();
        _Cancellation.Dispose();
    }
}
