/*
 * Serializable request built from a source sales order, with the acting user and POS machine, an
 * optional planned date, free-text order information and a customer comment.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  [DataContract]
  public class CustomerOrderTransaction : BaseObject
  {
    public CustomerOrderTransaction() { }

    [DataMember]
    public Guid SourcesSalesOrderId { get; set; }
    [DataMember] 
    public string UserLogin { get; set; }
    [DataMember] 
    public string PosMachineName { get; set; }
    [DataMember] 
    public DateTime? PlanificationDate { get; set; }
    [DataMember] 
    public string OrderInformation { get; set; }
    [DataMember] 
    public string CustomerComment { get; set; }
  }
}
