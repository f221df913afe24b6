/*
 * Collects the key strings for message fields as internal constants, so each use in this assembly
 * shares one spelling of each key. Keys are upper case with underscores and are grouped roughly as
 * message header, connection and login, POS identity, transaction request, prompt and status,
 * tickets, authorisation result, merchant and terminal details, and a last set of five. Changing a
 * value changes the key for every reference to that constant at once.
 */
namespace SelvoLio.Services.Nepting;

internal static class NepFieldNames
{
    /// <summary>
    /// Constant names are Pascal-case forms of their keys, such as MessageName for MESSAGE_NAME,
    /// though a few differ in wording, so trace a key by its value.
    /// </summary>
    public const string MessageName = "MESSAGE_NAME";
    public const string MessageType = "MESSAGE_TYPE";
    public const string MessageId = "MESSAGE_ID";

    public const string EftAddress = "EFT_ADDRESS";
    public const string User = "USER";
    /// <summary>
    /// Password is only a key name; this class holds no credential values.
    /// </summary>
    public const string Password = "PASSWORD";
    public const string WebServiceUrl = "WEB_SERVICE_URL";
    public const string MerchantCode = "MERCHANT_CODE";
    public const string PosNumber = "POS_NUMBER";
    public const string EftNumber = "EFT_NUMBER";

    public const string PosAlias = "POS_ALIAS";
    public const string StoreId = "STORE_ID";
    public const string CashierId = "CASHIER_ID";
    public const string Token = "TOKEN";
    public const string TerminalType = "TERMINAL_TYPE";
    public const string UpdateActivated = "UPDATE_ACTIVATED";
    public const string LoadBalancingAlgo = "LOAD_BALANCING_ALGO";
    public const string PosEditor = "POS_EDITOR";
    public const string PosSolution = "POS_SOLUTION";
    public const string PosVersion = "POS_VERSION";

    public const string Amount = "AMOUNT";
    public const string CurrencyCode = "CURRENCY_CODE";
    /// <summary>
    /// MerchantTrsId and RefMerchantTrsId are distinct keys, as are Amount and the donation, tips,
    /// lunch-voucher and final amount keys, so each needs its own entry.
    /// </summary>
    public const string MerchantTrsId = "MERCHANT_TRS_ID";
    public const string PosCapabilities = "POS_CAPABILITIES";
    public const string MeanOfPayment = "MEAN_OF_PAYMENT";
    public const string ServiceLabel = "SERVICE_LABEL";
    public const string SubMessageType = "SUB_MESSAGE_TYPE";
    public const string DonationAmount = "DONATION_AMOUNT";
    public const string MerchantPrivateData = "MERCHANT_PRIVATE_DATA";
    /// <summary>
    /// EntryModeDeactivated and EntryMode further down are separate keys, not one key with a flag.
    /// </summary>
    public const string EntryModeDeactivated = "ENTRY_MODE_DEACTIVATED";
    public const string CardToken = "CARD_TOKEN";
    public const string MeanOfPaymentType = "MEAN_OF_PAYMENT_TYPE";
    public const string LunchVoucherEligibleAmount = "LUNCH_VOUCHER_ELIGIBLE_AMOUNT";
    public const string TipsAmount = "TIPS_AMOUNT";
    public const string RefMerchantTrsId = "REF_MERCHANT_TRS_ID";
    public const string ReservationId = "RESERVATION_ID";
    public const string TrsAdviceIdentifier = "TRS_ADVICE_IDENTIFIER";
    public const string WalletData = "WALLET_DATA";
    public const string TicketType = "TICKET_TYPE";
    public const string TicketFormat = "TICKET_FORMAT";
    public const string UserLanguage = "USER_LANGUAGE";
    public const string CustomerLanguage = "CUSTOMER_LANGUAGE";

    public const string GlobalStatus = "GLOBAL_STATUS";
    public const string InputText = "INPUT_TEXT";
    public const string Text = "TEXT";
    public const string Title = "TITLE";
    /// <summary>
    /// Timeout and AuthTimeout are separate keys.
    /// </summary>
    public const string Timeout = "TIMEOUT";
    public const string AuthTimeout = "AUTH_TIMEOUT";
    public const string Ruf1 = "RUF1";
    public const string Ruf2 = "RUF2";
    public const string Ruf3 = "RUF3";

    /// <summary>
    /// TicketType and TicketFormat above are request keys and are distinct from these five ticket
    /// keys.
    /// </summary>
    public const string MerchantTicket = "MERCHANT_TICKET";
    public const string CustomerTicket = "CUSTOMER_TICKET";
    public const string HolderTicket = "HOLDER_TICKET";
    public const string SmsTicket = "SMS_TICKET";
    public const string HandwrittenTicket = "HANDWRITTEN_TICKET";

    public const string AuthorizationNumber = "AUTHORIZATION_NUMBER";
    public const string TransactionId = "TRANSACTION_ID";
    public const string AuthResponseCode = "AUTH_RESPONSE_CODE";
    public const string PosFinalAmount = "POS_FINAL_AMOUNT";
    public const string ApplicationName = "APPLICATION_NAME";
    public const string Scheme = "SCHEME";
    public const string EntryMode = "ENTRY_MODE";
    public const string TestIndicator = "TEST_INDICATOR";
    public const string SignatureRequired = "SIGNATURE_REQUIRED";
    public const string LocalTimestamp = "LOCAL_TIMESTAMP";
    public const string MaskedAccountIdentifier = "MASKED_ACCOUNT_IDENTIFIER";
    public const string ExpirationDate = "EXPIRATION_DATE";
    public const string Aid = "AID";
    public const string CardIssuerCountryCode = "CARD_ISSUER_COUNTRY_CODE";
    public const string ExtendedResult = "EXTENDED_RESULT";

    public const string MerchantLabel = "MERCHANT_LABEL";
    public const string StoreLabel = "STORE_LABEL";
    public const string CurrencyFraction = "CURRENCY_FRACTION";
    public const string CurrencyAlpha = "CURRENCY_ALPHA";
    public const string TerminalSn = "TERMINAL_SN";
    public const string TrsTypeAllowed = "TRS_TYPE_ALLOWED";
    public const string OfflineTrsCount = "OFFLINE_TRS_COUNT";
    public const string OfflineTrsBlocked = "OFFLINE_TRS_BLOCKED";

    /// <summary>
    /// Here the constant name spells out Transaction while the key shortens it to TRS, unlike the
    /// Trs-named constants elsewhere.
    /// </summary>
    public const string InitialDebitTransactionId = "INITIAL_DEBIT_TRS_ID";
    public const string MopId = "MOP_ID";
    public const string LocalMode = "LOCAL_MODE";
    public const string TrsRecorded = "TRS_RECORDED";
    public const string TrsSettled = "TRS_SETTLED";
}
