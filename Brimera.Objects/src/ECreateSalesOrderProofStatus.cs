/*
 * Data-contract results of creating a sales order proof, numbered 0 to 7 in declaration order.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public enum ECreateSalesOrderProofStatus
{
    /// <summary>
    /// Created is 0, so an unset value of this type reads as Created.
    /// </summary>
    [EnumMember]
    Created,
    [EnumMember]
    AmountExceeded,
    [EnumMember]
    TicketNotFound,
    [EnumMember]
    InvalidRequest,
    [EnumMember]
    AlreadyExists,
    [EnumMember]
    BillExists,
    [EnumMember]
    CustomerConflict,
    [EnumMember]
    ProofAmountLimitExceeded
}
