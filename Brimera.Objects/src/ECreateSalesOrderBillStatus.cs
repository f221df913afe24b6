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
    InvalidRequest,
    /// <summary>A credit note was issued for a refund ticket.</summary>
    [EnumMember]
    CreditNoteCreated = 5,
    // The name the back office gives to a bill issued.
    BillCreated = Created,
    // Names the till gives to a bill created and to one that already exists.
    Success = Created,
    AlreadyBilled = AlreadyExists,
}
