/*
 * Serializable settings for generating a sales order: payment type name, guest count, creating
 * user, an optional id of an order to copy, and a flag for replaying that source order's payments.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class SalesOrderGenConfig : BaseObject
{
    [DataMember]
    public string PaymentTypeName { get; set; }

    [DataMember]
    public int? GuestCount { get; set; }

    [DataMember]
    public string CreateUserLogin { get; set; }

    [DataMember]
    public Guid? SalesOrderIdToCopy { get; set; }

    [DataMember]
    public bool ReplaySourcePayments { get; set; }
}
