/*
 * Serializable request naming a customer order, the acting user and POS machine, and a free-text
 * reason.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  [DataContract]
  public class CustomerOrderDeleteTransaction : BaseObject
  {
    public CustomerOrderDeleteTransaction() { }

    [DataMember] 
    public Guid SalesOrderCustomerOrderId { get; set; }
    [DataMember] 
    public string UserLogin { get; set; }
    [DataMember] 
    public string PosMachineName { get; set; }
    [DataMember] 
    public string Reason { get; set; }
  }
}
