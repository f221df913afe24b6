/*
 * Throttles calls to at most MaxRequests per sliding Window. It keeps the send times of recent
 * requests in a queue guarded by a lock. WaitAsync drops times older than the window and takes a
 * slot if one is free; otherwise it sleeps until the oldest time leaves the window and tries
 * again. The caller can supply its own clock and delay in place of UtcNow and Task.Delay.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brimera.Objects.Accounting.Pennylane;

/// <summary>Limite glissante de l'API Pennylane : 25 requêtes par fenêtre de 5 secondes.</summary>
public sealed class PennylaneRateLimiter
{
    public const int MaxRequests = 25;
    public static readonly TimeSpan Window = TimeSpan.FromSeconds(5);

    private readonly Func<DateTime> _Now;
    private readonly Func<TimeSpan, CancellationToken, Task> _Delay;
    private readonly Queue<DateTime> _Sent = new Queue<DateTime>();
    private readonly object _Lock = new object();

    public PennylaneRateLimiter(Func<DateTime> now = null, Func<TimeSpan, CancellationToken, Task> delay = null)
    {
        _Now = now ?? (() => DateTime.UtcNow);
        _Delay = delay ?? ((span, token) => Task.Delay(span, token));
    }

    public async Task WaitAsync(CancellationToken token)
    {
        while (true)
        {
            TimeSpan wait;
            lock (_Lock)
            {
                var now = _Now();
                while (_Sent.Count > 0 && now - _Sent.Peek() >= Window) _Sent.Dequeue();
                if (_Sent.Count < MaxRequests)
                {
                    _Sent.Enqueue(now);
                    return;
                }
                // With 25 sends, the oldest at 0 s and now at 2 s, the wait is 3 s.
                wait = Window - (now - _Sent.Peek());
            }
            // The delay runs outside the lock, and the loop then re-checks, because other callers
            // may have taken the freed slot. A wait of zero or less becomes 1 ms.
            await _Delay(wait > TimeSpan.Zero ? wait : TimeSpan.FromMilliseconds(1), token).ConfigureAwait(false);
        }
    }
}
