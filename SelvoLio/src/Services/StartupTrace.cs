using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SelvoLio.Services;

/// <summary>
/// Chronomètre de démarrage : jalons datés depuis le premier processus. Consommé par la fiche
/// Démarrage : bootstrap processus → premier jalon, puis les jalons.
/// </summary>
public static class StartupTrace
{
    /// <summary>
    /// Started when the type is first touched, which is the zero of every mark.
    /// </summary>
    private static readonly Stopwatch S_Watch = Stopwatch.StartNew();
    private static readonly List<(string Step, long Ms)> S_Marks = new();

    /// <summary>
    /// Instant du processus : sans ça, tout démarre à 0 ms au premier jalon et le chargement
    /// .NET + démarrage natif restent invisibles.
    /// </summary>
    public static long BootstrapMs { get; } = GetBootstrapMs();

    public static void Mark(string step)
    {
        var ms = StartupTrace.S_Watch.ElapsedMilliseconds;
        lock (StartupTrace.S_Marks)
        {
            StartupTrace.S_Marks.Add((step, ms));
        }
    }

    /// <summary>
    /// Jalon daté A POSTERIORI d'un instant absolu en temps unix (ms) : son rang s'insère à cet
    /// instant sur la ligne de temps unique, sans refaire les durées des jalons déjà mesurés.
    /// </summary>
    public static void MarkAtUnixMs(string step, double unixMs)
    {
        // MÊME référentiel que Mark (Stopwatch processus) : l'écart au temps unix courant
        // ramène l'instant sur le chrono.
        var elapsed = StartupTrace.S_Watch.ElapsedMilliseconds - (long)(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - unixMs);
        lock (StartupTrace.S_Marks)
        {
            // Inserted after the last mark at or before its time, so the list stays ordered and
            // equal times keep arrival order.
            StartupTrace.S_Marks.Insert(S_Marks.FindLastIndex(it => it.Ms <= elapsed) + 1, (step, elapsed));
        }
    }

    // Fiche Démarrage : la première ligne est la racine, chaque écart suit le jalon précédent.
    public static string Dump() => string.Join(Environment.NewLine, Lines());

    /// <summary>Lignes seules, racine d'abord (fiche Démarrage).</summary>
    public static IReadOnlyList<string> Lines()
    {
        // Bootstrap comes from wall-clock process start time; marks come from the stopwatch, so
        // the two do not share a zero.
        var lines = new List<string>(1) { $"{BootstrapMs,6} ms          bootstrap processus -> premier jalon" };
        lock (StartupTrace.S_Marks)
        {
            long previous = 0;
            foreach (var (Step, Ms) in StartupTrace.S_Marks)
            {
                // The first mark's gap is measured from 0, the stopwatch start.
                lines.Add($"{Ms,6} ms (+{Ms - previous,5} ms)  {Step}");
                previous = Ms;
            }
        }
        return lines;
    }

    private static long GetBootstrapMs()
    {
        try
        {
            // Local time against local time; a clock change during startup can skew or make this
            // negative.
            return (long)(DateTime.Now - Process.GetCurrentProcess().StartTime).TotalMilliseconds;
        }
        catch
        {
            // StartTime indisponible : pas de mesure.
            return 0;
        }
    }
}
