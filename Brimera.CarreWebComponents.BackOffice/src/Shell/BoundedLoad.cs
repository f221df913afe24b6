namespace Brimera.CarreWebComponents.BackOffice.Shell;

using System;
using System.Threading.Tasks;

/// Result of a bounded read: the value, whether time ran out, the read's own failure.
public readonly record struct BoundedLoadResult<T>(T? Value, bool TimedOut, Exception? Error)
{
    /// True only when the read actually completed — no timeout and no error.
    public bool Succeeded => ! TimedOut && Error is null;
}

/// A read can stop answering without ever refusing. The read runs once — on timeout it keeps
/// running detached, its eventual outcome observed and dropped — so the caller can say
/// "taken too long" instead of spinning or guessing.
public static class BoundedLoad
{
    /// Generous for a dead link to give up, short enough to be worth waiting for.
    public static readonly TimeSpan Limit = TimeSpan.FromSeconds(45);

    public static async Task<BoundedLoadResult<T>> RunAsync<T>(Func<Task<T>> load, TimeSpan? limit = null)
    {
        // A load that throws before its first await must not escape here — it is a FAILURE.
        Task<T> operation;
        try
        {
            // Calling load outside the try would let a synchronous throw escape instead of
            // returning an Error result.
            operation = load();
        }
        catch (Exception ex)
        {
            return new(default, TimedOut: false, ex);
        }

        // The delay is never cancelled; when the read wins, the timer simply runs out unobserved.
        var completed = await Task.WhenAny(operation, Task.Delay(limit ?? Limit));

        // Nobody awaits the loser: keep it from surfacing as an unobserved exception.
        if (completed != operation)
        {
            // The continuation only touches the exception so it counts as observed; a success
            // after the timeout is dropped.
            operation.ContinueWith(
                static task => task.Exception,
                TaskContinuationOptions.OnlyOnFaulted);

            return new(default, TimedOut: true, null);
        }

        try
        {
            // Awaiting a completed task rethrows its first inner exception, not an
            // AggregateException, which is what Error receives.
            return new(await operation, TimedOut: false, null);
        }
        catch (Exception ex)
        {
            return new(default, TimedOut: false, ex);
        }
    }
}
