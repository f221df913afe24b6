using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

public sealed partial class StatsSource
{
/// <summary>
/// Une lecture : l'inventaire livré, puis en une requête la période, sa fenêtre de comparaison
/// et les fenêtres comparées. La période est prête si la fenêtre rendue est celle demandée ; la
/// comparaison ne s'affiche que si ses mois sont couverts (sauf lecteur qui calcule à la demande),
/// sinon <see cref="StatsView.PreviousStatus"/> dit pourquoi.
/// </summary>
async Task<StatsView> ReadAsync(DateTime begin, DateTime end, StatsLoadOptions options, IReadOnlyList<(DateTime Begin, DateTime End)>? comparisons, System.Threading.CancellationToken cancellationToken, bool wholeMonth)
{
    if (_Reader is null)
    {
        return Fail(StatsReadStatus.NotConfigured, Array.Empty<MonthSummaryLine>());
    }

    begin = begin.Date;
    end = end.Date;

    IReadOnlyList<MonthSummaryLine> inventory;
    try
    {
        inventory = await _Reader.InventoryAsync(cancellationToken) ?? [];
    }
    catch (Exception ex) when (ex is not OperationCanceledException || !cancellationToken.IsCancellationRequested)
    {
        return Fail(ex is StatsReaderNotConfiguredException ? StatsReadStatus.NotConfigured : StatsReadStatus.Unavailable, Months, Describe(ex));
    }

    Months = inventory;
    LastClosedDay = inventory.Where(line => line.Present).Max(line => line.Through)?.Date;

    var comparison = options.ComparisonUnit is { } unit ? StatsMath.ComparisonWindow(unit, begin, end, options.ComparisonChoice) : null;
    var filter = new MonthSummariesFilter
    {
        WithDays = true,
        WithHours = options.Hours,
        WithProducts = true,
        WithUsers = options.Users,
        WithPayments = true,
        WithSalesTypes = options.SalesTypes,
        WithBoard = options.Board,
        TopProducts = TopProducts,
        Windows = [new DateWindow { BeginDate = begin, EndDate = end }],
    };
    // The windows come back in the order asked: the period, its comparison, then the compared ones.
    if (comparison is { } previousWindow)
    {
        filter.Windows.Add(new DateWindow { BeginDate = previousWindow.Begin, EndDate = previousWindow.End });
    }
    foreach (var (compareBegin, compareEnd) in comparisons ?? [])
    {
        filter.Windows.Add(new DateWindow { BeginDate = compareBegin.Date, EndDate = compareEnd.Date });
    }

    MonthSummariesResult result;
    try
    {
        result = await CachedWindowsAsync(filter, inventory, cancellationToken);
    }
    catch (Exception ex) when (ex is not OperationCanceledException || !cancellationToken.IsCancellationRequested)
    {
        return Fail(ex is StatsReaderNotConfiguredException ? StatsReadStatus.NotConfigured : StatsReadStatus.Unavailable, inventory, Describe(ex));
    }

    var windows = result?.Windows ?? [];
    var window = windows.ElementAtOrDefault(0);
    // A whole month or year is read to its last calendar day, so its days stop at the last one
    // published: the day count is only checked for a range.
    if (!IsValidWindow(window, begin, end, options, withDays: !wholeMonth))
    {
        return Fail(StatsReadStatus.InvalidSnapshot, inventory);
    }

    WindowSummary? previous = null;
    StatsReadStatus? previousStatus = null;
    var next = 1;
    if (comparison is { } asked)
    {
        var read = windows.ElementAtOrDefault(next++);
        var coverage = _Reader.ComputesOnDemand ? StatsReadStatus.Available : ComparisonCoverage(inventory, asked.Begin, asked.End);
        previousStatus = !IsValidWindow(read, asked.Begin, asked.End, options, withDays: false) ? StatsReadStatus.InvalidSnapshot
            : coverage == StatsReadStatus.Available ? StatsReadStatus.Ready
            : coverage;
        previous = previousStatus == StatsReadStatus.Ready ? read : null;
    }

    return new StatsView(StatsReadStatus.Ready, window!, inventory, previous, previousStatus, _Reader.SourceKey, _Reader.FallbackReason)
    {
        Compared = windows.Skip(next).ToList(),
    };
}
}
