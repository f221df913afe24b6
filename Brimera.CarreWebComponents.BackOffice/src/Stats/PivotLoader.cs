using Brimera.Dtos;
using Brimera.Objects;
using Brimera.Objects.Analysis;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Brimera.Objects.Services.ApiServices;
using Brimera.CarreWebComponents.BackOffice.Stats.Resources;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Charge en mémoire les données d'un pivot : export brut s'il est disponible
/// (vraies lignes, la moindre interprétation est possible), sinon lignes agrégées déjà résumées.
/// </summary>
public sealed class PivotLoader(ExportApiService export, GroupDataApiService groups, ILogger<PivotLoader> logger, IStatsPivotLimits limits = null, IStringLocalizer<StatsText> text = null)
{
    /// <summary>
    /// Without limits injected, a period of up to 31 days reads in one request; anything longer
    /// goes month by month or is refused.
    /// </summary>
    public int MaxDays => limits?.MaxDays ?? 31;

    public bool RawAllowed => limits?.RawAllowed ?? true;

    public bool LongPeriodsAllowed => limits?.LongPeriodsAllowed ?? true;

    /// <summary>
    /// Ceiling on rows gathered across months; the check runs after each month is added, so the
    /// list may exceed it by one month before the load gives up.
    /// </summary>
    public int MaxLongRows => limits?.MaxLongRows ?? 500_000;

    /// <summary>Faux tant que les récentes tentatives d'export brut ont échoué (backoff).</summary>
    public bool RawAvailable => RawAllowed && DateTime.UtcNow >= _RawUnavailableUntil;

    public async Task<PivotLoad> LoadAsync(
        string dataSetKey, DateTime begin, DateTime end, CancellationToken cancellationToken = default, IProgress<PivotProgress> progress = null)
    {
        cancellationToken.ThrowIfCancellationRequested();
        _LastFailure = null;
        begin = begin.Date;
        end = end.Date;
        // An inverted range is a failure with an empty error rather than null, so the screen shows
        // no specific cause.
        if (end < begin) return new PivotLoad(null, "");

        var days = (end - begin).Days + 1;
        // With long periods allowed, the hard ceiling is 366 days, so a leap year still fits;
        // otherwise the raw ceiling itself is the limit.
        if (days > (LongPeriodsAllowed ? 366 : MaxDays)) return new PivotLoad(null, null, PeriodTooLong: true);

        var dataSet = PivotCatalog.Find(dataSetKey);

        // Au-delà du plafond d'export brut, les mois passent un à un et l'opérateur voit défiler
        // le chargement, au lieu d'un écran figé.
        if (days > MaxDays) return await LoadMonthByMonthAsync(dataSet, begin, end, cancellationToken, progress);

        // Sans repli agrégé, l'export brut tout seul ; avec un repli, il passe en priorité tant
        // qu'il n'a pas récemment échoué.
        var hasFallback = dataSet.Aggregated != null;
        // The backoff only matters when there is an aggregated fallback; a data set without one
        // always retries the raw export, because nothing else could answer.
        if (hasFallback ? RawAvailable : RawAllowed)
        {
            var rows = await TryAsync(() => ReadRawAsync(dataSet, begin, end));
            if (rows != null) return new PivotLoad(new PivotRows(rows, true, dataSet.Key, begin, end), null);
            // Les agrégés prennent le relais maintenant et les prochains chargements aussi. Sans
            // repli, la caisse dit pourquoi, et l'écran retentera.
            if (hasFallback) _RawUnavailableUntil = DateTime.UtcNow + S_RawRetry;
        }

        // Reached after a raw failure or while raw is disallowed or in backoff; without a fallback
        // there is nothing else to try.
        if (!hasFallback) return new PivotLoad(null, _LastFailure ?? "");

        var cheap = await TryAsync(() => ReadAggregatedAsync(dataSet, begin, end));
        return cheap != null ? new PivotLoad(new PivotRows(cheap, false, dataSet.Key, begin, end), null) : new PivotLoad(null, _LastFailure ?? "");
    }

    private static readonly TimeSpan S_RawRetry = TimeSpan.FromMinutes(5);

    // Délai d'attente d'une lecture de l'export brut ou des lignes agrégées.
    private static readonly TimeSpan S_ReadTimeout = TimeSpan.FromMinutes(2);

    /// <summary>Plus proche cause d'un repli, pour la ligne du message d'état.</summary>
    private string _LastFailure;

    /// <summary>Avant la date, l'export brut n'est plus retenté : il rendait déjà refus ou délai.</summary>
    private DateTime _RawUnavailableUntil;

    /// <summary>
    /// Fenêtres des mois couverts par une période (bornes incluses, datées au jour près) : la
    /// première part du jour demandé, la dernière s'arrête à la dernière date.
    /// </summary>
    public static IReadOnlyList<(DateTime Begin, DateTime End)> MonthWindows(DateTime begin, DateTime end)
    {
        var windows = new List<(DateTime, DateTime)>();
        var cursor = begin.Date;

        while (cursor <= end.Date)
        {
            // The window ends at the earlier of the month's last day and the period's last day.
            // For 15 Jan to 10 Mar this gives 15–31 Jan, 1–29 Feb in a leap year, and 1–10 Mar.
            windows.Add((cursor, new[] { new DateTime(cursor.Year, cursor.Month, 1).AddMonths(1).AddDays(-1), end.Date }.Min()));
            // Stepping from the first of the month keeps every later window starting on day 1,
            // whatever day the period began on.
            cursor = new DateTime(cursor.Year, cursor.Month, 1).AddMonths(1);
        }

        return windows;
    }

