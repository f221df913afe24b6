
namespace SelvoLio.Views.Kiosk;

/// <summary>
/// Localisation interne du kiosque — indépendante d'AppRes (app principale) et
/// de <see cref="BrimeraTranslation"/> (composants Brimera), sur le patron de
/// KdsTranslation. Les fichiers de langue sont incorporés dans KioskRes.resx.
/// Langue courante = BusinessContext.CurrentLanguage.
/// </summary>
internal static class KioskTranslation
{
    public static string Get(string key, params object[] args)
    {
        var culture = ToCulture(Brimera.ApplicationObjects.BusinessContext.Current.CurrentLanguage);
        // A key missing from every culture returns the key itself instead of null, so the screen
        // shows the key name rather than an empty string.
        var value = KioskRes.ResourceManager.GetString(key, culture) ?? key; // repli visible si clé absente (détecte les oublis)
        // With no arguments the text is not passed to string.Format, so literal braces stay as
        // they are. With arguments, fewer values than {n} placeholders throws FormatException.
        return args.Length == 0 ? value : string.Format(value, args);
    }

    /// <summary>
    /// Any language other than EN, ES or DE falls back to French.
    /// </summary>
    private static System.Globalization.CultureInfo ToCulture(Brimera.ApplicationObjects.EAppLanguage language)
        => language switch
        {
            Brimera.ApplicationObjects.EAppLanguage.EN => new("en"),
            Brimera.ApplicationObjects.EAppLanguage.ES => new("es"),
            Brimera.ApplicationObjects.EAppLanguage.DE => new("de"),
            _ => new("fr"),
        };
}
