using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// The DataContract has no Name, so the contract takes the type name with its E prefix.
/// </summary>
[DataContract]
public enum ECreateSalesOrderBillStatus
{
    /// <summary>
    /// Created is 0, so an unset status reads as success.
    /// </summary>
    [EnumMember]
    Created,
    [EnumMember]
    AlreadyExists,
    [EnumMember]
    CustomerConflict,
    [EnumMember]
    TicketNotFound,
    [EnumMember]
    InvalidRequest
}
