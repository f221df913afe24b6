/*
 * Data-contract payment accounting types, numbered 0 to 6 in declaration order; Unknown is 0, so
 * it is the value of an unset field.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "PaymentAccountingType")]
public enum EPaymentAccountingType
{
    [EnumMember]
    Unknown,
    [EnumMember]
    Treasury,
    [EnumMember]
    Debt,
    [EnumMember]
    Receivable,
    [EnumMember]
    ThirdParty,
    [EnumMember]
    OffRevenue,
    [EnumMember]
    Technical
}
