/*
 * Tracks the polling position and retry delay for periodic product synchronisation, guarded by one
 * lock so concurrent callers see consistent state. A poll starts with Begin or BeginJournal, which
 * hand out the current generation and the time to fetch changes since, and ends with TryComplete,
 * TryCompleteJournal or Fail. The generation number acts as a ticket: Reset, or binding a
 * different catalog instance, increments it, so results from a poll started earlier are rejected
 * and cannot move the cursor. Repeated failures double the wait, up to MaxBackoff.
 */
namespace Brimera.Objects.Services.BusinessServices;

public class ProductSyncState
{
    public static readonly TimeSpan DirectInterval = TimeSpan.FromSeconds(15);
    public static readonly TimeSpan HubInterval = TimeSpan.FromSeconds(30);
    public static readonly TimeSpan MaxBackoff = TimeSpan.FromMinutes(5);
    /// <summary>
    /// Without a stored cursor, the first check looks back this far from the catalog's server date;
    /// for example, 10:00 gives 09:58.
    /// </summary>
    public static readonly TimeSpan FirstCheckMargin = TimeSpan.FromMinutes(2);
    public static readonly TimeSpan LegacyRetry = TimeSpan.FromMinutes(5);

    private readonly object _Lock = new();
    private int _Generation;
    private DateTime? _Cursor;
    private int _Failures;
    private string? _Epoch;
    private long _Seq;
    private DateTime _LegacyUntil = DateTime.MinValue;
    /// <summary>
    /// The catalog instance that the journal state belongs to, compared by reference.
    /// </summary>
    private object? _Bound;

    public void Reset()
    {
        lock (_Lock)
        {
            _Generation++;
            _Cursor = default;
            _Failures = 0;
            _Epoch = null;
            _Seq = 0;
            _LegacyUntil = DateTime.MinValue;
            _Bound = null;
        }
    }

    public (int Generation, object? Catalog, string? Epoch, long Seq, DateTime Since, bool Journal) BeginJournal(Objects.ConfigObject catalog)
    {
        lock (_Lock)
        {
            // A new catalog object, even one with equal contents, restarts the journal from its
            // ProductEpoch and ProductSeq and clears the cursor, the failure count and any legacy
            // window. A null epoch is stored as an empty string.
            if (!ReferenceEquals(_Bound, catalog))
            {
                _Generation++;
                _Bound = catalog;
                _Epoch = catalog.ProductEpoch ?? string.Empty;
                _Seq = catalog.ProductSeq;
                _Cursor = null;
                _Failures = 0;
                _LegacyUntil = DateTime.MinValue;
            }
            // The last element is false while the legacy retry window set by UseLegacy is still
            // open.
            return (_Generation, catalog, _Epoch, _Seq, _Cursor ?? (catalog.ServerDate - FirstCheckMargin), DateTime.UtcNow >= _LegacyUntil);
        }
    }

    /// <summary>
    /// Opens the legacy window for LegacyRetry from now, but only for the current generation, so a
    /// late call from a superseded poll is ignored.
    /// </summary>
    public void UseLegacy(int generation)
    {
        lock (_Lock)
        {
            if (generation == _Generation)
                _LegacyUntil = DateTime.UtcNow + LegacyRetry;
        }
    }

    public bool TryCompleteJournal(int generation, string? epoch, long seq, DateTime serverDate, bool resyncRequired, TimeSpan interval, out TimeSpan delay)
    {
        lock (_Lock)
        {
            delay = interval;
            // A stale generation returns false and leaves the state alone. The delay is set to
            // interval in every case.
            if (generation != _Generation)
                return false;
            // On a required resync nothing advances, so the next journal poll repeats with the
            // same epoch, sequence and cursor.
            if (resyncRequired)
                return true;
            _Epoch = epoch;
            _Seq = seq;
            _Cursor = serverDate;
            _Failures = 0;
            return true;
        }
    }

    /// <summary>
    /// Unlike BeginJournal, this binds no catalog and never changes the generation.
    /// </summary>
    public (int Generation, DateTime Since) Begin(DateTime configServerDate)
    {
        lock (_Lock)
            return (_Generation, _Cursor ?? (configServerDate - FirstCheckMargin));
    }

    public bool TryComplete(int generation, DateTime serverDate, TimeSpan interval, out TimeSpan delay)
    {
        lock (_Lock)
        {
            delay = interval;
            if (generation != _Generation)
                return false;
            _Cursor = serverDate;
            _Failures = 0;
            return true;
        }
    }

    public TimeSpan Fail(TimeSpan interval)
    {
        lock (_Lock)
        {
            // The count is capped at 16, so the multiplier is at most 2^15. With a 15-second
            // interval the delays run 15s, 30s, 60s, 120s and 240s, then 480s, which is clamped to
            // 300s. Only a successful completion or a rebind resets the count, and Fail does not
            // check the generation.
            _Failures = Math.Min(_Failures + 1, 16);
            var next = TimeSpan.FromTicks(interval.Ticks * (1L << (_Failures - 1)));
            return next > MaxBackoff ? MaxBackoff : next;
        }
    }
}
