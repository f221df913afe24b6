using System.Threading;

namespace SelvoLio.Services;

/// <summary>
/// Garde-fou plancher du splash : libère l'UI si le prochain rendu de page ne vient jamais.
/// </summary>
public static class StartupSplash
{
    /// <summary>10 s.</summary>
    public const int GuardMs = 10000;

    /// <summary>
    /// 0 or 1, changed only through Interlocked.Exchange.
    /// </summary>
    private static int S_IsReleased;

    /// <summary>Vrai une fois le splash libéré.</summary>
    public static bool IsReleased => Volatile.Read(ref S_IsReleased) == 1;

    /// <summary>
    /// Safe to call from the page render and from the guard timer; only the first caller's source
    /// is traced.
    /// </summary>
    public static void Release(string source)
    {
        // Exchange : une seule libération, les suivantes ignorées.
        if (Interlocked.Exchange(ref S_IsReleased, 1) == 1)
        {
            return;
        }

        StartupTrace.Mark("Splash libere : " + source);
    }
}
