/*
 * Serializable request carrying the customer order concerned, the user and POS machine behind the
 * action, and a free-text reason.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  [DataContract]
  public class CustomerOrderAbordTransaction : BaseObject
  {
    public CustomerOrderAbordTransaction() { }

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
