namespace Brimera.Objects.Pad;

/// <summary>Méthodes d'extension d'EPadPendingViewModes.</summary>
public static class EPadPendingViewModesExtensions
{
    /// <summary>Retourne true si le mode fait partie de l'autorisation. Aucun drapeau = aucune restriction.</summary>
    public static bool Allows(this EPadPendingViewModes modes, EPadPendingViewModes mode)
    {
        // An empty set allows every mode. Otherwise all bits of mode must be present, and a mode
        // of None is always allowed.
        return modes == EPadPendingViewModes.None || (modes & mode) == mode;
    }
}
