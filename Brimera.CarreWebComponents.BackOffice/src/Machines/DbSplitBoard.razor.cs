/*
 * Blazor back-office page that shows the main database and its archive splits, the relay's
 * archiving state, operational alerts, machine diagnostics and the full-backup configuration.
 * Initialization resolves the optional relay and role services, records a permission observation,
 * loads everything through LoadAsync and starts a background loop. Every 30 seconds that loop
 * reloads, but only while the relay state reports a running request. Archive requests,
 * backup-directory edits and maintenance actions each ask for confirmation or input, record an
 * ObservePermission call, call the API and report through the snackbar. Dispose sets a flag and
 * disposes the timer, which ends the loop.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Machines.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Machines;

/// <summary>
/// Tableau de bord Base du temps.<br/>
/// Statut et teneurs (ressource DB_SPLIT) pour tous, suivi de la backup auto avec
/// son chemin (ressource SYSTEM_CONFIGURATION_ITEM), peripherique backup pour les
/// administrateurs. Actualisation automatique (timer) des qu'une demande est active.
/// </summary>
[Authorize]
[Route("/settings/db-split")]
public partial class DbSplitBoard : IDisposable
{
    /// <summary>
    /// Profondeur proposee a l'archivage (en mois) quand aucune base n'indique de date de debut.
    /// </summary>
    private const int MonthsWithoutHistory = 36;

    /// <summary>
    /// Tick period of PollAsync; a tick only reloads while _State.IsRunning is true, so idle pages
    /// make no calls.
    /// </summary>
    private static readonly TimeSpan S_PollInterval = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Keeps the text after the last backslash or slash, e.g. "dir/base.mdf" gives "base.mdf". With
    /// no separator, LastIndexOfAny returns -1 and the whole name is kept; null or empty gives an
    /// empty string.
    /// </summary>
    private static string ShortName(string name) => string.IsNullOrEmpty(name) ? string.Empty
        : name[(name.LastIndexOfAny(['\\', '/']) + 1)..];

    [Inject] private IServiceProvider Services { get; set; } = default!;
    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private IDialogService DialogService { get; set; } = default!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;
    [Inject] private SystemConfigurationStateApiService ConfigApi { get; set; } = default!;
    [Inject] private PosMachineApiService PosMachineApi { get; set; } = default!;
    [Inject] private IPosFeatures Features { get; set; } = default!;
    [Inject] private DbSplitApiService DbSplitApi { get; set; } = default!;
    [Inject] private IStringLocalizer<MachinesText> L { get; set; } = default!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Optional service; when null, state is never loaded, _CanRequest stays false and RequestAsync
    /// returns at once.
    /// </summary>
    private IDbSplitRelay? _Relay;
    private MachineDiagnostics? _Diagnostics;
    private DbSplitState? _State;
    private List<DbSplit> _Bases = [];
    private DbSplitAlert[] _Alerts = [];
    private List<DateTime> _Months = [];
    /// <summary>
    /// Month selected as the end of the archive range; LoadAsync clears it when a reload no longer
    /// offers it.
    /// </summary>
    private DateTime? _LastMonth;
    /// <summary>
    /// Start of the next archive range, set as a side effect of ArchivableMonths and read by
    /// Preview.
    /// </summary>
    private DateTime? _From;
    private bool _CanRequest;
    private bool _Requesting;
    private bool _Loading = true;
    private string? _Error;
    private PeriodicTimer? _Poll;
    private bool _Disposed;
    private BackupSystemConfigurationStateManager? _Backup;
    private bool _IsAdmin;
    private bool _Busy;

    protected override async Task OnInitializedAsync()
    {
        // Resolved through GetService, so a missing registration gives null instead of a failed
        // injection.
        _Relay = Services.GetService(typeof(IDbSplitRelay)) as IDbSplitRelay;
        IBackOfficeRole? role = Services.GetService(typeof(IBackOfficeRole)) as IBackOfficeRole;
        // Short-circuits: without a role service the user is not admin and IsAdminAsync is never
        // called.
        _IsAdmin = role is not null && await role.IsAdminAsync();
        Services.ObservePermission(UserPermission.DbSplit, _IsAdmin, "DbSplit.Access");
        _CanRequest = _Relay is not null && await _Relay.CanRequestAsync();
        await LoadAsync();
        // Not awaited, so the first render is not blocked; the loop lives until Dispose.
        _ = PollAsync();
    }

    private async Task LoadAsync()
    {
        _Error = null;
        ApiResult<DbSplit[]> bases = await DbSplitApi.GetDbSplitsAsync(includeMain: true);
        if (bases.IsSuccess)
        {
            // false sorts before true, so archives come first and the main base last, each group
            // newest end date first.
            _Bases = [.. (bases.Data ?? [])
                .OrderBy(b => b.IsMainDb).ThenByDescending(b => b.EndDate)];
        }
        else
        {
            // On failure _Bases keeps its previous content, and the remaining loads still run.
            _Error = L["Error"] + " : " + bases.ErrorMessage;
        }
        if (_Relay is not null)
        {
            _State = await _Relay.GetStateAsync();
        }
        // Alerts are requested only when the feature is supported; missing data becomes an empty
        // array.
        _Alerts = Features.Supports("split-alerts")
            ? (await DbSplitApi.GetSplitAlertsAsync()).Data ?? []
            : [];
        _Diagnostics = (await PosMachineApi.GetDiagnosticsApiAsync()).Data;
        ApiResult<SystemConfigurationState[]> configStates =
            await ConfigApi.GetPosMachineSystemConfigurationStatesApiAsync(Guid.Empty);
        // The first state whose code matches FullBackup1 is wrapped in a manager. If there is no
        // match or no data, _Backup stays null, and SetBackupDirectoryAsync then reports the
        // backup as unavailable.
        _Backup = configStates.Data?.FirstOrDefault(s => s.SystemConfigurationItemCode ==
            SystemConfigurationItem.FullBackup1.Code) is { } backupState
            ? new BackupSystemConfigurationStateManager(backupState)
            : null;
        _Months = ArchivableMonths();
        // Keeps the user's selection across reloads only while that month is still offered.
        if (_LastMonth is { } last && !_Months.Contains(last))
        {
            _LastMonth = null;
        }
        // Set even after an error, so the page leaves its loading view after the first load.
        _Loading = false;
    }

    /// <summary>
    /// Mois a proposer a l'archivage : du lendemain de la derniere archive (ou du debut
    /// de la base principale) jusqu'au dernier mois complet.
    /// </summary>
    private List<DateTime> ArchivableMonths()
    {
        List<DbSplit> archives = [.. _Bases.Where(b => !b.IsMainDb)];
        // If the latest archive ends on the last day of a month, the next range starts on the
        // first of the following month. With no archive, the range starts at the main base's begin
        // date.
        _From = archives.Count > 0
            ? archives.Max(b => b.EndDate).AddDays(1)
            : _Bases.FirstOrDefault(b => b.IsMainDb)?.BeginDate;
        // With neither an archive nor a main begin date, the list reaches back 36 months from
        // today.
        DateTime begin = _From ?? DateTime.Today.AddMonths(-MonthsWithoutHistory);
        DateTime first = new(begin.Year, begin.Month, 1);
        // The first day of the previous month is the last complete month. If _From falls in the
        // current month, first exceeds last and the list is empty.
        DateTime last = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
        List<DateTime> months = [];
        for (DateTime month = first; month <= last; month = month.AddMonths(1))
        {
            months.Add(month);
        }
        return months;
    }

    private async Task RequestAsync()
    {
        // Both a relay and a selected month are required; otherwise nothing is asked.
        if (_Relay is null || _LastMonth is not { } until)
        {
            return;
        }
        // The message box returns a nullable bool; cancel or close give false or null, and only
        // true proceeds.
        if (await DialogService.ShowMessageBoxAsync(L["Confirm"], Preview(until),
                L["Archive"], cancelText: L["Cancel"]) != true)
        {
            return;
        }
        _Requesting = true;
        _Error = null;
        Services.ObservePermission(UserPermission.DbSplit, true, "DbSplit.Request");
        DbSplitOutcome outcome = await _Relay.RequestAsync(until);
        _Requesting = false;
        if (outcome.Error is not null)
        {
            _Error = outcome.Error;
            return;
        }
        // Storing the returned state lets the next poll tick see IsRunning without waiting for a
        // reload.
        _State = outcome.State;
        Snackbar.Add(L["ArchiveRequested"], Severity.Info);
    }

    /// <summary>Peripherique backup : le chemin (systems_configurations_states).</summary>
    private async Task SetBackupDirectoryAsync()
    {
        if (_Backup is null)
        {
            Snackbar.Add(L["BackupUnavailable"], Severity.Warning);
            return;
        }
        string? directory = await TextPromptDialog.AskAsync(DialogService,
            L["BackupDirectory"], L["BackupDirectoryHint"], _Backup.Peripheric.LocalPath ?? string.Empty);
        // null means the prompt was cancelled; an empty string is accepted and saved as the path.
        if (directory is null)
        {
            return;
        }
        string? previous = _Backup.Peripheric.LocalPath;
        // Synchronize is called after every LocalPath change, both before saving and after
        // restoring.
        _Backup.Peripheric.LocalPath = directory;
        _Backup.Synchronize();
        Services.ObservePermission(UserPermission.DbSplit, true, "DbSplit.BackupDirectory");
        ApiResult<SystemConfigurationState> saved =
            await ConfigApi.SaveSystemConfigurationStateApiAsync(_Backup.SystemConfigurationState);
        if (!saved.IsSuccess)
        {
            // On a failed save the previous path is put back, so the in-memory state matches what
            // was stored.
            _Backup.Peripheric.LocalPath = previous;
            _Backup.Synchronize();
            Snackbar.Add(L["BackupNotSaved", saved.ErrorMessage ?? string.Empty], Severity.Error);
        }
    }

    /// <summary>Compactage de la base principale.</summary>
    private Task ShrinkAsync() => RunAsync(L["ShrinkConfirm"],
        PosMachineApi.ShrinkDatabaseApiAsync, L["ShrinkDone"]);

    /// <summary>Reparation de la base principale.</summary>
    private Task RepairMainAsync() =>
        RunAsync(L["RepairMainConfirm"],
            () => PosMachineApi.RepairDatabaseApiAsync(0), L["RepairMainRequested"]);

    /// <summary>Reparation d'une archive.</summary>
    private Task RepairSplitAsync(DbSplit archive) => RunAsync(L["RepairArchiveConfirm", archive.Name],
        () => DbSplitApi.RepairSplitAsync(archive.DbSplitId), L["RepairArchiveDone", archive.Name]);

    /// <summary>Confirmation, action, message selon le resultat, rechargement.</summary>
    private async Task RunAsync(string question, Func<Task<ApiResult<bool>>> action, string done)
    {
        // Cancelling skips the action and the reload alike.
        if (await DialogService.ShowMessageBoxAsync(L["Confirm"], question, L["Ok"], cancelText: L["Cancel"]) != true)
        {
            return;
        }
        _Busy = true;
        Services.ObservePermission(UserPermission.DbSplit, true, "DbSplit.Maintenance");
        ApiResult<bool> result = await action();
        _Busy = false;
        // Success needs both IsSuccess and Data true; a successful call returning false is
        // reported as a failure with an empty message.
        if (result is { IsSuccess: true, Data: true })
        {
            Snackbar.Add(done, Severity.Success);
        }
        else
        {
            Snackbar.Add(L["ActionFailed", result.ErrorMessage ?? string.Empty], Severity.Error);
        }
        // Reloads whatever the outcome, so the lists reflect the action's effect.
        await LoadAsync();
    }

    /// <summary>Rafraichit l'affichage tant qu'une demande est active.</summary>
    private async Task PollAsync()
    {
        // If the component was disposed before this runs, no timer is created.
        if (_Disposed)
        {
            return;
        }
        _Poll = new PeriodicTimer(S_PollInterval);
        // Returns false once the timer is disposed, which ends the loop.
        while (await _Poll.WaitForNextTickAsync())
        {
            if (_State?.IsRunning == true)
            {
                await LoadAsync();
                // InvokeAsync queues the re-render on the component's dispatcher, since the loop
                // runs apart from any UI event.
                await InvokeAsync(StateHasChanged);
            }
        }
    }

    /// <summary>
    /// Full month name and four-digit year in the current culture.
    /// </summary>
    private static string MonthName(DateTime month) => month.ToString("MMMM yyyy", System.Globalization.CultureInfo.CurrentCulture);

    /// <summary>Taille en octets affichee en unites pertinentes.</summary>
    private static string Bytes(long bytes) => bytes < 1024L * 1024 * 1024
        ? $"{bytes / (1024.0 * 1024):N0} Mo"
        : $"{bytes / (1024.0 * 1024 * 1024):N1} Go";

    /// <summary>Etat visible d'une ligne, derive des drapeaux.</summary>
    private string MonthState(DbSplit split) => split.IsMainDb
        ? L["MainDb"]
        : DbSplitFlagHelper.GetMonthState(split) switch
        {
            EDbSplitMonthState.Planned => L["MonthPlanned"],
            EDbSplitMonthState.InProgress => L["MonthInProgress"],
            EDbSplitMonthState.Purged => L["MonthPurged"],
            EDbSplitMonthState.Waiting => L["MonthWaiting"],
            EDbSplitMonthState.Missing => L["MonthMissing"],
            EDbSplitMonthState.Altered => L["MonthAltered"],
            _ => L["MonthPlaced"]
        };

    /// <summary>Gravite visible d'un message d'exploitation.</summary>
    private static Severity AlertSeverity(DbSplitAlert alert) =>
        alert.Code is "SplitMissing" or "SplitAltered" or "SplitPastLossesCheck"
        or "SplitDbHealth" or "SplitDbVerify" ? Severity.Error : Severity.Warning;

    /// <summary>
    /// With a known start, the preview names the range from _From's month to the chosen month;
    /// otherwise it only names the end month.
    /// </summary>
    private string Preview(DateTime until) => _From is { } from
        ? L["ArchivePreview", MonthName(from), MonthName(until)]
        : L["ArchivePreviewAll", MonthName(until)];

    /// <summary>
    /// "Done" shows success and "TimedOut" shows error; any other value, including "Requested",
    /// shows info.
    /// </summary>
    private static Severity StateSeverity(DbSplitState state) => state.State switch
    {
        "Done" => Severity.Success,
        "TimedOut" => Severity.Error,
        _ => Severity.Info
    };

    /// <summary>
    /// Missing month, requester or request time each show as "N/A".
    /// </summary>
    private string StateText(DbSplitState state)
    {
        string month = state.LastMonth is { } lastMonth ? MonthName(lastMonth) : "N/A";
        string by = state.RequestedBy ?? "N/A";
        string at = state.RequestedAt?.ToLocalTime().ToString("g") ?? "N/A";
        // Any state other than "Requested" or "Done" uses the timed-out text with the error.
        // "Done" falls back to the request time when FinishedAt is missing.
        return state.State switch
        {
            "Requested" => L["StateRunning", month, by, at],
            "Done" => L["StateDone", month, by, state.FinishedAt?.ToLocalTime().ToString("g") ?? at],
            _ => L["StateTimedOut", month, state.Error ?? string.Empty]
        };
    }

    public void Dispose()
    {
        // The flag stops PollAsync from creating a timer if it has not started yet.
        _Disposed = true;
        _Poll?.Dispose();
    }
}
