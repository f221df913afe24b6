/*
 * Two serializable request contracts, each carrying a sales order id, a sales location item id,
 * the acting user's login and the POS machine name. They differ only in that the location item id
 * may be null in the first and is required in the second.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class ReOrderSalesOrderRequest
{
    [DataMember]
    public Guid SalesOrderId { get; set; }

    [DataMember]
    public Guid? SalesLocationItemId { get; set; }

    [DataMember]
    public string UserLogin { get; set; }

    [DataMember]
    public string PosMachineName { get; set; }
}

[DataContract]
public class LimToTableRequest
{
    [DataMember]
    public Guid SalesOrderId { get; set; }

    [DataMember]
    public Guid SalesLocationItemId { get; set; }

    [DataMember]
    public string UserLogin { get; set; }

    [DataMember]
    public string PosMachineName { get; set; }
}
