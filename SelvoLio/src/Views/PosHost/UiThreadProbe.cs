using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Maui.Dispatching;
using SelvoLio.Services;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Chien de garde du thread UI pendant le démarrage : de la vue du pad (Start) jusqu'à l'accueil
/// interactif (Stop), une sonde postée sur le thread principal mesure son retard ; chaque blocage
/// notable devient un jalon de la fiche Démarrage.
/// </summary>
public static class UiThreadProbe
{
    private static readonly TimeSpan S_Interval = TimeSpan.FromMilliseconds(250);
    private const long BlockedMs = 500;
    private static Timer? S_Timer;
    private static int S_Pending;

    public static void Start(IDispatcher dispatcher)
    {
        Stop();
        S_Timer = new Timer(_ =>
        {
            // One probe at a time: a stalled thread is reported once, when it runs again.
            if (Interlocked.Exchange(ref S_Pending, 1) == 1) return;
            var posted = Stopwatch.StartNew();
            dispatcher.Dispatch(() =>
            {
                if (posted.ElapsedMilliseconds >= BlockedMs)
                    StartupTrace.Mark($"Thread UI bloque {posted.ElapsedMilliseconds} ms");
                Interlocked.Exchange(ref S_Pending, 0);
            });
        }, null, S_Interval, S_Interval);
    }

    public static void Stop()
    {
        Interlocked.Exchange(ref S_Timer, null)?.Dispose();
        Interlocked.Exchange(ref S_Pending, 0);
    }
}
