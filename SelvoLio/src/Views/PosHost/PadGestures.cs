namespace SelvoLio.Views.PosHost;

/// <summary>
/// Feature-flag du balayage (gestures-pad.md) — l'activation étant <b>lente</b>
/// (plusieurs mois de terrain) ; on construit donc maintenant mais on laisse OFF
/// jusqu'à la mise en service. PREF : <c>PosHost.SwipePages</c>, <c>PosHost.SwipeFull</c>,
/// <c>PosHost.SwipeLines</c> (base.md §ÉtatBalayage).
/// </summary>
public static class PadGestures
{
    /// <summary>
    /// Stays false until the swipe feature goes live; callers should check this before offering any
    /// swipe setting.
    /// </summary>
    public static readonly bool IsAvailable = false;

    const string PagesKey = "PosHost.SwipePages";
    const string FullKey = "PosHost.SwipeFull";
    const string LinesKey = "PosHost.SwipeLines";

    public static bool SwipePages
    {
        get => Preferences.Default.Get(PagesKey, false);
        set => Preferences.Default.Set(PagesKey, value);
    }

    public static bool SwipeFull
    {
        get => Preferences.Default.Get(FullKey, false);
        set => Preferences.Default.Set(FullKey, value);
    }

    public static bool SwipeLines
    {
        // Unlike the other two flags, line swiping defaults to on when no preference has been
        // stored.
        get => Preferences.Default.Get(LinesKey, true);
        set => Preferences.Default.Set(LinesKey, value);
    }

    /// <summary>Balayages actifs ("p" pages, "f" full), ou null si aucun.</summary>
    public static string Kinds
    {
        get
        {
            // Pages then full, so both enabled gives "pf"; SwipeLines never contributes a letter.
            var kinds = (SwipePages ? "p" : "") + (SwipeFull ? "f" : "");
            // Null rather than an empty string when neither pages nor full swiping is enabled.
            return kinds.Length > 0 ? kinds : null;
        }
    }
}
