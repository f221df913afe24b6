
/*
 * Turns payment statuses and NEP result codes into short user-facing texts in French, English,
 * Spanish or German. GetNepResultText and GetPaymentStatusText each map their input to an
 * ETranslationKey, then hand it to GetText, which looks the key up in one static table and picks
 * the column for the language code. Every key those two mappers can produce has a table row, so
 * they always return a translated text. French is the fallback for any language other than EN, ES
 * or DE.
 */
namespace Brimera.Objects.Kiosk;

/// <summary>
/// One table row with one string per supported language; GetText reads FR whenever the language
/// code is unrecognised or null.
/// </summary>
public record TranslationEntry(string FR, string EN, string ES, string DE);

public static class TranslationService
{
    /// <summary>
    /// Filled once by the collection initializer and only read afterwards; because this is the
    /// indexer form, a duplicated key would silently overwrite the earlier row instead of throwing.
    /// The NEP Unknown row repeats the payment Error texts.
    /// </summary>
    private static readonly Dictionary<ETranslationKey, TranslationEntry> S_Translations = new()
    {
        [ETranslationKey.PaymentStatus_Pending]     = new("Paiement en attente",            "Payment pending",              "Pago pendiente",             "Zahlung ausstehend"),
        [ETranslationKey.PaymentStatus_Approved]    = new("Paiement accepté",               "Payment approved",             "Pago aprobado",              "Zahlung genehmigt"),
        [ETranslationKey.PaymentStatus_Declined]    = new("Paiement refusé",                "Payment declined",             "Pago rechazado",             "Zahlung abgelehnt"),
        [ETranslationKey.PaymentStatus_Error]       = new("Erreur de paiement",             "Payment error",                "Error de pago",              "Zahlungsfehler"),
        [ETranslationKey.PaymentStatus_Cancelled]   = new("Paiement annulé",                "Payment cancelled",            "Pago cancelado",             "Zahlung storniert"),
        [ETranslationKey.PaymentStatus_Processing]  = new("Paiement en cours",              "Payment processing",           "Procesando pago",            "Zahlung wird verarbeitet"),
        [ETranslationKey.PaymentStatus_Timeout]     = new("Délai de paiement dépassé",      "Payment timeout",              "Tiempo de pago agotado",     "Zahlungszeit abgelaufen"),

        [ETranslationKey.NepResult_UserAbort]       = new("Abandon porteur",                "User abort",                   "Abandono portador",          "Abbruch durch Karteninhaber"),
        [ETranslationKey.NepResult_MerchantAbort]   = new("Abandon caisse",                 "Merchant abort",               "Abandono caja",              "Abbruch durch Kasse"),
        [ETranslationKey.NepResult_CardRemoved]     = new("Carte retirée trop tôt",         "Card removed too early",       "Tarjeta retirada antes",     "Karte zu früh entfernt"),
        [ETranslationKey.NepResult_CardRefused]     = new("Carte refusée",                  "Card refused",                 "Tarjeta rechazada",          "Karte abgelehnt"),
        [ETranslationKey.NepResult_CardForbidden]   = new("Carte interdite",                "Card forbidden",               "Tarjeta prohibida",          "Karte gesperrt"),
        [ETranslationKey.NepResult_CardExpired]     = new("Carte expirée",                  "Card expired",                 "Tarjeta expirada",           "Karte abgelaufen"),
        [ETranslationKey.NepResult_CardBlocked]     = new("Carte bloquée",                  "Card blocked",                 "Tarjeta bloqueada",          "Karte gesperrt"),
        [ETranslationKey.NepResult_CvvInvalid]      = new("Code de sécurité invalide",      "Invalid security code",        "Código de seguridad inválido","Ungültiger Sicherheitscode"),
        [ETranslationKey.NepResult_MuteCard]        = new("Carte non lue",                  "Card not read",                "Tarjeta no leída",           "Karte nicht gelesen"),
        [ETranslationKey.NepResult_NotHandledCard]  = new("Carte non supportée",            "Card not supported",           "Tarjeta no soportada",       "Karte nicht unterstützt"),
        [ETranslationKey.NepResult_AmountTooHigh]   = new("Montant trop élevé",             "Amount too high",              "Importe demasiado alto",     "Betrag zu hoch"),
        [ETranslationKey.NepResult_AmountTooLow]    = new("Montant trop faible",            "Amount too low",               "Importe demasiado bajo",     "Betrag zu niedrig"),
        [ETranslationKey.NepResult_AuthorizationRefused] = new("Paiement refusé",           "Payment refused",              "Pago rechazado",             "Zahlung abgelehnt"),
        [ETranslationKey.NepResult_Timeout]         = new("Délai dépassé",                  "Timeout",                      "Tiempo agotado",             "Zeitüberschreitung"),
        [ETranslationKey.NepResult_ConnectionError] = new("Terminal de paiement inaccessible","Payment terminal unreachable",  "Terminal inaccesible",       "Zahlungsterminal nicht erreichbar"),
        [ETranslationKey.NepResult_TerminalBusy]    = new("Terminal occupé",                "Terminal busy",                "Terminal ocupado",           "Terminal beschäftigt"),
        [ETranslationKey.NepResult_Unknown]         = new("Erreur de paiement",             "Payment error",                "Error de pago",              "Zahlungsfehler"),
    };

