/*
 * Diagnostics page that, once access is granted, runs a fixed sequence of API checks right after
 * its first render and lists each outcome. When the gate denies access, initialization signals
 * not-found and leaves _Allowed false, which also stops the render hook from starting tests.
 * RunAllTestsAsync awaits each check through RunTestAsync, which adds a TestResult, times the
 * delegate, turns any exception into a failed entry and re-renders after each change.
 */
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.Components.Layout;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;
using System.Diagnostics;

namespace Brimera.CarreWebComponents.Components.Pages.Debug;

/// <summary>
/// Hub de diagnostic.
/// Lance automatiquement tous les tests au chargement.
/// </summary>
[Authorize]
[Layout(typeof(MainLayout))]
public partial class DebugHub : ComponentBase
{
    [Inject] private NavigationOrchestratorService NavOrchestrator { get; set; } = null!;
    [Inject] private ILogger<DebugHub> Logger { get; set; } = null!;
    [Inject] private SalesOrderApiService SalesOrderApiService { get; set; } = null!;
    [Inject] private ConfigApiService ConfigApiService { get; set; } = null!;
    [Inject] private IPosMachineContext PosMachineContext { get; set; } = null!;
    [Inject] private NavigationManager NavManager { get; set; } = null!;
    [Inject] private IServiceProvider Services { get; set; } = null!;

    private bool _Allowed;

    // ===========================
    // ÉTAT
    // ===========================

    private readonly List<TestResult> _Tests = new();
    private bool _IsRunning;

    // ===========================
    // CYCLE DE VIE
    // ===========================

    protected override async Task OnInitializedAsync()
    {
        _Allowed = DebugPageGate.IsAllowed(Services);
        if (!_Allowed)
        {
            NavManager.NotFound();
            return;
        }
        // Navigation is initialized only for allowed users, because a denied user returns before
        // this line.
        await NavOrchestrator.InitializeAsync();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Tests start only on the first render, so the StateHasChanged calls made while they run
        // do not start them again.
        if (!firstRender || !_Allowed)
        {
            return;
        }
        // ✅ Lance automatiquement les tests au premier rendu
        await RunAllTestsAsync();
    }

    // ===========================
    // TESTS
    // ===========================

    private async Task RunAllTestsAsync()
    {
        // Clearing the list and setting the running flag before the first await lets the page show
        // the busy state right away.
        _Tests.Clear();
        _IsRunning = true;
        StateHasChanged();

        // Checks run one after another, and since RunTestAsync catches every exception, a failed
        // first check does not stop the second.
        await RunTestAsync("ConfigObject (GetConfigObjectAsync)", async () =>
        {
            var Result = await ConfigApiService.GetConfigObjectAsync();
            // A failed result is thrown as an exception so that RunTestAsync records it as a
            // failure with its message.
            if (!Result.IsSuccess)
            {
                throw new InvalidOperationException(Result.ErrorMessage ?? "Échec sans message");
            }
            var Config = Result.Data;
            return $"Version={Config?.Version} | RenriLiaVersion={ApplicationObjects.SystemConfig.RenriLiaVersion}";
        });

        await RunTestAsync("SalesOrder — Commandes actives", async () =>
        {
            var Result = await SalesOrderApiService.GetActiveSalesOrdersApiAsync();
            if (!Result.IsSuccess)
            {
                throw new InvalidOperationException(Result.ErrorMessage ?? "Échec sans message");
            }
            // A null list counts as zero orders rather than an error.
            var Count = Result.Data?.Count ?? 0;
            return $"Réponse OK — {Count} commande(s) active(s)";
        });

        _IsRunning = false;
        StateHasChanged();
    }

    private async Task RunTestAsync(string name, Func<Task<string>> test)
    {
        // The entry is added before the delegate runs so the page shows it as running, and the
        // same object is then filled in.
        var Entry = new TestResult { Name = name, IsRunning = true };
        _Tests.Add(Entry);
        StateHasChanged();

        var Sw = Stopwatch.StartNew();
        try
        {
            Entry.Detail = await test();
            Entry.IsSuccess = true;
        }
        catch (Exception Ex)
        {
            Entry.IsSuccess = false;
            Entry.Detail = Ex.Message;
            Logger.LogWarning(Ex, "[DebugHub] Test '{Name}' échoué", name);
        }
        finally
        {
            // Stopping in finally records the elapsed time on both success and failure.
            Sw.Stop();
            Entry.ElapsedMs = Sw.ElapsedMilliseconds;
            Entry.IsRunning = false;
        }

        StateHasChanged();
    }

    // ===========================
    // NAVIGATION
    // ===========================

    private async Task GoBack()
    {
        await NavOrchestrator.GoBackAsync();
    }

    // ===========================
    // MODÈLE
    // ===========================

    private sealed class TestResult
    {
        public required string Name { get; set; }
        public bool IsRunning { get; set; }
        public bool IsSuccess { get; set; }
        /// <summary>
        /// Stays null until the test finishes.
        /// </summary>
        public long? ElapsedMs { get; set; }
        public string Detail { get; set; } = string.Empty;
    }
}
