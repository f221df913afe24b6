/*
 * Translates payment-terminal result codes into NepResultCodeInfo records that carry French and
 * English descriptions and optional attended and unattended action text. Every lookup ends in the
 * S_Codes table, which is keyed by integer. The NepCode and string overloads funnel into the
 * integer one, and strings are tried first as a number, then as an enum name matched through
 * S_CodesByNormalizedName, which is built from the table's keys. The description helpers sit on
 * top of these lookups and turn a missing entry into a localized "unknown code" message, so they
 * never return null. All state is static and is only read after type initialization.
 */
namespace SelvoLio.Services.Nepting;

/// <summary>
/// The table covers 0 to 45, 60 to 67, 70 to 72, 80, 81, 90 to 92, 101 to 118 and 1000 to 1004. Any
/// other number, such as 50, 99, 500, a negative value or anything above 1004, is unknown to every
/// member here: lookups give null and descriptions give the fallback text.
/// </summary>
public static class NepResultCodes
{
    /// <summary>
    /// A direct probe of S_Codes that returns the stored NepResultCodeInfo for a known key and null
    /// otherwise. For example, 2 yields the Sys_Accepted entry and 46 yields null, without
    /// throwing. Each later overload ends up here, so this is the only place the table is read by
    /// number.
    /// </summary>
    public static NepResultCodeInfo? GetByCode(int code)
    {
        return S_Codes.TryGetValue(code, out NepResultCodeInfo? info) ? info : null;
    }

    /// <summary>
    /// Casts the enum to its integer value and reuses the integer probe. An enum value with no
    /// table entry, or a NepCode produced by casting an arbitrary int, yields null just as the bare
    /// number would.
    /// </summary>
    public static NepResultCodeInfo? GetByCode(NepCode code)
    {
        return GetByCode((int)code);
    }

    /// <summary>
    /// Resolves text through ParseCode, so both a numeric string such as "2" and an enum-style name
    /// work. Empty, whitespace-only, unparseable or unknown input gives null rather than an
    /// exception.
    /// </summary>
    public static NepResultCodeInfo? GetByCode(string code)
    {
        NepCode? nepCode = ParseCode(code);
        // ParseCode only returns a value for a code that exists in the table, so the second lookup
        // here always finds an entry when it runs.
        return nepCode.HasValue ? GetByCode(nepCode.Value) : null;
    }

    // Support pour string : "Sys_Unknown" ou "0"
    public static NepCode? ParseCode(string code)
    {
        // Rejects null, empty and whitespace-only input up front. Without this guard a null string
        // would fail int.TryParse and then reach Normalize, whose Replace call would throw on
        // null.
        if (string.IsNullOrWhiteSpace(code))
            return null;

        // 1) tenter int
        if (int.TryParse(code, out int intCode))
        {
            // A numeric string is accepted only when that number is a table key, so "42" becomes
            // code 42 while "50" gives null. int.TryParse tolerates surrounding whitespace and a
            // leading sign, so " 2 " yields 2, and "-1" parses but is then rejected as absent. A
            // string that parses as a number never falls through to the name lookup, even when it
            // is rejected.
            return S_Codes.ContainsKey(intCode)
                ? (NepCode)intCode
                : null;
        }

        // 2) tenter nom d'enum
        return S_CodesByNormalizedName.TryGetValue(Normalize(code), out NepCode nepCode)
            ? nepCode
            : null;
    }

    /// <summary>
    /// Makes name matching insensitive to case and underscores: "Sys_Unknown", "sys_unknown" and
    /// "SYSUNKNOWN" all become "sysunknown". The same function builds the keys of
    /// S_CodesByNormalizedName and normalizes query text, and both sides must agree or no name
    /// would ever match. ToLowerInvariant keeps the result independent of the current culture.
    /// </summary>
    private static string Normalize(string name)
    {
        return name
            .Replace("_", "")
            .ToLowerInvariant();
    }

    // --------------------
    // Descriptions
    // --------------------

    public static string GetDescriptionFr(int code)
    {
        // The null-conditional access turns a missing entry into null, and the coalescing fallback
        // replaces it with the number, so 999 gives "Code inconnu (999)". An entry whose
        // DescriptionFr were null would get the same fallback.
        return GetByCode(code)?.DescriptionFr
            ?? $"Code inconnu ({code})";
    }

