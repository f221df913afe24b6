using System.Globalization;

namespace SelvoLio.Services;

/// <summary>Compteur d'octets échangés par le Hub.</summary>
/// <remarks>
/// La plateforme fournit un compteur cumulé depuis le démarrage de
/// l'appareil, dont un redémarrage ramène la valeur à zéro. Le compteur
/// du Hub en retire la référence qu'il avait atteinte, et une référence
/// plus grande que la valeur lue indique ce redémarrage, la valeur lue
/// est alors comptée en entier.
/// </remarks>
public readonly record struct DataUsage(string Day, long Received, long Sent, long LastReceived, long LastSent)
{
    public static readonly DataUsage None = new(string.Empty, 0, 0, -1, -1);

    /// <summary>Cumul du jour mis à jour avec une nouvelle lecture des compteurs.</summary>
    public DataUsage Advance(long rawReceived, long rawSent, DateTime now)
    {
        // Le jour change, la remise à zéro suit le calendrier de l'appareil.
        var day = now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        var sameDay = Day == day;
        return new DataUsage(day, (sameDay ? Received : 0) + Delta(LastReceived, rawReceived), (sameDay ? Sent : 0) + Delta(LastSent, rawSent), rawReceived, rawSent);
    }

    /// <summary>Accroissement entre deux lectures du compteur de l'appareil.</summary>
    /// <returns>L'accroissement, ou 0 sans lecture précédente.</returns>
    private static long Delta(long last, long raw)
    {
        if (last < 0)
            return 0;
        return raw < last ? raw : raw - last;
    }

    /// <summary>Libellé d'un total d'octets dans l'unité la plus lisible.</summary>
    /// <param name="bytes">Total d'octets.</param>
    /// <param name="byteUnit">Unité des octets.</param>
    /// <param name="kiloUnit">Unité des kilo-octets.</param>
    /// <param name="megaUnit">Unité des méga-octets.</param>
    /// <param name="culture">Culture de mise en forme, pour les séparateurs décimaux.</param>
    public static string Format(long bytes, string byteUnit, string kiloUnit, string megaUnit, IFormatProvider culture = null)
    {
        // Une plage allant jusqu'à 0,9995 Mo s'affiche en kilo-octets, la
        // scission en ko et Mo figée à un million d'octets produirait un
        // arrondi à 1 000 kilo-octets à la frontière.
        culture ??= CultureInfo.CurrentCulture;
        if (bytes < 1000)
            return string.Create(culture, $"{bytes} {byteUnit}");
        if (bytes < 999500)
            return string.Create(culture, $"{bytes / 1000.0:0} {kiloUnit}");
        return string.Create(culture, $"{bytes / 1000000.0:0.0} {megaUnit}");
    }
}

/// <summary>Lecture des compteurs d'octets et cumul quotidien du Hub.</summary>
public static class DataUsageCounter
{
    // Préférences locales du Hub.
    private const string DayKey = "DataUsage.Day";
    private const string ReceivedKey = "DataUsage.Received";
    private const string SentKey = "DataUsage.Sent";
    private const string LastReceivedKey = "DataUsage.LastReceived";
    private const string LastSentKey = "DataUsage.LastSent";

    /// <summary>Sonde et mémorise les compteurs du jour, ou null sans lecture possible.</summary>
    public static DataUsage? Sample()
    {
        // La source des compteurs dépend de la plateforme cible.
        if (ReadAppBytes() is not (var rawReceived, var rawSent))
            return null;

        var preferences = Preferences.Default;
        var state = new DataUsage(
            preferences.Get(DayKey, string.Empty),
            preferences.Get(ReceivedKey, 0L),
            preferences.Get(SentKey, 0L),
            preferences.Get(LastReceivedKey, -1L),
            preferences.Get(LastSentKey, -1L));

        var next = state.Advance(rawReceived, rawSent, DateTime.Now);
        if (next != state)
        {
            preferences.Set(DayKey, next.Day);
            preferences.Set(ReceivedKey, next.Received);
            preferences.Set(SentKey, next.Sent);
            preferences.Set(LastReceivedKey, next.LastReceived);
            preferences.Set(LastSentKey, next.LastSent);
        }
        return next;
    }

    /// <summary>Compteurs bruts de l'appareil, reçus et envoyés.</summary>
    private static (long Received, long Sent)? ReadAppBytes()
    {
        // Les compteurs ne sont lus que sur Android.
#if ANDROID
        return AndroidDataUsage.ReadAppBytes();
#else
        return null;
#endif
    }
}
