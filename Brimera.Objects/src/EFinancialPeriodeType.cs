/*
 * Data-contract financial period types: Service is 0, Day is 1, Month is 2 and Excercice is 3.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "FinancialPeriodeType")]
public enum EFinancialPeriodeType
{
    [EnumMember]
    Service,
    [EnumMember]
    Day,
    [EnumMember]
    Month,
    [EnumMember]
    Excercice
}