    /// <summary>
    /// Goes through the integer cast, so an enum value absent from the table gets the French
    /// fallback text showing its numeric value.
    /// </summary>
    public static string GetDescriptionFr(NepCode code)
    {
        return GetDescriptionFr((int)code);
    }

    /// <summary>
    /// The English counterpart of GetDescriptionFr with the same fallback rule. For example, 1005
    /// is not a table key and gives "Unknown code (1005)", while 2 gives "Accepted operation from
    /// server".
    /// </summary>
    public static string GetDescriptionEn(int code)
    {
        return GetByCode(code)?.DescriptionEn
            ?? $"Unknown code ({code})";
    }

    /// <summary>
    /// Casts and delegates in the same way as the French enum overload, so unknown enum values fall
    /// back to their number.
    /// </summary>
    public static string GetDescriptionEn(NepCode code)
    {
        return GetDescriptionEn((int)code);
    }

    /// <summary>
    /// Takes a code as text, either digits or an enum-style name as ParseCode accepts them. Because
    /// french defaults to true, callers get the French description unless they pass false.
    /// </summary>
    public static string GetDescription(
        string code,
        bool french = true)
    {
        // Parsing here, instead of calling GetByCode(string), keeps the caller's raw text for the
        // fallback message while still reusing the enum overloads below.
        NepCode? nepCode = ParseCode(code);

        // Unparseable or unknown input echoes the original string, not a number: "abc" gives "Code
        // inconnu (abc)", or "Unknown code (abc)" when french is false. Whitespace-only input is
        // also echoed as it came in, so the parentheses may enclose only spaces.
        if (!nepCode.HasValue)
            return french
                ? $"Code inconnu ({code})"
                : $"Unknown code ({code})";

        // A successful parse already proves the code is a table key, so the per-language methods
        // find an entry here. Their own unknown-code fallback matters only for direct callers that
        // pass unchecked numbers or enum values.
        return french
            ? GetDescriptionFr(nepCode.Value)
            : GetDescriptionEn(nepCode.Value);
    }

