/*
 * Fetches paged log events, machine diagnostics and the application version through two injected
 * API services, with each call run through the inherited MesureAsync under a short text label. On
 * failure, the log and diagnostic calls write a message to LastError and return an empty result or
 * null. The version call reports nothing on failure.
 */
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace SelvoLio.Views.BlazorShared;

/// <summary>
/// Journal et diagnostic machine, via les API universals — le chemin universel est seul autorisé
/// (plus d'accès SQL dans SelvoLio).
/// </summary>
public sealed class ApiSystemSource : ApiAdminSource
{
    /// <summary>
    /// Passed to DefaultFilters, 7 gives a window from midnight seven days ago to midnight
    /// tomorrow, so today plus the seven previous days.
    /// </summary>
    public const int DefaultDays = 7;

    private readonly LogApiService        _LogApi;
    private readonly PosMachineApiService _MachineApi;

    public ApiSystemSource(LogApiService logApi, PosMachineApiService machineApi, ICacheService cacheService)
        : base(cacheService)
    {
        _LogApi     = logApi;
        _MachineApi = machineApi;
    }

    /// <summary>Une fenêtre de <paramref name="days"/> jours qui se termine à la fin de la journée.</summary>
    public static LogFilters DefaultFilters(int days) => new()
    {
        BeginDate            = DateTime.Today.AddDays(-days),
        EndDate              = DateTime.Today.AddDays(1),
        UserConnectionLog    = true,
        AppLog               = true,
        SalesOrderLog        = true,
        CashInLog            = true,
        CashDrawerLog        = true,
        CancellationLog      = true,
        CashAutomateLog      = true
    };

    public async Task<LogResult> GetLogsAsync(int pageSize, int skipRows, LogFilters filters)
    {
        // The label holds the 1-based page number: skipRows 40 with pageSize 20 gives "journal 3".
        // Math.Max turns a pageSize of 0 into a divisor of 1, which avoids a division by zero.
        ApiResult<LogResult> result = await MesureAsync($"journal {skipRows / Math.Max(pageSize, 1) + 1}", () => _LogApi.GetLogEventsAsync(pageSize, skipRows, filters));
        if (result.IsSuccess && result.Data is not null)
            return result.Data;

        // A success with null Data has no ErrorMessage, so it is reported as "réponse vide".
        LastError = $"journal : {result.ErrorMessage ?? "réponse vide"}";
        // An empty page is returned instead of null, so callers can render the list without a null
        // check.
        return new LogResult { Logs = [], TotalCount = 0 };
    }

    public async Task<MachineDiagnostics?> GetDiagnosticsAsync()
    {
        ApiResult<MachineDiagnostics> result = await MesureAsync("diagnostic", _MachineApi.GetDiagnosticsApiAsync);
        if (result.IsSuccess && result.Data is not null)
            return result.Data;

        LastError = $"diagnostic : {result.ErrorMessage ?? "réponse vide"}";
        return null;
    }

    public async Task<string?> GetAppVersionAsync()
    {
        ApiResult<string> result = await MesureAsync("version", _MachineApi.GetAppVersionApiAsync);
        // Unlike the other calls, a failure here leaves LastError unchanged.
        return result.IsSuccess ? result.Data : null;
    }
}
