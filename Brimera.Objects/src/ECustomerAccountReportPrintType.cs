using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// The contract name drops the E. CurrentStatus is 0.
/// </summary>
[DataContract(Name = "CustomerAccountReportPrintType")]
public enum ECustomerAccountReportPrintType
{
    [EnumMember]
    CurrentStatus,
    [EnumMember]
    PeriodTransactionLines,
    // The name the back office gives to the balance at a given date (EndDate).
    GivenDateALAFF193BalancePrint = CurrentStatus
}
