namespace SelvoLio.Services;

/// <summary>
/// Établissement d'origine du périphérique.
/// </summary>
/// <remarks>
/// Mémorisé localement avec son code, son libellé et la date de
/// mémorisation, pour reconnaître ensuite si un périphérique identifié
/// provient du même établissement.
/// </remarks>
public static class EstablishmentOrigin
{
    /// <summary>Clés des préférences stockées localement.</summary>
    private const string CodeKey = "EstablishmentOriginCode";
    private const string NameKey = "EstablishmentOriginName";
    private const string SinceKey = "EstablishmentOriginSince";

    public static string Code =>
        Preferences.Default.Get(CodeKey, string.Empty);

    public static string Name =>
        Preferences.Default.Get(NameKey, string.Empty);

    /// <summary>Existence d'un contexte d'origine mémorisé.</summary>
    public static bool IsKnown
    {
        // An empty code means unknown. Set never stores a blank code, so this becomes true only
        // after Set.
        get { return Code.Length > 0; }
    }

    /// <summary>Les deux périphériques proviennent-ils du même établissement.</summary>
    /// <param name="code">Identifiant d'établissement du périphérique identifié.</param>
    /// <returns>Vrai si l'identifiant correspond à l'établissement d'origine mémorisé.</returns>
    public static bool IsSame(string code)
    {
        // The stored code is already trimmed, and the incoming code is trimmed and compared
        // ignoring case.
        return IsKnown
            && !string.IsNullOrWhiteSpace(code)
            && string.Equals(
                Code,
                code.Trim(),
                StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Mémorise ou rafraîchit l'établissement d'origine.</summary>
    /// <param name="code">Identifiant d'établissement, ignoré si vide.</param>
    /// <param name="name">Libellé d'établissement.</param>
    public static void Set(string code, string name)
    {
        // A blank code leaves the previous origin in place.
        if (string.IsNullOrWhiteSpace(code))
            return;

        Preferences.Default.Set(CodeKey, code.Trim());
        // A null name is stored as an empty string.
        Preferences.Default.Set(NameKey, name?.Trim() ?? string.Empty);
        // The round-trip "O" format keeps the time zone offset.
        Preferences.Default.Set(SinceKey, DateTimeOffset.Now.ToString("O"));
    }

    /// <summary>Supprime le contexte mémorisé, à l'effacement du périphérique.</summary>
    public static void Forget()
    {
        // Remove is harmless for a key that is absent.
        Preferences.Default.Remove(CodeKey);
        Preferences.Default.Remove(NameKey);
        Preferences.Default.Remove(SinceKey);
    }
}
