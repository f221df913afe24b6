/*
 * Counts down from Seconds once per second, re-rendering after each tick, and raises OnElapsed
 * when the count reaches zero. Stop or Dispose cancels the shared token, so the loop ends through
 * the caught cancellation without raising OnElapsed.
 */
using Brimera.Objects;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Timer visuel d'auto-validation : OnElapsed est déclenché quand le compte atteint 0,
/// sauf arrêt explicite via Stop() (validation manuelle).
/// </summary>
public partial class PadAutoValidateCountdown : ComponentBase, IDisposable
{
    CancellationTokenSource? _Cts;
    int _Remaining;

    [Parameter] public bool French { get; set; } = true;
    [Parameter, EditorRequired] public int Seconds { get; set; }
    [Parameter] public EventCallback OnElapsed { get; set; }

    protected override void OnInitialized()
    {
        // Zero or negative means no countdown: no token source is created, so Stop and Dispose
        // have nothing to cancel.
        if (Seconds <= 0) return;
        _Remaining = Seconds;
        _Cts = new CancellationTokenSource();
        _ = RunAsync(_Cts.Token);
    }

    public void Stop()
    {
        _Cts?.Cancel();
        _Remaining = 0;
    }

    async Task RunAsync(CancellationToken token)
    {
        try
        {
            while (_Remaining > 0)
            {
                await Task.Delay(TimeSpan.FromSeconds(1), token);
                // Catches a cancellation that arrives just as the delay completes, so no tick is
                // counted after Stop.
                token.ThrowIfCancellationRequested();
                _Remaining--;
                await InvokeAsync(StateHasChanged);
            }
            // Reached only when the loop ends without cancellation; for example, Seconds of 3
            // gives three ticks, then the callback.
            await InvokeAsync(() => OnElapsed.InvokeAsync());
        }
        catch (OperationCanceledException)
        {
            // Timer arrêté — rien à faire ici.
        }
    }

    public void Dispose()
    {
        _Cts?.Cancel();
        _Cts?.Dispose();
    }
}
