/*
 * Serializable record of one duplicate of a sales order, linked to it by SalesOrderId. It stores
 * who made the duplicate, where and when, along with its type and number, its signature data, a
 * reason and the software version.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class SalesOrderDuplicata
{
    [DataMember] public Guid SalesOrderDuplicataId { get; set; }
    [DataMember] public Guid SalesOrderId { get; set; }
    [DataMember] public DateTime CreateDate { get; set; }
    [DataMember] public string CreateUserLogin { get; set; }
    [DataMember] public string CreatePosMachineName { get; set; }
    [DataMember] public string CreateBusinessEntityName { get; set; }
    /// <summary>
    /// This is a free string; this type does not limit it to any fixed set of values.
    /// </summary>
    [DataMember] public string DuplicataType { get; set; }
    [DataMember] public int DuplicataNumber { get; set; }
    /// <summary>
    /// Flag stored next to DigitalSignature; nothing in this type sets it or checks it.
    /// </summary>
    [DataMember] public bool IsFirstDigitalSignature { get; set; }
    [DataMember] public string DigitalSignature { get; set; }
    [DataMember] public string Reason { get; set; }
    [DataMember] public string SoftwareVersion { get; set; }
}
