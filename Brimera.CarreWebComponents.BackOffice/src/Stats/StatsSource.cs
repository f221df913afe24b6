using System.Net.Http;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Fournit les indicateurs de vente depuis l'unique lecteur d'instantanés enregistré.
/// Quand la source répond <see cref="StatsReadStatus.Unavailable"/>, le lecteur peut basculer
/// sur sa source de repli (<c>TrySwitchToFallback</c>) et la lecture est refaite une fois.
/// </summary>
public sealed partial class StatsSource
{
static IEnumerable<DateTime> MonthsOf(DateTime begin, DateTime end)
{
    // The start is snapped to the first of its month, so a partial first month is included. Any
    // month whose first day is on or before end is yielded too. If begin falls in a later month
    // than end, nothing is yielded.
    var month = new DateTime(begin.Year, begin.Month, 1);

    while (month <= end)
    {
        yield return month;
        month = month.AddMonths(1);
    }
}

public DateTime? LastClosedDay { get; private set; }

/// <summary>
/// Inventaire mensuel livré par la source.
/// </summary>
public IReadOnlyList<MonthSummaryLine> Months { get; private set; } = Array.Empty<MonthSummaryLine>();

/// <summary>
/// <para><b>La demande, pas l'impossibilité.</b> Quand l'inventaire livré montre un mois
/// PRÉSENT sans série Ht, la source demande le recalcul (mois + son N-1, dédupliqués pour la
/// session). L'absent (rien sous le mois) ne demande rien.</para>
/// </summary>
public async Task RequestMissingHtAsync(IReadOnlyList<DateTime> months, System.Threading.CancellationToken cancellationToken = default)
{
    // Seul un lecteur qui calcule à la demande sait honorer cette demande.
    if (_Reader is not { ComputesOnDemand: true })
    {
        // Without an on-demand reader, the request is silently skipped.
        return;
    }

    foreach (var month in months)
    {
        var first = new DateTime(month.Year, month.Month, 1);

        // Mois et son N-1 — le comparatif attend la série des deux.
        foreach (var monthStart in new[] { first, first.AddYears(-1) })
        {
            // The invariant "yyyy-MM" format must match MonthSummaryLine.Month exactly for the
            // lookup to find the line.
            var key = monthStart.ToString("yyyy-MM", System.Globalization.CultureInfo.InvariantCulture);

            // HashSet.Add returns false when the key is already there, so each month is requested
            // at most once per session. Inventory lines that are not present never trigger a
            // request.
            if (Months.Any(line => line.Month == key && line.Present && line.Ht is null) && _RebuildAsked.Add(key))
            {
                try
                {
                    // The window covers one whole month, for example 2024-02-01 to 2024-02-29.
                    await _Reader.RebuildAsync(new DateWindow { BeginDate = monthStart, EndDate = monthStart.AddMonths(1).AddDays(-1) }, cancellationToken);
                }
                catch (Exception ex)
                {
                    // Forget a failed request so that a later call can ask for the same month
                    // again.
                    _RebuildAsked.Remove(key);
                    _Logger.LogWarning(ex, "Statistiques : demande de recalcul du HT impossible pour le mois {Month}.", key);
                }
            }
        }
    }
}

public const int TopProducts = 20;

// Pourquoi UN lecteur : la convention est portée par les snapshots, et des lecteurs
// injectés en plusieurs seraient triés par ordre d'enregistrement — donc fragiles.
readonly IStatsSnapshotReader? _Reader;
readonly ILogger<StatsSource> _Logger;

Brimera.Objects.Permissions.IUserPermissionObserver? _CurrentUserPermissionObserver;
/// <summary>Mois ayant déjà fait l'objet d'une demande de recalcul pendant cette session.</summary>
readonly HashSet<string> _RebuildAsked = new();

/// <summary>
/// Résultats des mois CLOS, bornés en mémoire : entrée par filtre sérialisé, sous un
/// fingerprint de l'inventaire livré pour la période (voir ClosedFingerprint). Purge FIFO
/// pour que le cache ne grossisse pas au fil des jours.
/// </summary>
readonly Dictionary<string, (string Fingerprint, MonthSummariesResult Result)> _Closed = [];

/// <summary>Ordre d'arrivée des entrées de _Closed — compagnon de la purge FIFO.</summary>
readonly Queue<string> _ClosedOrder = new();
const int ClosedKept = 16;

public StatsSource(IEnumerable<IStatsSnapshotReader> readers, ILogger<StatsSource> logger, Brimera.Objects.Permissions.IUserPermissionObserver? permissions = null)
{
    _CurrentUserPermissionObserver = permissions;
    // SingleOrDefault throws when more than one reader is registered and gives null when none is.
    _Reader = readers.SingleOrDefault();
    _Logger = logger;
    Months = Array.Empty<MonthSummaryLine>();
}

/// <summary>
/// Chemin multi-fenêtres avec cache des mois clos. Un résultat réutilisé exige le même
/// fingerprint d'inventaire ; un résultat incomplet n'entre jamais en cache.
/// </summary>
async Task<MonthSummariesResult> CachedWindowsAsync(MonthSummariesFilter filter, IReadOnlyList<MonthSummaryLine> inventory, System.Threading.CancellationToken cancellationToken)
{
    var fingerprint = ClosedFingerprint(filter, inventory);
    // The serialized filter is the cache key, so equal filters share one entry.
    var key = JsonSerializer.Serialize(filter);

    // A cached result is reused only when the current inventory still produces the same
    // fingerprint. A null fingerprint always goes to the reader.
    if (fingerprint is not null && _Closed.TryGetValue(key, out var cached) && cached.Fingerprint == fingerprint)
    {
        return cached.Result;
    }

    // Callers of this path must already have a reader, because nothing here checks for null.
    var result = await _Reader!.WindowsAsync(filter, cancellationToken);

    // N'entre que le résultat complet : une fenêtre rendue pour chaque fenêtre demandée.
    if (fingerprint is not null && result.Windows is { Count: var demandees } && demandees == filter.Windows.Count)
    {
        if (!_Closed.ContainsKey(key))
        {
            _ClosedOrder.Enqueue(key);

            // Purge FIFO : au plus ClosedKept entrées.
            if (_ClosedOrder.Count > ClosedKept)
            {
                // Eviction happens only when a new key is added. Overwriting an existing key at
                // line 135 keeps its original queue position.
                _Closed.Remove(_ClosedOrder.Dequeue());
            }
        }

        _Closed[key] = (fingerprint, result);
    }

    return result;
}

/// <summary>
/// Le fingerprint du mois n'est correct que si l'inventaire livré le
/// <b>couvre</b> avec des valeurs <b>non nulles</b> — sinon le résultat n'entre pas en cache
/// (un absent s'enregistrerait comme un vrai).
/// </summary>
public static string? ClosedFingerprint(MonthSummariesFilter filter, IReadOnlyList<MonthSummaryLine> inventory)
{
    static IEnumerable<DateTime> MonthsOf(DateWindow window) => StatsSource.MonthsOf(window.BeginDate.Date, window.EndDate.Date);
    var entries = new List<string>();

    foreach (var month in filter.Windows.SelectMany(MonthsOf).Distinct().Order())
    {
        var key = month.ToString("yyyy-MM", System.Globalization.CultureInfo.InvariantCulture);
        var line = inventory.FirstOrDefault(l => l.Month == key);

        // The month is refused unless its line is present, has both Through and ComputedAt, and
        // Through reaches the month's last day. Returning null for the whole filter keeps a
        // partial or absent month from being cached as if it were final.
        if (line is not { Present: true, Through: DateTime through, ComputedAt: DateTime at } || through.Date < month.AddMonths(1).AddDays(-1))
        {
            return null;
        }

        // Version, ComputedAt and Size are part of each entry, so a recomputed snapshot gives a
        // new fingerprint and the cached result stops matching.
        entries.Add($"{key}|{line.Version}|{at:O}|{line.Size}");
    }

    return string.Join(';', entries);
}

public Task<StatsView> LoadAsync(DateTime begin, DateTime end, System.Threading.CancellationToken cancellationToken = default, bool wholeMonth = false) =>
    LoadAsync(begin, end, new StatsLoadOptions(false, false, false, null, StatsComparison.None, false, false, null, null), cancellationToken, wholeMonth);

public Task<StatsView> LoadAsync(DateTime begin, DateTime end, StatsLoadOptions options, System.Threading.CancellationToken cancellationToken = default, bool wholeMonth = false) =>
    ReadWithFallbackAsync(begin, end, options, null, cancellationToken, wholeMonth);

public Task<StatsView> LoadComparedAsync(DateTime begin, DateTime end, IReadOnlyList<(DateTime Begin, DateTime End)> comparisons, StatsLoadOptions options, System.Threading.CancellationToken cancellationToken = default) =>
    ReadWithFallbackAsync(begin, end, options, comparisons, cancellationToken, false);

/// <summary>
/// Lit une fois ; si la source est déclarée indisponible et que le lecteur sait basculer
/// sur sa source de repli, relit une seconde fois.
/// </summary>
async Task<StatsView> ReadWithFallbackAsync(DateTime begin, DateTime end, StatsLoadOptions options, IReadOnlyList<(DateTime Begin, DateTime End)>? comparisons, System.Threading.CancellationToken cancellationToken, bool wholeMonth)
{
    var view = await ReadAsync(begin, end, options, comparisons, cancellationToken, wholeMonth);

    // Only one fallback read is attempted, and the second view is returned whatever its status. A
    // null reader or a failed switch keeps the first view.
    if (view.Status == StatsReadStatus.Unavailable && (_Reader?.TrySwitchToFallback(view.Detail ?? string.Empty) ?? false))
    {
        _Logger.LogWarning("Statistiques : repli après l'échec de la source {Source} ({Detail}).", view.Source, view.Detail);
        return await ReadAsync(begin, end, options, comparisons, cancellationToken, wholeMonth);
    }

    return view;
}

// Rend un échec NOMMÉ — le backend et sa cause en font partie, sans quoi
// « impossible de charger les statistiques » ne dit rien d'actionnable.
StatsView Fail(StatsReadStatus status, IReadOnlyList<MonthSummaryLine> inventory, string? detail = null) =>
    new(status, null, inventory, null, null, _Reader?.SourceKey, _Reader?.FallbackReason, detail);

/// <summary>
/// Décrit brièvement un échec de lecture : code HTTP, message, « timeout » ou type d'exception.
/// </summary>
public static string Describe(Exception ex) => ex switch
{
    HttpRequestException { StatusCode: { } status } => ((int)status).ToString(System.Globalization.CultureInfo.InvariantCulture),
    HttpRequestException http => http.Message,
    TimeoutException or OperationCanceledException => "timeout",
    _ => ex.GetType().Name,
};

/// <summary>
/// Couverture la plus faible des mois de l'intervalle de comparaison.
/// </summary>
static StatsReadStatus ComparisonCoverage(IReadOnlyList<MonthSummaryLine> inventory, DateTime begin, DateTime end)
{
    var statuses = new List<StatsReadStatus>();

    for (var month = new DateTime(begin.Year, begin.Month, 1); month <= end; month = month.AddMonths(1))
    {
        var key = month.ToString("yyyy-MM", System.Globalization.CultureInfo.InvariantCulture);

        // A month with no inventory line is judged as a blank line that carries only its key.
        // SingleOrDefault throws if the inventory holds the same month twice.
        statuses.Add(CoverageStatus(inventory.SingleOrDefault(line => line.Month == key) ?? new MonthSummaryLine { Month = key }, end));
    }

    // The worst status wins, in this order: Missing, then InvalidSnapshot, then Stale, then
    // Available.
    return statuses.Contains(StatsReadStatus.Missing) ? StatsReadStatus.Missing
        : statuses.Contains(StatsReadStatus.InvalidSnapshot) ? StatsReadStatus.InvalidSnapshot
        : statuses.Contains(StatsReadStatus.Stale) ? StatsReadStatus.Stale
        : StatsReadStatus.Available;
}

/// <summary>
/// Une fenêtre rendue est canonique si c'est la fenêtre DEMANDÉE : mêmes bornes, et
/// les totaux et groupes requis sont présents.
/// </summary>
static bool IsValidWindow(WindowSummary? window, DateTime begin, DateTime end, StatsLoadOptions options, bool withDays) =>
    window is not null && window.BeginDate.Date == begin && window.EndDate.Date == end
        && window.Total is not null && window.Days is not null && window.Products is not null && window.Payments is not null
        && (begin == end || !withDays || (window.Days.Count == (end - begin).Days + 1
            && !window.Days.Where((day, index) => day?.Date.Date != begin.AddDays(index)).Any()))
        && (!options.Hours || window.Hours?.Count == 24)
        && (!options.Users || window.Users is not null)
        && (!options.SalesTypes || window.SalesTypes is not null);

/// <summary>
/// Un instantané est exact s'il couvre la période <b>en</b>tière : le dernier jour publié
/// rattrape la fin de période (ou la fin du mois si elle vient avant).
/// Un mois absent est manquant ; un instantané incohérent (version trop ancienne, date de
/// calcul dans le futur, dernier jour hors du mois) est invalide ; sinon il est périmé.
/// </summary>
public static StatsReadStatus CoverageStatus(MonthSummaryLine line, DateTime end)
{
    if (!line.Present || line.Through is not { } through)
    {
        return StatsReadStatus.Missing;
    }

    // ComputedAt may be up to five minutes ahead of UtcNow before the snapshot counts as invalid.
    if (line.Version < 2 || line.ComputedAt is not { } computedAt
        || computedAt > DateTime.UtcNow.AddMinutes(5) || !DateTime.TryParseExact(line.Month, "yyyy-MM", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var monthStart))
    {
        return StatsReadStatus.InvalidSnapshot;
    }

    var monthEnd = monthStart.AddMonths(1).AddDays(-1);

    // A Through date outside its own month makes the snapshot inconsistent rather than stale.
    if (through.Date < monthStart || through.Date > monthEnd)
    {
        return StatsReadStatus.InvalidSnapshot;
    }

    // The target is the earlier of month end and period end. For a March snapshot read with end
    // 2024-03-10, Through 2024-03-12 is Available and Through 2024-03-09 is Stale.
    return through.Date >= (monthEnd < end ? monthEnd : end) ? StatsReadStatus.Available : StatsReadStatus.Stale;
}
}
