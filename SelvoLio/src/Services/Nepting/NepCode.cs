/*
 * Numeric result codes with explicit values, grouped by topic: system and transport 1–9,
 * authorisation 10–11, business refusals 12–45, authentication 60–67, terminal 70–72, store 80–81,
 * cryptography 90–92, misc 101–107, frontend and connectivity 108–118, and 1000–1004. Because each
 * value is fixed, reordering members changes nothing, but renumbering one changes which name any
 * stored or converted integer maps to.
 */
namespace SelvoLio.Services.Nepting;

public enum NepCode
{
    /// <summary>
    /// Value 0 is also default(NepCode), so an unset code reads as Sys_Unknown.
    /// </summary>
    Sys_Unknown = 0,

    // ─── System / transport (generic) ──────────────────────────────
    Sys_Nothing = 1,
    Sys_Accepted = 2,
    Sys_Refused = 3,
    Sys_Error = 4,
    Sys_Fatal = 5,
    Sys_MandatoryParameterMissing = 6,
    Sys_BadRequest = 7,
    Sys_ChangesDone = 8,
    Sys_UpdateNeeded = 9,

    // ─── Authorisation ─────────────────────────────────────────────
    AcceptedOffline = 10,
    AcceptedOnline = 11,

    // ─── Generic business refusals ─────────────────────────────────
    CurrencyNotManaged = 12,
    ContextError = 13,
    TransactionNotAllowed = 14,
    PanLengthIncorrect = 15,
    LuhnKeyIncorrect = 16,
    EndOfValidityError = 17,
    BinForbidden = 18,
    BinRefused = 19,
    CardForbidden = 20,
    CardRefused = 21,
    AuthorizationIncident = 22,
    AuthorizationRefused = 23,
    AuthorizationForbidden = 24,
    AmountTooHigh = 25,
    AmountTooLow = 26,
    TrsToReverseNotFound = 27,
    TrsAlreadyVoided = 28,
    EffectiveDateNotReached = 29,
    UserAbort = 30,
    MerchantAbort = 31,
    CvvInvalid = 32,
    CardRemoved = 33,
    OfflineTrs = 34,
    ForeignCard = 35,
    AIDUnknown = 36,
    DueDateAfterEndOfValidity = 37,
    BINUnknown = 38,
    MuteCard = 39,
    ThreeDSecureAuthenticationNeeded = 40,
    NotHandledCard = 41,
    DuplicatedTrs = 42,
    PrintingIssue = 43,
    LunchCardNotAllowed = 44,
    MopIdNotFound = 45,

    // ─── Authentication / session lifecycle ────────────────────────
    INCORRECT_PASSWORD = 60,
    LOCKED_ACCOUNT = 61,
    SESSION_TIMEOUT = 62,
    AUTHENTICATION_ERROR = 63,
    UNKNOWN_ACCOUNT = 64,
    NO_ACCESS = 65,
    EXPIRED_PASSWORD = 66,
    NO_CONTRACT = 67,

    // ─── Terminal configuration ────────────────────────────────────
    UNKNOWN_TERMINAL = 70,
    UNKNOWN_TERMINAL_MODEL = 71,
    INACTIVE_TERMINAL = 72,

    // ─── Store ─────────────────────────────────────────────────────
    STORE_UNKNOWN = 80,
    STORE_EMPTY = 81,

    // ─── Cryptography ──────────────────────────────────────────────
    UnknownKey = 90,
    MACError = 91,
    SignError = 92,

    // ─── Misc ──────────────────────────────────────────────────────
    ALREADY_EXIST = 101,
    Sys_Forbidden = 102,
    Sys_Inactive = 103,
    Sys_Timeout = 104,
    Sys_ConnectionError = 105,
    Sys_CommunicationError = 106,
    Sys_Busy = 107,

    // ─── NEPTING frontend / connectivity ───────────────────────────
    Sys_NepsaConnectionError = 108,
    Reference_NotFound = 109,
    Reference_NotClosed = 110,
    Sys_NepsaTimeoutCompletion = 111,
    OfflineRequirementsNotMet = 112,
    InvalidMerchantTransactionID = 113,
    InvalidMerchantPrivateData = 114,
    CompletionNotReceived = 115,
    Sys_NepsaTimeout = 116,
    Sys_POSCommunicationError = 117,
    Sys_PeriphError = 118,

    /// <summary>
    /// No heading marks these five; they start at 1000, far above 118, so new codes can take
    /// 119–999 without renumbering.
    /// </summary>
    POSMATE_CONNECTION_ERROR = 1000,
    NEPSA_CONNECTION_ERROR = 1001,
    NEPSA_TIMEOUT_ON_COMPLETION = 1002,
    BLUETOOTH_DISABLED = 1003,
    SPM20_MIGRATION = 1004,
}
