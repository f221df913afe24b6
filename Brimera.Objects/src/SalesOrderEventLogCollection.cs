/*
 * Serializable list of event log entries belonging to one sales order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class SalesOrderEventLogCollection
{
    public SalesOrderEventLogCollection(Guid salesOrderId)
    {
        this.SalesOrderId = salesOrderId;
        // Starts with an empty list so Add works at once. Deserialization does not run this
        // constructor, so Requests then holds whatever was sent.
        this.Requests = new List<EventLog>();
    }

    [DataMember]
    public Guid SalesOrderId { get; set; }

    [DataMember]
    public List<EventLog> Requests { get; set; }
}
