using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimera.CarreWebComponents.BackOffice.Reports;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Lecture directe de l'activité du jour sur la caisse.
/// </summary>
public sealed class LiveStatsSource
{
    /// <summary>
    /// Built from the API services supplied; ForStore restricts them to StoreRoutes.
    /// </summary>
    private readonly RealTimeDataApiService realTimeService;
    private readonly StatApiService statService;
    private readonly ILogger<LiveStatsSource> logger;
    public static readonly TimeSpan RefreshEvery = TimeSpan.FromSeconds(45);

    public static readonly TimeSpan BreakdownRefreshEvery = TimeSpan.FromMinutes(3);
    /// <summary>
    /// Default number of products requested when no comparison day is asked for.
    /// </summary>
    public const int TopProducts = 50;

    /// <summary>Les seules routes que la source directe d'une boutique peut appeler.</summary>
    public static readonly IReadOnlySet<string> StoreRoutes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "/RealTimeData/RealTimeData", "/BusinessEntity/CurrentBusinessEntityHeader", "/Stat/MonthSummaries",
    };

    /// <summary>Raison rendue quand le chien de garde (<see cref="Brimera.CarreWebComponents.BackOffice.Shell.BoundedLoad"/>)
    /// a dépassé son délai.</summary>
    public const string TimedOut = "timeout";


    public LiveStatsSource(RealTimeDataApiService realTime, StatApiService stat, ILogger<LiveStatsSource> logger)
    {
        this.realTimeService = realTime;
        this.statService = stat;
        this.logger = logger;
    }

    /// <summary>La source directe d'une boutique, en lecture seule sur ses routes.</summary>
    public static LiveStatsSource ForStore(IUniversalApiService store, ILogger<LiveStatsSource> logger)
    {
        // Wraps the store API so that only the three routes in StoreRoutes can be called, matched
        // without regard to case.
        ReadOnlyUniversalApi readOnly = new(store, StoreRoutes);
        return new LiveStatsSource(new RealTimeDataApiService(readOnly), new StatApiService(readOnly), logger);
    }

    /// <summary>L'activité de la journée. Sans instantané si la caisse ne la rend pas.</summary>
    public async Task<LiveRead<LiveSnapshot>> ReadAsync(CancellationToken cancellationToken = default)
    {
        // Cancellation is checked only before the call; once the request has left, an
        // OperationCanceledException is let through by the filter below rather than turned into a
        // reason.
        cancellationToken.ThrowIfCancellationRequested();
        try
        {
            // The token is not passed to the service, so a slow till is not interrupted here; only
            // the caller's own bounds can stop waiting.
            ApiResult<RealTimeData> response = await realTimeService.GetRealTimeDataAsync();
            if (!response.IsSuccess || response.Data is not { } data)
            {
                logger.LogWarning("Direct : la caisse n'a pas rendu l'activité du jour ({Reason}).", response.ErrorMessage);
                // A failure always carries a non-null reason, possibly empty, so callers can tell
                // it from success, whose reason is null.
                return new LiveRead<LiveSnapshot>(null, response.ErrorMessage ?? "");
            }

            return new LiveRead<LiveSnapshot>(LiveSnapshot.Of(data, DateTime.Now), null);
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            logger.LogWarning(exception, "Direct : lecture de l'activité du jour impossible.");
            return new LiveRead<LiveSnapshot>(null, exception.Message);
        }
    }

    /// <summary>Les heures de la journée demandée. Null si la caisse ne les rend pas.</summary>
    public async Task<IReadOnlyList<HourSummary>?> ReadDayHoursAsync(DateTime day, CancellationToken cancellationToken = default)
    {
        BoundedLoadResult<List<HourSummary>> result = await BoundedLoad.RunAsync(async () =>
        {
            cancellationToken.ThrowIfCancellationRequested();
            ApiResult<MonthSummariesResult> response = await statService.GetMonthSummariesAsync(new MonthSummariesFilter
            {
                Windows = new List<DateWindow> { new() { BeginDate = day.Date, EndDate = day.Date } },
                WithHours = true,
            });

            // Only a single window whose hours list has exactly 24 entries counts as a usable day;
            // any other shape yields null, just like a failed call.
            return response is { IsSuccess: true }
                && response.Data is { Windows: { Count: 1 } windows } && windows[0] is { Hours.Count: 24 } day0
                    ? day0.Hours
                    : null;
        });

        // Hors délai comme en l'absence de données : le prévisionnel du jour reste en N/A.
        if (!result.Succeeded || result.Value == null)
        {
            logger.LogInformation("Direct : heures de S-1 non rendues, prévisionnel du jour en N/A ({Reason}).",
                result.TimedOut ? TimedOut : result.Error?.Message);
        }

        // A timeout or a thrown error returns null even when a value was logged above, so callers
        // see one outcome for every failure.
        return result.Succeeded ? result.Value : null;
    }

    /// <summary>
    /// Les répartitions du jour en un seul appel — heures, types de vente, modes de règlement, produits et, sur
    /// demande, salariés. <paramref name="withPaidDay"/> ajoute le même jour de la semaine précédente et les
    /// articles offerts.
    /// </summary>
    public async Task<LiveRead<LiveBreakdown>> ReadBreakdownAsync(bool withUsers, bool withPaidDay = false, CancellationToken cancellationToken = default)
    {
        // Chien de garde : si la caisse est hors service, le délai empêche l’appelant de rester en attente ;
        // elle restera muette, mais son tableau de bord ne le sera pas avec elle.
        BoundedLoadResult<LiveRead<LiveBreakdown>> result = await BoundedLoad.RunAsync(
            () => ReadBreakdownUnboundedAsync(withUsers, withPaidDay, cancellationToken));

        // A timeout takes precedence and returns the TimedOut reason; otherwise a thrown error has
        // no value and falls back to its message, or to an empty reason.
        return result.TimedOut
            ? new LiveRead<LiveBreakdown>(null, TimedOut)
            : result.Value ?? new LiveRead<LiveBreakdown>(null, result.Error?.Message ?? "");
    }

    private async Task<LiveRead<LiveBreakdown>> ReadBreakdownUnboundedAsync(bool withUsers, bool withPaidDay, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        // Read once so the day, the snapshot time and the current hour passed to the comparison
        // all agree, even across midnight.
        DateTime now = DateTime.Now;
        DateTime day = now.Date;
        try
        {
            MonthSummariesFilter filter = new()
            {
                Windows = new List<DateWindow> { new() { BeginDate = day, EndDate = day } },
                WithHours = true, WithSalesTypes = true, WithPayments = true,
                WithProducts = true, WithUsers = withUsers, TopProducts = withPaidDay ? 0 : TopProducts,
                WithToday = true, WithOffered = withPaidDay,
            };
            if (withPaidDay)
            {
                // S-1 : le même jour de la semaine précédente, demandé dans le même appel.
                filter.Windows.Add(new() { BeginDate = day.AddDays(-7), EndDate = day.AddDays(-7) });
            }
            ApiResult<MonthSummariesResult> response = await statService.GetMonthSummariesAsync(filter);
            IReadOnlyList<WindowSummary>? windows = response.Data?.Windows;
            // The result must hold one window per requested window, so windows[1] exists exactly
            // when the previous-week day was asked for.
            if (!response.IsSuccess || windows?.Count != filter.Windows.Count)
            {
                logger.LogWarning("Direct : répartitions du jour absentes ou incomplètes ({Reason}).", response.ErrorMessage);
                return new LiveRead<LiveBreakdown>(null, response.ErrorMessage ?? "");
            }
            WindowSummary? daySummary = windows[0];
            // Each requested breakdown must be present, and every day needs 24 hours; a partial
            // answer is rejected whole rather than shown half-empty.
            if (daySummary is not { Hours.Count: 24, SalesTypes: not null, Payments: not null, Products: not null }
                || (withUsers && daySummary.Users is null)
                || (withPaidDay && windows[1]?.Hours is not { Count: 24 }))
            {
                logger.LogWarning("Direct : répartitions du jour absentes ou incomplètes ({Reason}).", response.ErrorMessage);
                return new LiveRead<LiveBreakdown>(null, response.ErrorMessage ?? "");
            }

            // Avec la journée comparée, les articles sont classés par chiffre d'affaires décroissant.
            IEnumerable<ProductSummary> productsByRevenue = withPaidDay
                ? daySummary.Products.OrderByDescending(p => p.Ttc)
                : daySummary.Products;
            IReadOnlyList<StatPoint> hours = StatsMath.HourPoints(daySummary.Hours);

            return new LiveRead<LiveBreakdown>(
                new LiveBreakdown(
                    hours,
                    StatsMath.Named(daySummary.SalesTypes, 0),
                    StatsMath.Named(daySummary.Payments, 0),
                    withUsers ? StatsMath.Named(daySummary.Users!, 0) : Array.Empty<StatPoint>(),
                    productsByRevenue.Select(p => new StatPoint(p.Label ?? p.Code ?? "?", p.Ttc, (int)Math.Round(p.Qty), false)).ToArray(),
                    now,
                    withPaidDay ? LivePaidDay.Of(daySummary, windows[1], now.Hour + 1) : null,
                    daySummary.Total.Ttc), null);
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            logger.LogWarning(exception, "Direct : lecture des répartitions du jour impossible.");
            return new LiveRead<LiveBreakdown>(null, exception.Message);
        }
    }
}
