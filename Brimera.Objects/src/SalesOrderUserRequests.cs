/*
 * Contracts for changing a sales order's user. The request names the order, the new login and an
 * Owner flag, and gives the acting user's login and machine. The result returns a sales order.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class ChangeSalesOrderUserRequest
{
    [DataMember]
    public Guid SalesOrderId { get; set; }

    [DataMember]
    public bool Owner { get; set; }

    [DataMember]
    public string NewUserLogin { get; set; }

    [DataMember]
    public string UserLogin { get; set; }

    [DataMember]
    public string PosMachineName { get; set; }
}

[DataContract]
public class ChangeSalesOrderUserResult
{
    [DataMember]
    public SalesOrder SalesOrder { get; set; }
}
