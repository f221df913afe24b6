/*
 * Keys for user-facing texts, in two groups: payment status labels and NEP result messages.
 * Members take implicit sequential values from 0, so inserting one in the middle renumbers every
 * member after it.
 */
namespace Brimera.Objects.Kiosk;

public enum ETranslationKey
{
    // Payment statuses
    PaymentStatus_Pending,
    PaymentStatus_Approved,
    PaymentStatus_Declined,
    PaymentStatus_Error,
    PaymentStatus_Cancelled,
    PaymentStatus_Processing,
    PaymentStatus_Timeout,

    // NEP result messages
    NepResult_UserAbort,
    NepResult_MerchantAbort,
    NepResult_CardRemoved,
    NepResult_CardRefused,
    NepResult_CardForbidden,
    NepResult_CardExpired,
    NepResult_CardBlocked,
    NepResult_CvvInvalid,
    NepResult_MuteCard,
    NepResult_NotHandledCard,
    NepResult_AmountTooHigh,
    NepResult_AmountTooLow,
    NepResult_AuthorizationRefused,
    NepResult_Timeout,
    NepResult_ConnectionError,
    NepResult_TerminalBusy,
    NepResult_Unknown
}
