using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// The members and their order match ECustomerOptionStatus, values 0 to 7.
/// </summary>
[DataContract(Name = "CustomerStatus")]
public enum ECustomerStatus
{
    /// <summary>
    /// New is 0 and is the default status.
    /// </summary>
    [EnumMember]
    New,
    [EnumMember]
    Validated,
    [EnumMember]
    Processing,
    [EnumMember]
    Started,
    [EnumMember]
    Suspended,
    [EnumMember]
    Obsolete,
    [EnumMember]
    Closed,
    [EnumMember]
    Canceled,
    Deleted = Obsolete,
    // Names the back office's customer card gives: an active customer, and the first inactive status.
    Active = Validated,
    Disabled = Suspended
}