    // ------------------------------------------------------------------
    // Table des codes
    // ------------------------------------------------------------------
    private static readonly Dictionary<int, NepResultCodeInfo> S_Codes = new()
    {
        [0] = new() { Code = 0, Name = "Sys_Unknown", DescriptionFr = "Erreur inconnue", DescriptionEn = "Unknown Error", AttendedActions = "Display & alert" },
        [1] = new() { Code = 1, Name = "Sys_Nothing", DescriptionFr = "Opération non complète et non inscrite en base", DescriptionEn = "Non completed operation and nothing written on the database", AttendedActions = "Display & alert" },
        [2] = new() { Code = 2, Name = "Sys_Accepted", DescriptionFr = "Opération acceptée par le serveur", DescriptionEn = "Accepted operation from server" },
        [3] = new() { Code = 3, Name = "Sys_Refused", DescriptionFr = "Opération refusée par le serveur", DescriptionEn = "Refused operation by server" },
        [4] = new() { Code = 4, Name = "Sys_Error", DescriptionFr = "Erreur technique", DescriptionEn = "Technical error", AttendedActions = "Display & alert" },
        [5] = new() { Code = 5, Name = "Sys_Fatal", DescriptionFr = "Erreur fatale", DescriptionEn = "Fatal error", AttendedActions = "Display & alert" },
        [6] = new() { Code = 6, Name = "Sys_MandatoryParameterMissing", DescriptionFr = "Paramètre obligatoire manquant", DescriptionEn = "Mandatory parameter missing", AttendedActions = "Display & alert" },
        [7] = new() { Code = 7, Name = "Sys_BadRequest", DescriptionFr = "Erreur de format de requête", DescriptionEn = "Bad request format", AttendedActions = "Display & alert" },
        [8] = new() { Code = 8, Name = "Sys_ChangesDone", DescriptionFr = "Opération non complétée mais écrite en base", DescriptionEn = "Non completed operation with written information on the database", AttendedActions = "Display & alert" },
        [9] = new() { Code = 9, Name = "Sys_UpdateNeeded", DescriptionFr = "Un nouveau login est nécessaire", DescriptionEn = "A new login is necessary to update the device", AttendedActions = "Send another login request after 1 minute", UnattendedActions = "Send another login request after 1 minute" },
        [10] = new() { Code = 10, Name = "AcceptedOffline", DescriptionFr = "Transaction acceptée sans autorisation", DescriptionEn = "Accepted transaction without autorisation" },
        [11] = new() { Code = 11, Name = "AcceptedOnline", DescriptionFr = "Transaction acceptée avec autorisation", DescriptionEn = "Accepted transaction with autorisation" },
        [12] = new() { Code = 12, Name = "CurrencyNotManaged", DescriptionFr = "Devise non gérée", DescriptionEn = "Currency not managed" },
        [13] = new() { Code = 13, Name = "ContextError", DescriptionFr = "Contexte incorrect", DescriptionEn = "Incorrect contextual information" },
        [14] = new() { Code = 14, Name = "TransactionNotAllowed", DescriptionFr = "Transaction non permise", DescriptionEn = "Transaction not allowed" },
        [15] = new() { Code = 15, Name = "PanLengthIncorrect", DescriptionFr = "Longueur PAN incorrecte", DescriptionEn = "Incorrect PAN length" },
        [16] = new() { Code = 16, Name = "LuhnKeyIncorrect", DescriptionFr = "Carte : longueur clef de Luhn incorrecte / Chèque : clef RLMC incorrecte", DescriptionEn = "Card : Incorrect Luhn key length / Cheque : incorrect RLMC key" },
        [17] = new() { Code = 17, Name = "EndOfValidityError", DescriptionFr = "Fin de validité dépassée", DescriptionEn = "End of validity (Expired)" },
        [18] = new() { Code = 18, Name = "BinForbidden", DescriptionFr = "BIN interdit", DescriptionEn = "BIN forbidden" },
        [19] = new() { Code = 19, Name = "BinRefused", DescriptionFr = "BIN refusé", DescriptionEn = "BIN refused" },
        [20] = new() { Code = 20, Name = "CardForbidden", DescriptionFr = "Carte interdite", DescriptionEn = "Card forbidden" },
        [21] = new() { Code = 21, Name = "CardRefused", DescriptionFr = "Carte refusée", DescriptionEn = "Card refused" },
        [22] = new() { Code = 22, Name = "AuthorizationIncident", DescriptionFr = "Incident d'autorisation", DescriptionEn = "Authorization incident" },
        [23] = new() { Code = 23, Name = "AuthorizationRefused", DescriptionFr = "Autorisation refusée", DescriptionEn = "Authorization refused" },
        [24] = new() { Code = 24, Name = "AuthorizationForbidden", DescriptionFr = "Carte refusée après autorisation", DescriptionEn = "Forbidden card after authorization" },
        [25] = new() { Code = 25, Name = "AmountTooHigh", DescriptionFr = "Montant trop élevé", DescriptionEn = "Amount too high", AttendedActions = "Display" },
        [26] = new() { Code = 26, Name = "AmountTooLow", DescriptionFr = "Montant trop bas", DescriptionEn = "Amount too low", AttendedActions = "Display" },
        [27] = new() { Code = 27, Name = "TrsToReverseNotFound", DescriptionFr = "Transaction à annuler non trouvée", DescriptionEn = "Transaction to reverse not found", AttendedActions = "Display" },
        [28] = new() { Code = 28, Name = "TrsAlreadyVoided", DescriptionFr = "Transaction déjà annulée", DescriptionEn = "Transaction to reverse already reversed", AttendedActions = "Display" },
        [29] = new() { Code = 29, Name = "EffectiveDateNotReached", DescriptionFr = "Date de fin de validité non atteinte", DescriptionEn = "End of validity date not reached" },
        [30] = new() { Code = 30, Name = "UserAbort", DescriptionFr = "Abandon porteur", DescriptionEn = "Abort (user, on device)", AttendedActions = "Display" },
        [31] = new() { Code = 31, Name = "MerchantAbort", DescriptionFr = "Abandon caisse", DescriptionEn = "Abort (operator, on till)", AttendedActions = "Display" },
        [32] = new() { Code = 32, Name = "CvvInvalid", DescriptionFr = "CVV invalide", DescriptionEn = "Invalid Cryptogram" },
        [33] = new() { Code = 33, Name = "CardRemoved", DescriptionFr = "Carte arrachée", DescriptionEn = "Card removed", AttendedActions = "Display" },
        [34] = new() { Code = 34, Name = "OfflineTrs", DescriptionFr = "Transaction dégradée", DescriptionEn = "Offline transaction processed offline (on device)" },
        [35] = new() { Code = 35, Name = "ForeignCard", DescriptionFr = "Carte étrangère", DescriptionEn = "Foreign card" },
        [36] = new() { Code = 36, Name = "AIDUnknown", DescriptionFr = "AID inconnu", DescriptionEn = "Unknown AID" },
        [37] = new() { Code = 37, Name = "DueDateAfterEndOfValidity", DescriptionFr = "Dernier loyer après date de fin de validité (3xCB)", DescriptionEn = "Last due after End of validity date (3xCB only)" },
        [38] = new() { Code = 38, Name = "BINUnknown", DescriptionFr = "BIN inconnu / MopId inconnu (web)", DescriptionEn = "Unknown BIN / Unknown MopId (web)" },
        [39] = new() { Code = 39, Name = "MuteCard", DescriptionFr = "Carte muette", DescriptionEn = "Mute Card", AttendedActions = "Display" },
        [40] = new() { Code = 40, Name = "ThreeDSecureAuthenticationNeeded", DescriptionFr = "Authentification 3DS (ePay)", DescriptionEn = "Authentication 3D Secure (ePay only)" },
        [41] = new() { Code = 41, Name = "NotHandledCard", DescriptionFr = "Carte non gérée", DescriptionEn = "Not Handled Card", AttendedActions = "Display" },
        [42] = new() { Code = 42, Name = "DuplicatedTrs", DescriptionFr = "Transaction dupliquée", DescriptionEn = "Duplicated Transaction", AttendedActions = "Display" },
        [43] = new() { Code = 43, Name = "PrintingIssue", DescriptionFr = "Erreur d'impression", DescriptionEn = "Printing issue", AttendedActions = "Display" },
        [44] = new() { Code = 44, Name = "LunchCardNotAllowed", DescriptionFr = "Carte TRD non autorisée", DescriptionEn = "Lunch card not allowed", AttendedActions = "Display" },
        [45] = new() { Code = 45, Name = "MopIdNotFound", DescriptionFr = "Le MopId n'est pas trouvé", DescriptionEn = "The MopId was not found" },
        [60] = new() { Code = 60, Name = "INCORRECT_PASSWORD", DescriptionFr = "Login ou mot de passe incorrects", DescriptionEn = "Incorrect password or login", AttendedActions = "Display" },
        [61] = new() { Code = 61, Name = "LOCKED_ACCOUNT", DescriptionFr = "Compte bloqué", DescriptionEn = "Locked account", AttendedActions = "Display" },
        [62] = new() { Code = 62, Name = "SESSION_TIMEOUT", DescriptionFr = "Temps de session écoulé", DescriptionEn = "Session timed out (expired token)", AttendedActions = "(SDK) Login must be sent / Display", UnattendedActions = "(SDK) Login must be sent" },
        [63] = new() { Code = 63, Name = "AUTHENTICATION_ERROR", DescriptionFr = "Erreur d'authentification", DescriptionEn = "Authentication error", AttendedActions = "Display & alert" },
        [64] = new() { Code = 64, Name = "UNKNOWN_ACCOUNT", DescriptionFr = "Compte inconnu", DescriptionEn = "Unknown account", AttendedActions = "Display & alert" },
        [65] = new() { Code = 65, Name = "NO_ACCESS", DescriptionFr = "Accès non autorisé", DescriptionEn = "Access not allowed (limited privileges)", AttendedActions = "Display & alert" },
        [66] = new() { Code = 66, Name = "EXPIRED_PASSWORD", DescriptionFr = "Mot de passe expiré", DescriptionEn = "Expired password", AttendedActions = "Display & alert" },
        [67] = new() { Code = 67, Name = "NO_CONTRACT", DescriptionFr = "Pas de contrat activé", DescriptionEn = "No softpos contract", AttendedActions = "Display & alert" },
        [70] = new() { Code = 70, Name = "UNKNOWN_TERMINAL", DescriptionFr = "Terminal inconnu", DescriptionEn = "Unknown terminal", AttendedActions = "Display & alert" },
        [71] = new() { Code = 71, Name = "UNKNOWN_TERMINAL_MODEL", DescriptionFr = "Modèle de terminal inconnu", DescriptionEn = "Unknown terminal model", AttendedActions = "Display & alert" },
        [72] = new() { Code = 72, Name = "INACTIVE_TERMINAL", DescriptionFr = "Terminal inactif", DescriptionEn = "Inactive terminal", AttendedActions = "Display & alert" },
        [80] = new() { Code = 80, Name = "STORE_UNKNOWN", DescriptionFr = "Ilot inconnu", DescriptionEn = "Unknown store", AttendedActions = "Display & alert" },
        [81] = new() { Code = 81, Name = "STORE_EMPTY", DescriptionFr = "Ilot vide", DescriptionEn = "Empty store", AttendedActions = "Display & alert" },
        [90] = new() { Code = 90, Name = "UnknownKey", DescriptionFr = "Clef de crypto inconnue", DescriptionEn = "Unknown crypto key", AttendedActions = "Display & alert" },
        [91] = new() { Code = 91, Name = "MACError", DescriptionFr = "Erreur d'intégrité entre le terminal et le serveur", DescriptionEn = "Message integrity error between device and server" },
        [92] = new() { Code = 92, Name = "SignError", DescriptionFr = "Erreur de signature (ePay)(SoftPOS)", DescriptionEn = "Signature error (ePay)(SoftPOS)" },
        [101] = new() { Code = 101, Name = "ALREADY_EXIST", DescriptionFr = "Élément déjà existant", DescriptionEn = "Already existing element" },
        [102] = new() { Code = 102, Name = "Sys_Forbidden", DescriptionFr = "Opération interdite", DescriptionEn = "Forbidden operation" },
        [103] = new() { Code = 103, Name = "Sys_Inactive", DescriptionFr = "Activation contrat échoué / erreur", DescriptionEn = "Contract activation error / failure" },
        [104] = new() { Code = 104, Name = "Sys_Timeout", DescriptionFr = "Temps écoulé (librairie)", DescriptionEn = "Timeout SDK/DLL", AttendedActions = "(SDK) Login must be sent / Last transaction must be sent / Display", UnattendedActions = "Alert" },
        [105] = new() { Code = 105, Name = "Sys_ConnectionError", DescriptionFr = "Erreur de connexion avec le terminal", DescriptionEn = "Connection to device error", AttendedActions = "(SDK) Login must be sent / Display", UnattendedActions = "Alert" },
        [106] = new() { Code = 106, Name = "Sys_CommunicationError", DescriptionFr = "Erreur de connexion entre le terminal et la caisse détectée par la librairie", DescriptionEn = "Connection between device and till error detected by the library (SDK/DLL)", AttendedActions = "(SDK) Login must be sent / Last transaction must be sent / Display", UnattendedActions = "Alert" },
        [107] = new() { Code = 107, Name = "Sys_Busy", DescriptionFr = "Terminal occupé", DescriptionEn = "Device is busy", AttendedActions = "Display" },
        [108] = new() { Code = 108, Name = "Sys_NepsaConnectionError", DescriptionFr = "Erreur de connexion au serveur", DescriptionEn = "Connection to server error", AttendedActions = "Display", UnattendedActions = "Alert" },
        [109] = new() { Code = 109, Name = "Reference_NotFound", DescriptionFr = "Référence non trouvée / inconnue", DescriptionEn = "Reference not found / unknown", AttendedActions = "Display if manual entry" },
        [110] = new() { Code = 110, Name = "Reference_NotClosed", DescriptionFr = "Référence non clôturée (PLBS)", DescriptionEn = "Reference not closed (PLBS only)", AttendedActions = "Display" },
        [111] = new() { Code = 111, Name = "Sys_NepsaTimeoutCompletion", DescriptionFr = "Temps écoulé sur la finalisation", DescriptionEn = "Timeout SDK on finalization / completion message", AttendedActions = "Last transaction must be sent / Display", UnattendedActions = "Alert" },
        [112] = new() { Code = 112, Name = "OfflineRequirementsNotMet", DescriptionFr = "Conditions dégradées non permises", DescriptionEn = "Offline transaction requirements not compliant", AttendedActions = "Display" },
        [113] = new() { Code = 113, Name = "InvalidMerchantTransactionID", DescriptionFr = "Identifiant de transaction invalide", DescriptionEn = "Invalid transaction ID", AttendedActions = "Display if manual entry" },
        [114] = new() { Code = 114, Name = "InvalidMerchantPrivateData", DescriptionFr = "Private data invalide", DescriptionEn = "Invalid private data", AttendedActions = "Display if manual entry" },
        [115] = new() { Code = 115, Name = "CompletionNotReceived", DescriptionFr = "Dernier message serveur non reçu par le terminal", DescriptionEn = "Last server message not received by device", AttendedActions = "Last transaction must be sent / Display" },
        [116] = new() { Code = 116, Name = "Sys_NepsaTimeout", DescriptionFr = "Dialogue avec serveur écoulé", DescriptionEn = "Dialog server Timeout", AttendedActions = "Last transaction must be sent / Display" },
        [117] = new() { Code = 117, Name = "Sys_POSCommunicationError", DescriptionFr = "Erreur de dialogue entre le terminal et la caisse détectée par le terminal", DescriptionEn = "Dialog error between device and till detected by device", AttendedActions = "Last transaction must be sent / Display" },
        [118] = new() { Code = 118, Name = "Sys_PeriphError", DescriptionFr = "Erreur de dialogue entre le terminal et un périphérique", DescriptionEn = "Dialog error between device and peripheral (e.g. cheque reader)", AttendedActions = "Display" },
        [1000] = new() { Code = 1000, Name = "POSMATE_CONNECTION_ERROR", DescriptionFr = "Erreur de connexion avec le terminal", DescriptionEn = "Connection with device error (SDK mobile only)", AttendedActions = "Last transaction must be sent / Display" },
        [1001] = new() { Code = 1001, Name = "NEPSA_CONNECTION_ERROR", DescriptionFr = "Erreur de connexion avec le serveur", DescriptionEn = "Connection with server error (SDK mobile only)", AttendedActions = "Display" },
        [1002] = new() { Code = 1002, Name = "NEPSA_TIMEOUT_ON_COMPLETION", DescriptionFr = "Temps écoulé sur le risque de completion entre la caisse et le serveur", DescriptionEn = "Timeout on completion risk between till and server (SDK mobile only)", AttendedActions = "Last transaction must be sent / Display", UnattendedActions = "Alert" },
        [1003] = new() { Code = 1003, Name = "BLUETOOTH_DISABLED", DescriptionFr = "Bluetooth inactif (SDK)", DescriptionEn = "Bluetooth inactive (SDK mobile only)", AttendedActions = "Display" },
        [1004] = new() { Code = 1004, Name = "SPM20_MIGRATION", DescriptionFr = "Migration depuis client FAPI vers Nepting déclenchée", DescriptionEn = "Migration from FAPI to Nepting client triggered (SDK mobile only)", AttendedActions = "Display", UnattendedActions = "Alert" },
    };

    /// <summary>
    /// Reverse index from normalized enum name to code, built once from the table's keys. It must
    /// stay declared after S_Codes, because static field initializers run in textual order and
    /// S_Codes would otherwise still be null here, failing type initialization. Names come from
    /// NepCode.ToString(), not from each entry's Name property, so a key with no matching enum
    /// member is indexed by its digits instead. ToDictionary throws on duplicate keys, so two enum
    /// names differing only in case or underscores would break initialization of the whole class.
    /// </summary>
    private static readonly Dictionary<string, NepCode> S_CodesByNormalizedName =
        S_Codes.Keys.ToDictionary(
            k => Normalize(((NepCode)k).ToString()),
            k => (NepCode)k);
}
