using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// The contract name drops the E. NotPaid is 0, so it is the default status.
/// </summary>
[DataContract(Name = "CashInStatus")]
public enum ECashInStatus
{
    [EnumMember]
    NotPaid,
    [EnumMember]
    OnHold,
    [EnumMember]
    Partial,
    [EnumMember]
    Paid,
    [EnumMember]
    ClientAccount,
    [EnumMember]
    Free,
    [EnumMember]
    ToBill,
    [EnumMember]
    ToCashIn,
    /// <summary>
    /// Archived is last at 8. Adding a member before it changes its number.
    /// </summary>
    [EnumMember]
    Archived,
    // The name another version gives to an order left to be billed.
    Abandoned = ToBill,
    // The name the back office gives to orders still to be cashed in.
    NeedCashIn = ToCashIn,
    // The names another version gives: a paid order is locked, and reopened as partly paid when
    // a line is added.
    Locked = Paid,
    InProgress = Partial,
    Cashed = Paid,
    // Names the customer account screens give: a bill paid, tickets put on the customer account.
    Completed = Paid,
    CustomerAccount = ClientAccount,
}
