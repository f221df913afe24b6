using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// These members repeat ECustomerStatus in the same order, so the numbers match one for one.
/// </summary>
[DataContract(Name = "CustomerOptionStatus")]
public enum ECustomerOptionStatus
{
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
    /// <summary>
    /// Canceled is 7, the last value.
    /// </summary>
    [EnumMember]
    Canceled,
    // Names the back office's fidelity pages give to these statuses.
    ToDo = New,
    Wanted = New,
    Starting = Started,
    Present = Started,
    Consumed = Closed,
    // Names the till's rewards give: a reward used, one thrown out.
    Completed = Closed,
    TrashOut = Canceled,
}