    /// <summary>
    /// Tous les mois de la période, chargés l'un après l'autre, l'avancement reporté entre deux.
    /// Abandonné si l'opérateur quitte l'écran, si les lignes dépassent le plafond, ou si un mois
    /// échoue (l'écran nomme alors la raison).
    /// </summary>
    private async Task<PivotLoad> LoadMonthByMonthAsync(PivotDataSet dataSet, DateTime begin, DateTime end, CancellationToken cancellationToken, IProgress<PivotProgress> progress)
    {
        // Long periods rely on the raw export only; the aggregated lines are never split by month.
        if (!RawAllowed) return new PivotLoad(null, "");

        var windows = MonthWindows(begin, end);
        var rows = new List<IPivotRow>();

        for (var month = 0; month < windows.Count; month++)
        {
            // Progress is reported before each month, so the screen shows the month being read and
            // the rows loaded so far, then a final report once all months are done.
            progress?.Report(new PivotProgress(month + 1, windows.Count, rows.Count));
            cancellationToken.ThrowIfCancellationRequested();
            var (first, last) = windows[month];

            var raw = await TryAsync(() => ReadRawAsync(dataSet, first, last));
            // One failed month abandons the whole load; partial rows are discarded rather than
            // shown as if complete.
            if (raw == null) return new PivotLoad(null, _LastFailure ?? "");

            rows.AddRange(raw);

            if (rows.Count > MaxLongRows) return new PivotLoad(null, null, TooManyRows: true);
        }

        progress?.Report(new PivotProgress(windows.Count, windows.Count, rows.Count));
        return new PivotLoad(new PivotRows(rows, true, dataSet.Key, begin, end), null);
    }

    /// <summary>
    /// Les bornes sont des dates pivot : les exports attendent une borne de fin exclusive.
    /// </summary>
    private static DateTime Exclusive(DateTime lastDay) => lastDay.AddDays(1);

    /// <summary>
    /// Export brut de la période : les lignes de chaque caisse du jeu (<see cref="PivotOrigin"/>)
    /// portent le libellé de celle-ci ; un jeu sans origine se lit dans la table déclarée à la source.
    /// </summary>
    private async Task<IReadOnlyList<IPivotRow>> ReadRawAsync(PivotDataSet dataSet, DateTime begin, DateTime end)
    {
        var filter = new ExportLineDataFilter
        {
            BeginDate = begin,
            EndDate = Exclusive(end),
        };
        dataSet.Request(filter);

        // WaitAsync stops waiting after two minutes with a TimeoutException, which TryAsync
        // records as "timeout"; the request itself is not cancelled.
        var result = await export.GetExportLineDataAsync(filter).WaitAsync(S_ReadTimeout);
        if (!result.IsSuccess || result.Data == null)
        {
            _LastFailure = result.ErrorMessage;
            logger.LogInformation("Analyse : export brut indisponible ({Reason}){Fallback}.", result.ErrorMessage, dataSet.Aggregated == null ? "" : ", repli sur les lignes agrégées");
            return null;
        }

        // A data set with origins reads one table per origin from the same response and chains
        // them; each row carries the localized label, or the raw key when no text is available.
        return dataSet.Raw.Arrays
            .SelectMany(origin => Rows(result.Data, origin?.Array ?? dataSet.Raw.Array, origin != null ? text?[origin.LabelKey].Value ?? origin.LabelKey : null))
            .ToList();
    }

    /// <summary>
    /// Lignes agrégées déjà résumées par la caisse — repli rapide, mais sans contrôle lignes par
    /// lignes.
    /// </summary>
    private async Task<IReadOnlyList<IPivotRow>> ReadAggregatedAsync(PivotDataSet dataSet, DateTime begin, DateTime end)
    {
        var filter = new GroupDataFilter
        {
            BeginDate = begin,
            EndDate = Exclusive(end),
            WithDaySalesDetailLines = dataSet.Key == "articles",
            WithDaySalesHeaderLines = dataSet.Key == "tickets",
            WithDayCashInSalesOrderLines = dataSet.Key == "paiements",
        };

        var result = await groups.GetGroupDataAsync(filter).WaitAsync(S_ReadTimeout);
        if (!result.IsSuccess || result.Data == null)
        {
            _LastFailure = result.ErrorMessage;
            logger.LogWarning("Analyse : lignes agrégées indisponibles ({Reason}).", result.ErrorMessage);
            return null;
        }

        return Rows(result.Data, dataSet.Aggregated.Array);
    }

    /// <summary>
    /// Lignes d'une réponse : par réflexion sur la table nommée, pour ne mapper aucun champ Brimera.
    /// <paramref name="origin"/> marque d'où elles viennent, pour un chargement confondu sur
    /// plusieurs caisses.
    /// </summary>
    private static IReadOnlyList<IPivotRow> Rows(object response, string array, string origin = null)
    {
        // A missing property or a non-enumerable value yields no rows rather than an error, so a
        // wrong table name shows up as an empty pivot.
        if (response.GetType().GetProperty(array)?.GetValue(response) is not System.Collections.IEnumerable lines) return [];

        return lines.Cast<object>().Where(line => line != null).Select(line => (IPivotRow)new ReflectedRow(line, origin)).ToList();
    }

    /// <summary>Une lecture en échec (délai, réseau) rend null et retient la cause ; l'annulation remonte.</summary>
    private async Task<T> TryAsync<T>(Func<Task<T>> read) where T : class
    {
        try
        {
            return await read();
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            _LastFailure = ex is TimeoutException ? "timeout" : ex.Message;
            logger.LogWarning(ex, "Analyse : lecture de la caisse impossible.");
            return null;
        }
    }
}