    /// <summary>
    /// Retourne le texte de la clé dans la langue demandée (code 2 lettres, insensible à la casse).
    /// Fallback FR si la langue est inconnue.
    /// </summary>
    public static string GetText(ETranslationKey key, string? languageCode)
    {
        // A key absent from the table returns its enum name instead of throwing, so any key still
        // yields displayable text.
        if (!S_Translations.TryGetValue(key, out var entry))
            return key.ToString();

        // The code is upper-cased before matching, so "en", "En" and "EN" all pick English. A null
        // code makes the switch input null, which only the discard arm matches, giving French; "",
        // "FR" and longer tags such as "en-GB" also match no exact arm and give French.
        return languageCode?.ToUpperInvariant() switch
        {
            "EN" => entry.EN,
            "ES" => entry.ES,
            "DE" => entry.DE,
            _    => entry.FR
        };
    }

    /// <summary>
    /// Traduit un code résultat NEP en ETranslationKey puis retourne le texte dans la langue demandée.
    /// </summary>
    public static string GetNepResultText(int? nepCode, string? languageCode)
    {
        // Matching is on the exact integer. Several codes share a key (23 and 24; 104 and 116;
        // 105, 106, 108 and 117), and null or any unlisted code falls to NepResult_Unknown.
        // Example: code 24 with "de" maps to AuthorizationRefused and returns "Zahlung abgelehnt".
        var key = nepCode switch
        {
            30  => ETranslationKey.NepResult_UserAbort,
            31  => ETranslationKey.NepResult_MerchantAbort,
            33  => ETranslationKey.NepResult_CardRemoved,
            21  => ETranslationKey.NepResult_CardRefused,
            20  => ETranslationKey.NepResult_CardForbidden,
            17  => ETranslationKey.NepResult_CardExpired,
            32  => ETranslationKey.NepResult_CvvInvalid,
            39  => ETranslationKey.NepResult_MuteCard,
            41  => ETranslationKey.NepResult_NotHandledCard,
            25  => ETranslationKey.NepResult_AmountTooHigh,
            26  => ETranslationKey.NepResult_AmountTooLow,
            23 or 24 => ETranslationKey.NepResult_AuthorizationRefused,
            104 or 116 => ETranslationKey.NepResult_Timeout,
            105 or 106 or 108 or 117 => ETranslationKey.NepResult_ConnectionError,
            107 => ETranslationKey.NepResult_TerminalBusy,
            _   => ETranslationKey.NepResult_Unknown
        };
        // Never takes the enum-name fallback, since every key chosen above has a table row.
        return GetText(key, languageCode);
    }

    /// <summary>
    /// Traduit un EPaymentStatus en ETranslationKey puis retourne le texte dans la langue demandée.
    /// </summary>
    public static string GetPaymentStatusText(EPaymentStatus status, string? languageCode)
    {
        // Each named status maps to its own key; any other value, such as an integer cast to
        // EPaymentStatus, takes the Error key and shows the same text as EPaymentStatus.Error.
        var key = status switch
        {
            EPaymentStatus.Pending    => ETranslationKey.PaymentStatus_Pending,
            EPaymentStatus.Approved   => ETranslationKey.PaymentStatus_Approved,
            EPaymentStatus.Declined   => ETranslationKey.PaymentStatus_Declined,
            EPaymentStatus.Error      => ETranslationKey.PaymentStatus_Error,
            EPaymentStatus.Cancelled  => ETranslationKey.PaymentStatus_Cancelled,
            EPaymentStatus.Processing => ETranslationKey.PaymentStatus_Processing,
            EPaymentStatus.Timeout    => ETranslationKey.PaymentStatus_Timeout,
            _                         => ETranslationKey.PaymentStatus_Error
        };
        // Example: Timeout with "es" returns "Tiempo de pago agotado".
        return GetText(key, languageCode);
    }
}
