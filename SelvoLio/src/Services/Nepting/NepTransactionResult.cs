/*
 * Holds the outcome of one payment terminal transaction as an immutable record, keeping most
 * terminal values as raw strings and deriving typed views from them on read. The flag properties
 * turn text indicators into booleans, `ExtendedCode` and `ReloginReason` turn result codes into
 * `NepCode` values, and `RawFields` keeps the untyped key/value pairs that `ReloginReason` also
 * reads. `IsSuccessFor` checks that a successful result belongs to the merchant transaction the
 * caller sent. `ConvertSchemeToPaymentType` maps a card scheme label onto a payment type using the
 * exact strings in `Schemes`.
 */
using System;
using System.Collections.Generic;

namespace SelvoLio.Services.Nepting;

/// <summary>
/// Résultat d'une transaction NEPTING (paiement TPE).
/// </summary>
public sealed record NepTransactionResult
{
    /// <summary>
    /// Only the value 1 counts as success; `Failure` defaults this to -1.
    /// </summary>
    public required int GlobalStatus { get; init; }

    public bool IsSuccess => GlobalStatus == 1;

    public string? Token { get; init; }
    public string? AuthorizationNumber { get; init; }
    public string? TransactionId { get; init; }
    public string? MerchantTicket { get; init; }
    public string? CustomerTicket { get; init; }
    public string? CardToken { get; init; }
    public string? Amount { get; init; }
    public string? MerchantTrsId { get; init; }
    public string? MerchantPrivateData { get; init; }
    public string? PosFinalAmount { get; init; }
    public string? TipsAmount { get; init; }
    public string? DonationAmount { get; init; }
    public string? TestIndicator { get; init; }

    /// <summary>
    /// Only the exact strings "1", "true" or "True" set the flag, so "TRUE" or "yes" read as false.
    /// </summary>
    public bool IsTestCard => TestIndicator is "1" or "true" or "True";

    public string? SignatureRequired { get; init; }

    public bool IsSignatureRequired => SignatureRequired is "1" or "true" or "True";

    public string? Scheme { get; init; }
    public string? EntryMode { get; init; }
    public string? ApplicationName { get; init; }
    public string? AuthResponseCode { get; init; }
    public string? LocalTimestamp { get; init; }
    public string? HolderTicket { get; init; }
    public string? MaskedAccountIdentifier { get; init; }
    public string? ExpirationDate { get; init; }
    public string? Aid { get; init; }
    public string? CardIssuerCountryCode { get; init; }
    public string? ReservationId { get; init; }
    public string? TrsAdviceIdentifier { get; init; }
    public string? SmsTicket { get; init; }
    public string? InitialDebitTransactionId { get; init; }
    public string? MopId { get; init; }
    public bool IsLocalMode { get; init; }
    public bool IsTrsRecorded { get; init; }
    public bool IsTrsSettled { get; init; }
    public string? ExtendedResult { get; init; }

    public NepCode? ExtendedCode => NepResultCodes.ParseCode(ExtendedResult);

    /// <summary>
    /// Raison d'une reconnexion nécessaire (mise à jour ou session expirée),
    /// depuis extendedResult ou la liste brute extendedResultList.
    /// </summary>
    public NepCode? ReloginReason
    {
        get
        {
            // The raw list is split on commas without trimming, so only elements that are exactly
            // "9" or "62" match below. A missing key gives an empty list.
            string[] list = RawFields.TryGetValue("extendedResultList", out var raw)
                ? raw.Split(',')
                : Array.Empty<string>();

            // The update check runs first, so it wins when both reasons are present: with
            // `extendedResultList` "62,9" the result is `Sys_UpdateNeeded`.
            if (ExtendedCode == NepCode.Sys_UpdateNeeded || list.Contains("9"))
                return NepCode.Sys_UpdateNeeded;

            if (ExtendedCode == NepCode.SESSION_TIMEOUT || list.Contains("62"))
                return NepCode.SESSION_TIMEOUT;

            return null;
        }
    }

    public string? MerchantLabel { get; init; }
    public string? CurrencyCode { get; init; }
    public string? CurrencyFraction { get; init; }
    public string? CurrencyAlpha { get; init; }

