/*
 * Serializable pair that returns one sales order together with its detail lines as an array.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class SalesOrderDetailsResult
{
    [DataMember]
    public SalesOrder SalesOrder { get; set; }

    [DataMember]
    public SalesOrderDetail[] SalesOrderDetails { get; set; }
}
