/*
 * Flags on one payment. IsAdvanceOnOrderSalesOrder is 4 here, whereas the order flags use 65536.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "ESalesOrderPaymentFlags")]
[Flags]
public enum ESalesOrderPaymentFlags
{
    [EnumMember] None = 0,
    [EnumMember] IsManualValidationForCreditCard = 1,
    [EnumMember] IsCashAutomateTransaction = 2,
    [EnumMember] IsAdvanceOnOrderSalesOrder = 4
}