    public IReadOnlyList<string> StoreLabels { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Only the first store label is exposed, while `ServiceLabel` joins every entry, so ["A","B"]
    /// gives "A, B".
    /// </summary>
    public string? StoreLabel => StoreLabels.Count > 0 ? StoreLabels[0] : null;

    public IReadOnlyList<string> ServiceLabels { get; init; } = Array.Empty<string>();

    public string? ServiceLabel => ServiceLabels.Count > 0 ? string.Join(", ", ServiceLabels) : null;

    public string? TerminalSn { get; init; }
    public string? TrsTypeAllowed { get; init; }
    public string? OfflineTrsCount { get; init; }
    public string? OfflineTrsBlocked { get; init; }

    /// <summary>
    /// Defaults to an empty dictionary so that `ReloginReason` can look up keys even when no raw
    /// fields were supplied.
    /// </summary>
    public IReadOnlyDictionary<string, string> RawFields { get; init; } = new Dictionary<string, string>();

    /// <summary>
    /// `ExtendedResult` is set to free text rather than a code string, so what `ExtendedCode`
    /// yields here depends on `NepResultCodes.ParseCode`.
    /// </summary>
    public static NepTransactionResult Failure(int code = -1)
        => new() { GlobalStatus = code, ExtendedResult = "Inconnu. Vérifier la connectivité du tpe" };

    /// <summary>
    /// Vrai si la transaction a réussi et correspond à la transaction marchand envoyée.
    /// </summary>
    public bool IsSuccessFor(string? merchantTransactionId, string? merchantPrivateData = null)
    {
        if (!IsSuccess)
            return false;

        // A mismatched id is tolerated only when the terminal returned no id and the app is not
        // running on Android. On Android an empty returned id passes only through `IsSameId`, for
        // example when both ids are null.
        if (!IsSameId(MerchantTrsId, merchantTransactionId)
            && !(string.IsNullOrEmpty(MerchantTrsId) && !OperatingSystem.IsAndroid()))
            return false;

        // Private data is compared only when the caller supplied some and the terminal echoed some
        // back; otherwise this check passes.
        return merchantPrivateData is null
            || string.IsNullOrEmpty(MerchantPrivateData)
            || IsSameId(MerchantPrivateData, merchantPrivateData);
    }

    /// <summary>
    /// Both sides are trimmed and compared case-insensitively, so " abc" matches "ABC". Two nulls
    /// are equal, but null and "" are not.
    /// </summary>
    public static bool IsSameId(string? returned, string? sent)
        => string.Equals(returned?.Trim(), sent?.Trim(), StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Montant final POS en centimes, sinon le montant de la transaction, sinon 0.
    /// </summary>
    public int GetFinalPosAmountValueInCts()
    {
        // The POS final amount takes precedence. Text that is not an integer, such as "12.50",
        // fails to parse and falls through: with `PosFinalAmount` "12.50" and `Amount` "1250`, the
        // result is 1250.
        if (int.TryParse(PosFinalAmount, out var value))
            return value;
        if (int.TryParse(Amount, out value))
            return value;
        return 0;
    }

    /// <summary>
    /// Titres-restaurant → "CB CRT", chèques-vacances → "CHV", sinon le type d'origine.
    /// </summary>
    public string? ConvertSchemeToPaymentType(string? scheme, string? originalType)
    {
        // Uses the `scheme` argument, not the record's `Scheme` property. The `==` comparisons are
        // exact and case-sensitive, so "EDENRED" becomes "CB CRT" but "edenred" keeps
        // `originalType`.
        var paymentType = originalType;
        if (scheme == Schemes.SODEXO || scheme == Schemes.NATIXIS_INTERTITRES || scheme == Schemes.EDENRED || scheme == Schemes.CHEQUE_DEJEUNER)
            paymentType = "CB CRT";
        else if (scheme == Schemes.Cheque_Vacances)
            paymentType = "CHV";
        return paymentType;
    }

    /// <summary>
    /// The casing of these values matters because schemes are matched by exact string equality, as
    /// in "Cheque-Vacances" for the holiday voucher case.
    /// </summary>
    public class Schemes
    {
        public const string CB = "CB";
        public const string VISA = "VISA";
        public const string ELECTRON = "ELECTRON";
        public const string ORANGE_CASH = "ORANGE CASH";
        public const string APPLE_PAY = "APPLE PAY";
        public const string VPAY = "VPAY";
        public const string MASTERCARD = "MASTERCARD";
        public const string MAESTRO = "MAESTRO";
        public const string AMEX = "AMEX";
        public const string MOVE_UP = "MOVE UP";
        public const string JCB = "JCB";
        public const string DISCOVER = "DISCOVER";
        public const string UNION_PAY = "UNION PAY";
        public const string CONECS = "CONECS";
        public const string SODEXO = "SODEXO";
        public const string NATIXIS_INTERTITRES = "NATIXIS INTERTITRES";
        public const string EDENRED = "EDENRED";
        public const string CHEQUE_DEJEUNER = "CHEQUE DEJEUNER";
        public const string CADHOC = "CADHOC";
        public const string KADEOS = "KADEOS";
        public const string CHEQUE = "CHEQUE";
        public const string MONEO_RESTO = "MONEO RESTO";
        public const string MONETICO_RESTO = "MONETICO RESTO";
        public const string DIGIBON = "DIGIBON";
        public const string SWILE = "SWILE";
        public const string FRANFINANCE = "FRANFINANCE";
        public const string ILLICADO = "ILLICADO";
        public const string ACCORD = "ACCORD";
        public const string CIB = "CIB";
        public const string TOTAL = "TOTAL";
        public const string FLEET_FRANCE = "FLEET FRANCE";
        public const string FLEET_EUROTRAFIC = "FLEET_EUROTRAFIC";
        public const string UNKNOWN = "UNKNOWN";
        public const string ALIPAY = "ALIPAY";
        public const string Cheque_Vacances = "Cheque-Vacances";
        public const string Heoh = "Heoh";
        public const string OLPAY = "OLPAY";
        public const string WECHATPAY = "WECHATPAY";
        public const string MagicPass = "MagicPass";
        public const string MyPMU = "MyPMU";
    }
}
